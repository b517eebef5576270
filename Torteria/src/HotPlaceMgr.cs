/*
 * Lists the places whose dir equals myDir as banner buttons cloned from masterObj. A click stores
 * the place id, the scroll position and the scene name in GameInfo, then opens the detail scene.
 * After the list is built, the coroutine waits one frame and restores the scroll position saved by
 * the last click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HotPlaceMgr : MonoBehaviour {
	public GameInfo.PlaceData.PLACE_DIR myDir;
	public GameObject masterObj;
	public RectTransform content;

	// Use this for initialization
	void Start () {
		Vuforia.VuforiaBehaviour.Instance.enabled = false;
		UIFader.Instance.FadeIn(0.3f);

		StartCoroutine(_LoadPlaces());
	}

	IEnumerator _LoadPlaces()
	{
		for (int i = 0 ; i < GameInfo.Instance.places.Count ; ++i) {
			GameInfo.PlaceData data = GameInfo.Instance.places [i];

			if (data.dir != myDir)
				continue;
			
			GameObject obj = Instantiate (masterObj);
			obj.SetActive (true);
			obj.transform.SetParent ( masterObj.transform.parent );
			obj.GetComponent<RectTransform> ().localScale = Vector3.one;
			obj.GetComponent<RectTransform> ().sizeDelta = masterObj.GetComponent<RectTransform> ().sizeDelta;
			obj.GetComponent<UnityEngine.UI.Image> ().sprite = Resources.Load<Sprite> ("banner/" + data.bannerImage);
			// The clone's name carries the place id, which OnClick reads back with
			// Convert.ToInt32.
			obj.name = string.Empty + data.id;
		}

		// The saved scroll position is applied one frame after the banners are added.
		yield return 0;

		content.anchoredPosition = new Vector2 (content.anchoredPosition.x, GameInfo.lastHotPlaceListY);
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)&& !PopupContainer.IsPopupShow())
		{
			OnButtonBack();
		}		
	}
	
	public void OnClick(GameObject obj)
	{
		SFX.Instance.PlayButton();

		GameInfo.selectedPlaceID = System.Convert.ToInt32 (obj.name);
		// Saving the scroll offset lets the list reopen at the same place after returning from the
		// detail scene.
		GameInfo.lastHotPlaceListY = content.anchoredPosition.y;
		GameInfo.Instance.lastSceneName = SceneManager.GetActiveScene ().name;
		ChangeScene("HotPlaceDetail");
	}

	public void OnButtonBack()
	{
		SFX.Instance.PlayButton();
		ChangeScene("MainMenu");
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
