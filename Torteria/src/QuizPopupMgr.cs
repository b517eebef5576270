/*
 * Shows a yes/no popup behind a touch blocker and runs the caller's callback only when Yes is
 * chosen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Torteria;

public class QuizPopupMgr : MonoBehaviour {
	public delegate void YesDelegate();
	private event YesDelegate OnYes;
	private YesDelegate pendingYes;

	private UISlideInOut mySlide;
	private UIFaderChilds myFader;

	public Text titleMsg;
	public bool IsShow;
	public GameObject touchBlock;

	public static QuizPopupMgr Instance = null;
	List<GameObject> elems = new List<GameObject>();

	void Awake() {
		Instance = this;
	}
	/// <summary>
	/// The slide and fade components are fetched in Start, so Show must not be called before this
	/// object has started.
	/// </summary>
	void Start () {
		mySlide = GetComponent<UISlideInOut>();
		myFader = GetComponent<UIFaderChilds>();
	}
	
	public void Show(string msg, YesDelegate callback) {
		if(IsShow) return;
		touchBlock.SetActive(true);
		titleMsg.text = msg;
		mySlide.SlideIn();
		myFader.Show();
		IsShow = true;
		// Callbacks are added to the event, not swapped in, and are cleared only by Yes or No.
		OnYes += callback;
	}

	public void Hide() {
		if(!IsShow) return;
		Singleton<SFX>.Instance.PlayButton();
		touchBlock.SetActive(false);
		IsShow = false;
		mySlide.SlideOut();
		myFader.Hide();
		
	}

	public void OnButtonYes() {
		if(!IsShow) return;
		// The callbacks are taken out of the event now and run 0.4 seconds later, after Hide has
		// begun the slide-out, so a popup shown meanwhile keeps its own.
		pendingYes = OnYes;
		OnYes = null;
		Invoke("BroadcastYesCallback", 0.4f);
		Hide();
		return;
	}
	public void OnButtonNo() {
		if(!IsShow) return;
		OnYes = null;
		Hide();
	}

	void BroadcastYesCallback() {
		pendingYes();
	}
}
