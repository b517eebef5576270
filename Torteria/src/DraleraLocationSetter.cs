/*
 * Places a marker on a map image by linearly mapping a latitude and longitude into its parent
 * RectTransform, using the map corners held as statics on GameInfo. It also shows a team name in
 * its child Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DraleraLocationSetter : MonoBehaviour {

	float	coolTime;

	[Header("My Position")]
	public	float		curLat = 37.588177f;

	public	float 		curLon = 127.050000f;

	float				lastUpdateTime;

	RectTransform		rt;

	Image				img;

	Text				txt;

	float 	adjustLat = 1.055f;
	float	adjustLon = 0.995f;
	
	void	Awake ()
	{
		rt 	= GetComponent<RectTransform>();
		img	= GetComponentInChildren<Image>();
		txt	= GetComponentInChildren<Text>();

		lastUpdateTime	= Time.time;
	}

	public	void	SetTeamName( string t)
	{
		txt.text = t;
	}

	public	void	SetPosition(float lat, float lon)
	{
		curLat = lat;
		curLon = lon;
		lastUpdateTime =  Time.time;

		// The top-left corner holds the larger latitude and the smaller longitude. Points outside
		// this box are moved to a fixed off-map spot instead.
		if(curLat > GameInfo.mapLeftTopLat || curLat < GameInfo.mapRightBottomLat ||
		   curLon > GameInfo.mapRightBottomLon || curLon < GameInfo.mapLeftTopLon )
		{
			rt.anchoredPosition = new Vector2(195, -1000);
			return;
		}

		RectTransform pRT = rt.parent.GetComponent<RectTransform>();

		// latDist is negative. For top 10, bottom 8 and lat 9, (9-10)/(8-10) gives 0.5, and
		// multiplying by the negative parent height puts y below the anchor. adjustLat and
		// adjustLon stretch the result on each axis.
		float latDist = GameInfo.mapRightBottomLat - GameInfo.mapLeftTopLat;
		float lonDist = GameInfo.mapRightBottomLon - GameInfo.mapLeftTopLon;

		rt.anchoredPosition = new Vector2((curLon - GameInfo.mapLeftTopLon) / lonDist * adjustLon* pRT.sizeDelta.x, 
										  (curLat - GameInfo.mapLeftTopLat) / latDist * adjustLat* -pRT.sizeDelta.y );
	}
}
