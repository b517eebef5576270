/*
 * Deactivates its GameObject once deactiveTime seconds have passed since each enable.
 */
using UnityEngine;

public class AutoDeactive : MonoBehaviour {

	float	startTime;

	public float	deactiveTime = 0.2f;

	void OnEnable ()
	{
		startTime = Time.time;
	}

	void Update ()
	{
		if( startTime + deactiveTime < Time.time)
			gameObject.SetActive( false );
	}
}
