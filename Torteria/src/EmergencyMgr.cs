/*
 * Emergency contact screen: on entry it turns off Vuforia, location and the compass. Its buttons
 * dial a number or open a web page, both passed in as button arguments, or fade back to MainMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EmergencyMgr : MonoBehaviour
{
	void Start () {
		Vuforia.VuforiaBehaviour.Instance.enabled = false;
		Input.location.Stop();
		Input.compass.enabled = false;
		UIFader.Instance.FadeIn(0.3f);
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape) && !PopupContainer.IsPopupShow())
		{
			OnButtonBack();
		}
	}

	public void OnButtonCall(string callNumber)
	{
		SFX.Instance.PlayButton();
		Application.OpenURL ("tel://" + callNumber);
	}

	public void OnButtonHome(string url)
	{
		SFX.Instance.PlayButton();

		Debug.Log ("url=" + url);

		if (url.Contains ("http")) {
			Application.OpenURL (url);
		} else {
			Application.OpenURL ("http://" + url);
		}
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
