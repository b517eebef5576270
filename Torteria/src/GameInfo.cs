/*
 * Holds app-wide data: map corner coordinates and selection state in static fields, plus lists of
 * places and pharmacies loaded in Start from the "jeju_config" and "pharmacy" text resources. Both
 * loaders turn the text into a row-by-column string grid through TextUtil.ParseExcelText and read
 * fixed column positions. Any change to a file's column order must be matched here. The class also
 * exposes the device location and the same haversine distance helpers as AppMain.
 */
using UnityEngine;
using System;
using System.Globalization;

using System.Collections.Generic;

using Torteria;


public class GameInfo : Singleton<GameInfo>
{
	/// <summary>
	/// Static fields keep their values across scene loads, unlike instance fields of scene objects.
	/// </summary>
	public	static float	lastHotPlaceListY; 

	public	string	lastSceneName;

    /// <summary>
    /// DraleraLocationSetter maps marker positions against these four values; the top-left corner
    /// has the higher latitude and the lower longitude.
    /// </summary>
    public static float mapLeftTopLat	= 33.72491f;

    public static float mapLeftTopLon = 126.083f;

    public static float mapRightBottomLat = 32.90932f;

    public static float mapRightBottomLon = 127.055f;

    public static int selectedPlaceID = 1;

    public	List<PlaceData>		places = new List<PlaceData>();

    public List<PharmacyData> pharmacies = new List<PharmacyData>();

    void Start()
    {
		LoadConfig();
        LoadPharmacy();
    }

	public	bool	IsLocationService()
	{
		if(Input.location.status ==	LocationServiceStatus.Running)
			return true;

		return false;
	}

	/// <summary>
	/// These return the last fix the service reported, so check IsLocationService first.
	/// </summary>
	public float	MyLat 		{ get { return Input.location.lastData.latitude; 	} }
	public float	MyLon 		{ get { return Input.location.lastData.longitude; 	} }

	public float	DegreesToRadians( float	degrees )
	{
		return	degrees * Mathf.PI / 180;
	}
	
	/// <summary>
	/// Two points one degree of latitude apart on the same meridian give dLat ≈ 0.01745 rad, a ≈
	/// 7.6e-5 and c ≈ 0.01745, for about 111.19 km.
	/// </summary>
	public float	DistanceInKmBetweenEarthCoordinates(
			float lat1, float lon1, float lat2, float lon2 )
	{
		int   R = 6371; // Radius of the earth in km

		float	dLat = DegreesToRadians( lat2 - lat1 );
	
		float	dLon = DegreesToRadians( lon2 - lon1 );

		lat1 =	DegreesToRadians( lat1 );

		lat2 =	DegreesToRadians( lat2 );

		float	a = Mathf.Sin( dLat / 2 ) * Mathf.Sin( dLat / 2 ) +
					Mathf.Sin( dLon / 2 ) * Mathf.Sin( dLon / 2 )
					* Mathf.Cos( lat1) * Mathf.Cos( lat2 );
		float	c = 2 * Mathf.Atan2( Mathf.Sqrt( a ), Mathf.Sqrt( 1 - a) );

		return	R * c;
	}
	
	public	int	DistanceInMetric(
			float	lat1, float lon1, float lat2, float lon2 )
	{
		int	result =
			(int)(DistanceInKmBetweenEarthCoordinates(
						lat1, lon1, lat2, lon2 ) *1000);
		return	result;
	}
    
