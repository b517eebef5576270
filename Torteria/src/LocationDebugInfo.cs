/*
 * Shows AppMain's smoothed compass angle in a Text while location services run.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocationDebugInfo : MonoBehaviour {

	public	Text	debugText;

	void Update () {

		if(Input.location.status ==	LocationServiceStatus.Running)
		{
			debugText.text = AppMain.Instance.compassAngle + "";
		}
	}
}
