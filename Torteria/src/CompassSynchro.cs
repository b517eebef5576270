/*
 * Rotates its transform about Z opposite to the compass true heading, at most ten times a second,
 * while location runs.
 */
using UnityEngine;

using Torteria;

public class CompassSynchro : MonoBehaviour {

	float	coolTime;

	void Update ()
	{
		if(coolTime > Time.time)
			return;

		coolTime = Time.time + 0.1f;

		if(GameInfo.Instance.IsLocationService() == false)
		{
			return;
		}

		transform.localEulerAngles = Torteria.Util.SetVectorZ( transform.localEulerAngles, Input.compass.trueHeading * -1);
	}
}
