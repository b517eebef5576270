using UnityEngine;

/// <summary>
/// Keeps this camera's projection in step with originCam every frame and draws it one depth layer
/// above.
/// </summary>
public class CameraSettingCopy : MonoBehaviour {
	public Camera originCam;

	Camera myCam;

	// Use this for initialization
	void Start () {
		myCam = GetComponent<Camera> ();	
	}

	// Update is called once per frame
	void Update () {
		myCam.fieldOfView = originCam.fieldOfView;
		myCam.nearClipPlane = originCam.nearClipPlane;
		myCam.farClipPlane = originCam.farClipPlane;
		myCam.depth = originCam.depth + 1f;
	}
}
