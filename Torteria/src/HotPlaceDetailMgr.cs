/*
 * Shows the details of one place, chosen by GameInfo.selectedPlaceID. Start forces portrait,
 * disables Vuforia, starts location, and calls LoadPlaces. LoadPlaces fills the texts, applies the
 * eastern or western theme, and builds the step image list. Update fills in the distance once
 * location is available. The buttons dial, open the homepage, open a fixed site, or fade back to
 * the scene stored in GameInfo.lastSceneName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Torteria;

public class HotPlaceDetailMgr : MonoBehaviour {
	[Header("UI Component")]
	public Text title;
	public Text nameKr;
	public Text nameEng;
	public Text descKr;
	public Text descEng;
	public Text distance;
	public Text addr;
	public Text bus;

	[Header("UI Color Component")]
	public Image bg;
	public Image	lowerBg;
	public Image map;
	public Image mapFlag;
	public Text	mapComma;
	public Image mapPoint;
	public Image pointIcon;
	public Image busIcon;
	public StepListIndicate stepIndi;
	public Image upperLine;
	public Image midLine;

	[Header("Step Image List")]
	public GameObject stepImageMaster;
	public UIStepImageList stepList;

	[Header("Src Data")]
	public Sprite westBg;
	public Color westColor;
	public Sprite westMap;
	public Sprite westMapPoint;
	public Sprite westMapFlag;
	public Sprite westPoint;
	public Sprite westBus;

	public Sprite eastBg;
	public Color eastColor;
	public Sprite eastMap;
	public Sprite eastMapPoint;
	public Sprite eastMapFlag;
	public Sprite eastPoint;
	public Sprite eastBus;
	
	GameInfo.PlaceData myData;

	// Use this for initialization
	void Start () {
		Vuforia.VuforiaBehaviour.Instance.enabled = false;
		Input.location.Start();
		Input.compass.enabled = false;

		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.Portrait;

		UIFader.Instance.FadeIn(0.3f);
		LoadPlaces();
	}

	public void LoadPlaces()
	{
		// The ID is set by the calling scene just before it switches here.
		myData = GameInfo.Instance.GetPlaceData(GameInfo.selectedPlaceID);

		// dir picks the sprite set and accent color; any other dir value leaves the scene's
		// default look.
		switch (myData.dir) {
		case GameInfo.PlaceData.PLACE_DIR.EASTERN:
			title.text = "Hot Place(Eastern)";
			bg.sprite = eastBg;
			lowerBg.color = eastColor;
			map.sprite = eastMap;
			mapFlag.sprite = eastMapFlag;
			mapComma.color = eastColor;
			mapPoint.sprite = eastMapPoint;
			pointIcon.sprite = eastPoint;
			busIcon.sprite = eastBus;
			stepIndi.selectColor = eastColor;
			nameKr.color = eastColor;
			descKr.color = eastColor;
			upperLine.color = eastColor;
			midLine.color = eastColor;
			distance.color = eastColor;
			break;
		case GameInfo.PlaceData.PLACE_DIR.WESTERN:
			title.text = "Hot Place(Western)";
			bg.sprite = westBg;
			lowerBg.color = westColor;
			map.sprite = westMap;
			mapFlag.sprite = westMapFlag;
			mapComma.color = westColor;
			mapPoint.sprite = westMapPoint;
			pointIcon.sprite = westPoint;
			busIcon.sprite = westBus;
			stepIndi.selectColor = westColor;
			nameKr.color = westColor;
			descKr.color = westColor;
			upperLine.color = westColor;
			midLine.color = westColor;
			distance.color = westColor;
			break;
		}

		nameKr.text = myData.name;
		nameEng.text = myData.nameEng;
		descKr.text = myData.desc;
		descEng.text = myData.descEng;
		addr.text = myData.addr + "\n" + myData.addrEng;
		bus.text = myData.busStop + "\n" + myData.busStopEng;

		// For each image name, stepImageMaster is cloned under the same parent with scale reset to
		// 1, given the sprite loaded from Resources/images/, and registered with stepList.
		for (int i = 0 ; i < myData.images.Count ; ++i) {
			GameObject obj = Instantiate (stepImageMaster);
			obj.SetActive (true);
			obj.GetComponent<RectTransform>().SetParent(stepImageMaster.transform.parent);
			obj.GetComponent<RectTransform>().localScale = Vector3.one;
			obj.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/" + myData.images[i]);
			stepList.Add(obj.GetComponent<RectTransform>());
		}

	}

	/// <summary>
	/// The distance is written only once, on the first frame where the location service is
	/// available.
	/// </summary>
	bool isDistanceCheck;

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)&& !PopupContainer.IsPopupShow())
		{
			OnButtonBack();
		}	
		
		if (!isDistanceCheck && GameInfo.Instance.IsLocationService() && myData != null) {
			// The cast truncates: 0.8 km becomes 0 and is shown in metres, while 1.9 km is shown
			// as "1km".
			int dis = (int)GameInfo.Instance.DistanceInKmBetweenEarthCoordinates(GameInfo.Instance.MyLat, GameInfo.Instance.MyLon, myData.lat, myData.lon);
			if (dis < 1) {
				distance.text = GameInfo.Instance.DistanceInMetric(GameInfo.Instance.MyLat, GameInfo.Instance.MyLon, myData.lat, myData.lon) + "m";
			} else {
				distance.text = dis + "km";
			}
			isDistanceCheck = true;
		}
	}

	public void OnButtonCall()
	{
		SFX.Instance.PlayButton();
		Application.OpenURL ("tel://" + myData.callNumber);
	}

	public void OnButtonHome()
	{
		SFX.Instance.PlayButton();

		if (myData.url.Contains ("http")) {
			Application.OpenURL (myData.url);
		} else {
			Application.OpenURL ("http://" + myData.url);
		}		
	}

	public void OnButtonTamnao()
	{
		SFX.Instance.PlayButton();
		Application.OpenURL ("http://www.tamnao.com");
	}

	public void OnButtonBack()
	{
		SFX.Instance.PlayButton();
		// Returns to the scene that stored lastSceneName before opening this one.
		ChangeScene(GameInfo.Instance.lastSceneName);
	}

	void ChangeScene(string sceneName)
	{
		StartCoroutine(_ChangeScene(sceneName));
	}

	IEnumerator _ChangeScene(string sceneName)
	{
		UIFader.Instance.FadeOut(0.3f);
		yield return new WaitForSeconds(0.3f);
		yield return 0;

		SceneManager.LoadScene(sceneName);
	}
}
