/*
 * Switches between a route selection canvas and a map canvas that shows either the red or the blue
 * map sprite. Back returns from the map to the selection canvas, and from selection fades to
 * MainMenu. Start disables the Vuforia behaviour and fades in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BusMapMgr : MonoBehaviour {
	public enum CanvasState : byte {
		MENU,
		RED,
		BLUE
	}

	public Sprite redMap;
	public Sprite blueMap;
	public Image mapImage;

	public Canvas canvasMap;
	public Canvas canvasSelect;

	/// <summary>
	/// Starts as MENU, the first enum value, so back on the selection canvas leaves the scene.
	/// </summary>
	private CanvasState curCanvas;

	void Start () {
		Vuforia.VuforiaBehaviour.Instance.enabled = false;
		UIFader.Instance.FadeIn(0.3f);
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape) && !PopupContainer.IsPopupShow())
		{
			OnButtonBack();
		}
	}

	public void OnButtonRed()
	{
		SFX.Instance.PlayButton();
		canvasSelect.gameObject.SetActive(false);
		canvasMap.gameObject.SetActive(true);
		mapImage.sprite = redMap;
		curCanvas = CanvasState.RED;
	}

	public void OnButtonBlue()
	{
		SFX.Instance.PlayButton();		
		canvasSelect.gameObject.SetActive(false);
		canvasMap.gameObject.SetActive(true);
		mapImage.sprite = blueMap;
		curCanvas = CanvasState.BLUE;
	}

	public void OnButtonBack()
	{
		SFX.Instance.PlayButton();
		switch (curCanvas) {
		case CanvasState.MENU:
			ChangeScene("MainMenu");
			break;
		case CanvasState.BLUE:
		case CanvasState.RED:
			canvasSelect.gameObject.SetActive(true);
			canvasMap.gameObject.SetActive(false);
			curCanvas = CanvasState.MENU;
			break;
		}
	}

	void ChangeScene(string sceneName)
	{
		StartCoroutine(_ChangeScene(sceneName));
	}

	/// <summary>
	/// Fades for 0.3 s, waits that long plus one frame, then loads.
	/// </summary>
	IEnumerator _ChangeScene(string sceneName)
	{
		UIFader.Instance.FadeOut(0.3f);
		yield return new WaitForSeconds(0.3f);
		yield return 0;

		SceneManager.LoadScene(sceneName);
	}
}
