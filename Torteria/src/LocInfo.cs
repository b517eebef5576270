/*
 * Serializable record for one point of interest: its kind, name, coordinates, rating and optional
 * image, link and opening-hours fields. It can be edited in the Inspector as elements of arrays
 * such as AppMain.locs.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LocInfo
{
	/// <summary>
	/// Unity serializes enums as their numbers, so changing these values remaps data already saved
	/// with them.
	/// </summary>
	public enum LocType
	{
	    UNKNOWN = 0,
	    RESTROOM = 1,
	    PHARMACY = 2,
	    RESTAURANT = 3,
	    FASTFOOD = 4,
	    COFFEE = 5,
	    SUBWAY = 6,
	    ATM = 7,
	    TRASH = 8,
	    MART24 = 9,
	    TAXI = 10,
	    BENCH = 11,
	    BABYCARE = 12,
	    BUS = 13,
	    FREE_WIFI = 14,
		TRAIN = 15,
		VETERINARY_CARE = 16,
		AIRPORT = 17,
		BANK =18,
		POLICE = 19,
		SHOPPING_MALL = 20,
		PARKING = 21,
		HOSPITAL = 22
	}

	public LocType		myType;

	public	string		name 	= "Empty";

	public	float		lon;

	public	float		lat;

	public	float		rating;

	public	bool		isFreeWifi;

	/// <summary>
	/// As a property, MyGameObj is not saved with the serialized fields.
	/// </summary>
	public GameObject MyGameObj { get; set; }
	
	public Texture2D	img;

	public string 		imageUrl;

	public	string		photoReference;

	public	string		placeID;

	public 	string		desc;

	public	string		addr;

	public 	string		url;

	public 	string		streetUrl;

	public int openTime;

	public int closeTime;

	public bool isOpen;

	/// <summary>
	/// Detail counts as present when any of img, imageUrl, url or streetUrl is set; desc, addr and
	/// photoReference alone do not count.
	/// </summary>
	public bool HaveDetailedInfo()
	{
		if(img != null ||
		   string.IsNullOrEmpty(imageUrl) == false ||
		   string.IsNullOrEmpty(url) == false ||
		   string.IsNullOrEmpty(streetUrl) == false)	
		{
			return true;
		}

		return false;
	}
}
