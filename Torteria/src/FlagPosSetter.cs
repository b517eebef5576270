/*
 * Converts latitude and longitude into a local position on a map plane. The GameInfo bounding box
 * is mapped linearly onto the X and Z ranges given by the static map fields.
 */
using UnityEngine;
using Torteria;

public class FlagPosSetter : MonoBehaviour {
	public static float mapBeginX = 5.08f;
	public static float mapEndX = -5.024f;
	public static float mapBeginZ = -5.018f;
	public static float mapEndZ = 4.919f;

	[Header("My Position")]
	public float curLat = 37.588177f;
	public float curLon = 127.05f;

	float coolTime;
	float lastUpdateTime;

	float adjustLat = 1.089f;
	float adjustLon = 1.03f;

	public void SetPosition(float lat, float lon)
	{
		curLat = lat;
		curLon = lon;

		lastUpdateTime = Time.time;

		// Coordinates outside the box are stored, but the transform keeps its previous position.
		if (curLat > GameInfo.mapLeftTopLat || curLat < GameInfo.mapRightBottomLat || curLon > GameInfo.mapRightBottomLon || curLon < GameInfo.mapLeftTopLon) {
			return;
		}

		float latSize = GameInfo.mapRightBottomLat - GameInfo.mapLeftTopLat;
		float lonSize = GameInfo.mapRightBottomLon - GameInfo.mapLeftTopLon;

		// Longitude drives X and latitude drives Z, each fraction scaled by its adjust factor;
		// e.g. a longitude halfway across the box gives X = 5.08 + 0.5 × 1.03 × (−10.104) ≈ −0.12.
		transform.localPosition = new Vector3(mapBeginX + ((curLon - GameInfo.mapLeftTopLon) / lonSize) * adjustLon * (mapEndX - mapBeginX), transform.localPosition.y, mapBeginZ + ((curLat - GameInfo.mapLeftTopLat) / latSize) * adjustLat * (mapEndZ - mapBeginZ)); 
	}
}
