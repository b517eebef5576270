/*
 * Shows places as flags on an AR map, marks the device's GPS position, and opens the place detail
 * scene when a flag is tapped. Start begins location services, forces landscape, and starts a
 * coroutine that spawns one flag per place in GameInfo. Each frame, Update switches two toasts
 * according to whether recogChecker's renderer is enabled, and moves the position marker at most
 * every five seconds once location is running. It also raycasts taps against the "Flag" layer.
 * Every scene change fades out before loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Torteria;
using UnityEngine.SceneManagement;

public class ARMapMgr : MonoBehaviour
{
	public Material mat;
	public GameObject obj01, obj03, obj04, obj06, obj100, obj200;
	public Renderer recogChecker;
	public FlagPosSetter myPos;
	public UnityEngine.Camera mainCam;

	/// <summary>
	/// lastRecogTime is the last time recogChecker was seen enabled; lastCheckTime limits how often
	/// the lost-recognition toast is faded in.
	/// </summary>
	float lastRecogTime;
	float lastCheckTime;
	/// <summary>
	/// Earliest time of the next GPS marker update.
	/// </summary>
	float coolTime;
	/// <summary>
	/// Set while recogChecker is disabled, so ToastFader2 fades in once when recognition comes
	/// back.
	/// </summary>
	bool recogOut;

	public Texture[] tx;

	void Start () {
		UIFader.Instance.FadeIn(0.5f);

		Input.location.Start();

		StartCoroutine(_LoadData());

		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.LandscapeLeft;

		// The first marker update waits at least one second after the scene starts.
		coolTime = Time.time + 1f;

		// The marker stays hidden until a location fix has been applied.
		myPos.gameObject.SetActive(false);
	}
	
	Collider col;

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape) && !PopupContainer.IsPopupShow())
		{
			OnButtonBack();
		}

		// If recogChecker has not been enabled for over 3 seconds, ToastFader2 is hidden and
		// ToastFader shown, retried at most once per second; e.g. last seen at t=10 gives the
		// toast after t=13, with lastCheckTime then 14.
		if (Time.time - lastRecogTime > 3f && lastCheckTime < Time.time) {
			if (ToastFader2.Instance.isShow) {
				ToastFader2.Instance.FadeOut();
			}
			ToastFader.Instance.FadeIn();
			lastCheckTime = Time.time + 1f;
		}

		if (recogChecker.enabled) {
			lastRecogTime = Time.time;

			if (ToastFader.Instance.isShow) {
				ToastFader.Instance.FadeOut();
			}

			if (recogOut && !ToastFader2.Instance.isShow) {
				ToastFader2.Instance.FadeIn();
				recogOut = false;
			}
		} else {
			recogOut = true;
		}

		// Location is read only while the service reports Running, and again only 5 seconds after
		// each update.
		if (coolTime < Time.time && Input.location.status == LocationServiceStatus.Running) {
			myPos.gameObject.SetActive(true);
			myPos.SetPosition(Input.location.lastData.latitude,Input.location.lastData.longitude);
			coolTime = Time.time + 5f;
		}

		if (Input.GetMouseButtonDown(0)) {
			bool isSelect = false;
			Ray ray = mainCam.ScreenPointToRay(Input.mousePosition);
			Debug.DrawLine (mainCam.transform.position, mainCam.transform.position + ray.direction * 50, Color.green, 10f);

			RaycastHit hit;
			// The ray reaches 50 units and hits only the Flag layer; a hit flag must carry
			// ScaleAni and PlaceID components.
			if(Physics.Raycast(ray, out hit, 50, LayerMask.GetMask("Flag")))
			{
				SFX.Instance.PlayTick();
				hit.collider.gameObject.GetComponent<ScaleAni>().Begin();
				GameInfo.selectedPlaceID = hit.collider.gameObject.GetComponent<PlaceID>().id;
				// The detail scene's back button returns to the scene stored here.
				GameInfo.Instance.lastSceneName = SceneManager.GetActiveScene().name;
				ChangeScene("HotPlaceDetail");
				isSelect = true;
			}

			// On a miss, a second ray is cast from a point shifted left by 8% of the screen width,
			// e.g. 153.6 pixels on a 1920-wide screen.
			if (!isSelect) {
				Ray ray2 = mainCam.ScreenPointToRay(new Vector3(Input.mousePosition.x - Screen.width * 0.08f, Input.mousePosition.y, Input.mousePosition.z));
				Debug.DrawLine (mainCam.transform.position, mainCam.transform.position + ray2.direction * 50, Color.green, 10f);

				RaycastHit hit2;
				if(Physics.Raycast(ray2, out hit2, 50, LayerMask.GetMask("Flag")))
				{
					SFX.Instance.PlayTick();
					hit2.collider.gameObject.GetComponent<ScaleAni>().Begin();
					GameInfo.selectedPlaceID = hit2.collider.gameObject.GetComponent<PlaceID>().id;
					GameInfo.Instance.lastSceneName = SceneManager.GetActiveScene().name;
					ChangeScene("HotPlaceDetail");
				}
			}
		}


	}

	IEnumerator _LoadData()
	{
		yield return new WaitForSeconds(0.1f);

		for (int i = 0 ; i < GameInfo.Instance.places.Count ; ++i) {
			GameInfo.PlaceData data = GameInfo.Instance.places [i];

			AddFlag (data.lat, data.lon, GetTexure(data.flagImage), data.id, data.flagType );
		}
	}

	/// <summary>
	/// Linear search by texture name; when none matches it logs an error and returns null.
	/// </summary>
	public Texture GetTexure(string name)
	{
		for (int i = 0 ; i < tx.Length ; ++i) {
			if (tx[i].name == name)
				return tx [i];
		}
		Debug.LogError("GetTexture Error:" + name);
		return null;
	}

	void AddFlag(float lat, float lon, Texture tx, int id, int flagType)
	{
		GameObject obj = null;
		// flagType picks the template: 0 spawns nothing, 1, 3, 4, 6, 100 and 200 use their
		// matching template, and any other value uses obj03.
		switch (flagType) {
		case 0:
			return;
		case 1:
			obj = Instantiate (obj01);
			break;
		case 3:
			obj = Instantiate (obj03);
			break;
		case 4:
			obj = Instantiate (obj04);
			break;
		case 6:
			obj = Instantiate (obj06);
			break;
		case 100:
			obj = Instantiate (obj100);
			break;
		case 200:
			obj = Instantiate(obj200);
			break;			
		default:
			obj = Instantiate (obj03);
			break;
		}
			
		obj.name = tx.name;
		obj.SetActive (true);
		// Every flag starts under obj03's parent at obj03's local position; the child
		// FlagPosSetter then moves it to its latitude and longitude.
		obj.transform.parent = obj03.transform.parent;
		obj.transform.localPosition = obj03.transform.localPosition;
		obj.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
		obj.GetComponentInChildren<FlagPosSetter> ().SetPosition (lat, lon);
		obj.GetComponentInChildren<PlaceID> ().id = id;
		if (flagType == 100)
			col = obj.GetComponent<Collider> ();

		// Each flag gets its own copy of mat, so setting its texture leaves the shared material
		// and the other flags unchanged.
		Material _mat = Instantiate (mat);
		_mat.mainTexture = tx;

		obj.GetComponentInChildren<Renderer> ().materials = new Material[] { _mat };
	}

	public void OnButtonFlag()
	{
		Debug.Log ("sdgsda");
	}

	public void OnButtonBack()
	{
		SFX.Instance.PlayButton ();
		ChangeScene("MainMenu");
	}

	void ChangeScene(string sceneName)
	{
		StartCoroutine(_ChangeScene(sceneName));
	}

	IEnumerator _ChangeScene(string sceneName)
	{
		// Fades for 0.6 s, waits that long plus one frame, then loads.
		UIFader.Instance.FadeOut(0.6f);
		yield return new WaitForSeconds(0.6f);
		yield return 0;

		SceneManager.LoadScene(sceneName);
	}
}