    private void LoadConfig()
    {
        string configData = Resources.Load<TextAsset>("jeju_config").text;

        string[,] data = TextUtil.ParseExcelText(configData);
        // On a parse failure an error popup is shown, and the method returns before Clear, so
        // places keeps whatever it held.
        if (data == null)
        {
            NoticeExitPopupMgr.Instance.Show("설정파일이 잘못되었습니다.");
            return;
        }

        places.Clear();
        // Each row supplies twenty cells read in order through idx: id, direction, banner, three
        // optional images, flag image, name, nameEng, desc, descEng, addr, addrEng, busStop,
        // busStopEng, callNumber, url, lat, lon and flagType.
        for(int i=0; i<data.GetLength(0); i++)
        {
            PlaceData pd = new PlaceData();
            int idx = 0;

            pd.id = Convert.ToInt32(data[i, idx++]);
            // Matching is case-insensitive; any other word leaves dir at its default, WESTERN.
            switch (data[i, idx++].ToLower())
            {
                case "western":
                    pd.dir = PlaceData.PLACE_DIR.WESTERN;
                    break;
                case "eastern":
                    pd.dir = PlaceData.PLACE_DIR.EASTERN;
                    break;
            }
            // The ".png" suffix is removed from banner and image names but not from flagImage.
            pd.bannerImage = data[i, idx++].Replace(".png",string.Empty);
			// Up to three optional images; an empty cell is skipped and the next column read.
			if(string.IsNullOrEmpty(data[i, idx++]) == false	)
	            pd.images.Add(data[i, idx - 1].Replace(".png",string.Empty));
			if(string.IsNullOrEmpty(data[i, idx++]) == false	)
	            pd.images.Add(data[i, idx - 1].Replace(".png",string.Empty));
			if(string.IsNullOrEmpty(data[i, idx++]) == false	)
	            pd.images.Add(data[i, idx - 1].Replace(".png",string.Empty));

			pd.flagImage = data[i, idx++];
            pd.name = data[i, idx++];
            pd.nameEng = data[i, idx++];
            pd.desc = data[i, idx++];
            pd.descEng = data[i, idx++];
            pd.addr = data[i, idx++];
            pd.addrEng = data[i, idx++];
            pd.busStop = data[i, idx++];
            pd.busStopEng = data[i, idx++];
            pd.callNumber = data[i, idx++];
            pd.url = data[i, idx++];

            // lat and lon use InvariantCulture, so "." is the decimal separator on any device
            // locale. id and flagType are parsed with the current culture, and any non-numeric
            // cell throws FormatException.
            pd.lat = Convert.ToSingle(data[i, idx++], CultureInfo.InvariantCulture);
            pd.lon = Convert.ToSingle(data[i, idx++], CultureInfo.InvariantCulture);
			pd.flagType = Convert.ToInt32(data[i, idx++]);
			
			places.Add( pd );
        }
    }

    /// <summary>
    /// Linear scan returning the first place with that id, or null.
    /// </summary>
    public PlaceData GetPlaceData(int id)
    {
        for(int i=0; i<places.Count; i++)
        {
            if (places[i].id == id)
                return places[i];
        }
        return null;
    }

    private void LoadPharmacy()
    {
        string configData = Resources.Load<TextAsset>("pharmacy").text;

        string[,] data = TextUtil.ParseExcelText(configData);
        // Same failure handling as LoadConfig: the popup is shown and pharmacies is left
        // untouched.
        if (data == null)
        {
            NoticeExitPopupMgr.Instance.Show("설정파일이 잘못되었습니다.");
            return;
        }

        pharmacies.Clear();
        for (int i = 0; i < data.GetLength(0); i++)
        {
            PharmacyData pd = new PharmacyData();

            int idx = 0;

            // C# evaluates operands left to right, so name joins cells 0 and 1 with a space, addr
            // joins cells 2 and 3 with a newline, and cell 4 is the phone number.
            pd.name = data[i, idx++] +" "+ data[i, idx++];
            pd.addr = data[i, idx++] +"\n"+ data[i, idx++];
            pd.callNumber = data[i, idx++];
            
            pharmacies.Add( pd );
        }
    }
    
    /// <summary>
    /// One row of the place table; images holds zero to three entries.
    /// </summary>
    public class PlaceData
    {
        public enum PLACE_DIR : byte
        {
            WESTERN = 0,
            EASTERN = 1,
        }

        public int id;
        public PLACE_DIR dir;

        public string bannerImage;
        public List<string> images = new List<string>();

		public string flagImage;
        public string name;
        public string nameEng;
        public string desc;
        public string descEng;
        public string addr;
        public string addrEng;
        public string busStop;
        public string busStopEng;
        public string callNumber;
        public string url;

        public float lat;
        public float lon;
		
		public int	flagType;
    }

    public class PharmacyData
    {
        public string name;
        public string addr;
        public string callNumber;
    }
}
