/*
 * Keeps a scene-wide compass reading and geo-distance helpers, reached through the static Instance
 * that Awake sets. Start switches on the device location service and compass, fades the UI in and
 * turns the Vuforia behaviour off. Update then eases the compass heading into compassAngle, which
 * other components such as ManDirectionSetter and LocationDebugInfo read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using System.Collections.Generic;

using Torteria;

public class AppMain : MonoBehaviour
{
	public static	AppMain	Instance = null;

	public AudioClip	success;
	public AudioClip	failed;

	public float	compassAngle;

	[SerializeField]
	public LocInfo[] locs;

	private float	startTime;
	
	private float	targetAngle;
	
	public Dictionary<LocInfo.LocType, LocInfo[]>	googleLocs =
			new Dictionary<LocInfo.LocType, LocInfo[]>();

	private float	debugLat = 37.3073f;
	private float	debugLon = 127.08693f;
	
	// Use this for initialization
	void Awake ()
	{
		Instance = this;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;	
	}
	
	void Start ()
	{
		startTime = Time.time + 2f;

		Input.location.Start();
		Input.compass.enabled = true;

		UIFader.Instance.FadeIn(0.3f);

		Vuforia.VuforiaBehaviour.Instance.enabled = false;
	}

	void OnLevelWasLoaded ()
	{
		UIFader.Instance.FadeIn(0.5f);
	}

	public bool	IsLocationService ()
	{
		if(Input.location.status ==	LocationServiceStatus.Running)
			return true;

		return false;
	}
	
	public float	GetLon ()	{	return Input.location.lastData.longitude;	}
	
	public float	GetLat ()	{	return Input.location.lastData.latitude;	}
	
	public float	DegreesToRadians( float	degrees )
	{
		return	degrees * Mathf.PI / 180;
	}
	
	public float	DistanceInKmBetweenEarthCoordinates(
			float	lat1, float lon1, float lat2, float lon2 )
	{
		int   R = 6371; // Radius of the earth in km

		float	dLat = DegreesToRadians( lat2 - lat1 );
	
		float	dLon = DegreesToRadians( lon2 - lon1 );

		lat1 =	DegreesToRadians( lat1 );

		lat2 =	DegreesToRadians( lat2 );

		// Haversine: a is the squared half-chord between the two points, and c turns it into the
		// central angle in radians, which is scaled by the earth radius.
		float	a = Mathf.Sin( dLat / 2 ) * Mathf.Sin( dLat / 2 ) +
					Mathf.Sin( dLon / 2 ) * Mathf.Sin( dLon / 2 )
					* Mathf.Cos( lat1) * Mathf.Cos( lat2 );
		float	c = 2 * Mathf.Atan2( Mathf.Sqrt( a ), Mathf.Sqrt( 1 - a) );

		return	R * c;
	}

	public int	DistanceInMetric(
			float	lat1, float lon1, float lat2, float lon2 )
	{
		// The int cast drops the fractional metre, so 1.2345 km becomes 1234.
		int	result =
			(int)(DistanceInKmBetweenEarthCoordinates(
						lat1, lon1, lat2, lon2 ) *1000);
		
		return	result;
	}

	void	NextScene ()
	{
		SceneManager.LoadScene("VerRsample");
	}
	
	// Update is called once per frame
	public void Update ()
	{	
		// Until the location service reports Running, compassAngle keeps its last value.
		if( IsLocationService() == false )
			return;

		// A 5-degree dead band: the target only moves when the heading drifts more than 5 degrees
		// away, so small sensor jitter does not keep restarting the easing.
		if(Mathf.Abs( Mathf.DeltaAngle(Input.compass.trueHeading,
									targetAngle) ) > 5)
		{
			targetAngle = Input.compass.trueHeading;
		}

		// LerpAngle takes the short way round, so easing from 355 toward 5 passes through 0. The
		// result is not wrapped into 0–360, which is why readers apply Mathf.Repeat.
		compassAngle =	Mathf.LerpAngle( compassAngle, targetAngle,
										Time.deltaTime * 2 );
	}
}
