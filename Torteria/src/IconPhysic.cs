/*
 * Makes an icon sway with scrolled content. Each frame, the content's vertical movement times 5,
 * clamped to ±80, becomes a target y offset, and a tenth of it becomes a tilt in degrees. The icon
 * eases toward these targets at a random rate, and eases back to rest when the movement is small.
 */
using UnityEngine;

using Torteria;
public class IconPhysic : MonoBehaviour {
	public RectTransform contentRt;

	RectTransform rt;

	float lastY;
	// Use this for initialization
	void Start () {
		rt = GetComponent<RectTransform> ();
		lastY = contentRt.anchoredPosition.y;
	}
	
	// Update is called once per frame
	void Update () {
		float yPower = Mathf.Clamp((lastY - contentRt.anchoredPosition.y) * 5f, -80f, 80f);

		// For example, content moving from y 100 to 110 gives −50, so the target is y −50 with a
		// −5° tilt; moves under 0.2 units in a frame count as still.
		if (Mathf.Abs (yPower) > 1f) {
			rt.anchoredPosition = new Vector2 (rt.anchoredPosition.x, Mathf.Lerp (rt.anchoredPosition.y, yPower, Time.deltaTime * Random.Range (5f, 20f)));
			rt.localEulerAngles = new Vector3 (0, 0, Mathf.Lerp (Util.SignedAngle(rt.localEulerAngles.z), yPower * 0.1f, Time.deltaTime * Random.Range (5f, 20f)));
		} else {
			rt.anchoredPosition = new Vector2 (rt.anchoredPosition.x, Mathf.Lerp (rt.anchoredPosition.y, 0, Time.deltaTime * Random.Range (2f, 5f)));
			rt.localEulerAngles = new Vector3 (0, 0, Mathf.Lerp (Util.SignedAngle(rt.localEulerAngles.z), 0, Time.deltaTime * Random.Range (2f, 5f)));

		}

		lastY = contentRt.anchoredPosition.y;
	}
}
