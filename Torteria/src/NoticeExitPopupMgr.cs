/*
 * Shows a single-message popup behind a touch blocker using a slide and fade pair, and quits the
 * application once it is dismissed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Torteria;

public class NoticeExitPopupMgr : MonoBehaviour {
	private UISlideInOut mySlide;
	private UIFaderChilds myFader;

	public Text titleMsg;
	public bool IsShow;
	public GameObject touchBlock;

	/// <summary>
	/// Set in Awake, so the last instance to wake wins; PopupContainer reads it to find the open
	/// popup.
	/// </summary>
	public static NoticeExitPopupMgr Instance = null;
	List<GameObject> elems = new List<GameObject>();

	void Awake() {
		Instance = this;
		mySlide = GetComponent<UISlideInOut>();
		myFader = GetComponent<UIFaderChilds>();
	}
	public void Show(string msg) {
		if(IsShow) return;
		touchBlock.SetActive(true);
		titleMsg.text = msg;
		mySlide.SlideIn();
		myFader.Show();
		IsShow = true;
	}

	/// <summary>
	/// Hiding this popup always ends with Application.Quit, so dismissing it closes the app.
	/// </summary>
	public void Hide() {
		if(!IsShow) return;
		Singleton<SFX>.Instance.PlayButton();
		touchBlock.SetActive(false);
		IsShow = false;
		mySlide.SlideOut();
		myFader.Hide();
		Application.Quit();
	}

	public void OnButtonOK() {
		if(!IsShow) return;
		Hide();
	}
}
