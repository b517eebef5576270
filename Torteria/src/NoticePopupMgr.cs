/*
 * Shows a single-message notice popup with a slide and fade, blocks touches behind it while open,
 * and restores input when it is dismissed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Torteria;

public class NoticePopupMgr : MonoBehaviour {
	private UISlideInOut mySlide;
	private UIFaderChilds myFader;

	public Text titleMsg;
	public bool IsShow;
	public GameObject touchBlock;

	public static NoticePopupMgr Instance = null;
	List<GameObject> elems = new List<GameObject>();

	void Awake() {
		Instance = this;
		mySlide = GetComponent<UISlideInOut>();
		myFader = GetComponent<UIFaderChilds>();
	}
	/// <summary>
	/// Calling Show while the popup is already open is ignored, so the first message stays.
	/// </summary>
	public void Show(string msg) {
		if(IsShow) return;
		touchBlock.SetActive(true);
		titleMsg.text = msg;
		mySlide.SlideIn();
		myFader.Show();
		IsShow = true;
	}

	public void Hide() {
		if(!IsShow) return;
		// The button sound plays only when the popup was open, because of the IsShow guard above.
		Singleton<SFX>.Instance.PlayButton();
		touchBlock.SetActive(false);
		IsShow = false;
		mySlide.SlideOut();
		myFader.Hide();
	}

	public void OnButtonOK() {
		if(!IsShow) return;
		Hide();
	}
}
