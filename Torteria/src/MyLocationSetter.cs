/*
 * Places the player's marker on a map image by mapping latitude and longitude linearly between the
 * map's top-left and bottom-right corners from GameInfo. Once the location service is on, Update
 * reads the device's last fix once per second.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Torteria;

public class MyLocationSetter : MonoBehaviour {
	float coolTime;
	float lastUpdateTime;

	[Header("My Position")]
	public float curLat = 37.588177f;
	public float curLon = 127.050000f;

	RectTransform rt;
	Image img;
	Text txt;

	/// <summary>
	/// Stretch factors applied to the longitude and latitude fractions before they are scaled to
	/// the parent's size.
	/// </summary>
	float adjustLat = 1.055f;
	float adjustLon = 0.995f;

	void Awake(){
		rt = GetComponent <RectTransform>();
		img = GetComponentInChildren<Image>();
		txt = GetComponentInChildren<Text>();
		lastUpdateTime = Time.time;
		SetPosition(0,0);
	}
	void Start () {
	}
	void Update () {
		if(!Singleton<GameInfo>.Instance.IsLocationService() || coolTime > Time.time) return;
		coolTime = Time.time + 1.0f;
		SetPosition(Input.location.lastData.latitude, Input.location.lastData.longitude);
	}
	public void SetTeamName(string t){
		txt.text = t;
	}
	public void SetPosition(float lat, float lon) {
		curLat = lat;
		curLon=  lon;
		lastUpdateTime = Time.time;
		// A point outside the map's bounds parks the marker at a fixed spot far below the map.
		if(curLat > GameInfo.mapLeftTopLat || curLat < GameInfo.mapRightBottomLat 
			|| curLon > GameInfo.mapRightBottomLon|| curLon < GameInfo.mapLeftTopLon){
			rt.anchoredPosition = new Vector2(195f, -1000f);
		} else {
			RectTransform parRT = rt.parent.GetComponent<RectTransform>();
			// h is negative because the bottom latitude is below the top one, so the latitude
			// fraction comes out positive and the -height factor moves the marker downward. For a
			// longitude halfway across a 1000-wide parent, x = 0.5 * 0.995 * 1000 = 497.5.
			float h = GameInfo.mapRightBottomLat - GameInfo.mapLeftTopLat;
			float w = GameInfo.mapRightBottomLon - GameInfo.mapLeftTopLon;
			rt.anchoredPosition = new Vector2((curLon - GameInfo.mapLeftTopLon)/w * adjustLon * parRT.sizeDelta.x,
				(curLat - GameInfo.mapLeftTopLat)/h * adjustLat * -parRT.sizeDelta.y);
		}
	}
}
