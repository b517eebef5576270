/*
 * Reports whether any of the three popups is open and closes the open one, as a back key would.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupContainer : MonoBehaviour {
	public static PopupContainer Instance = null;

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Checks the notice popup, then the quiz popup, then the exit popup; a popup whose Instance is
	/// null counts as closed.
	/// </summary>
	public static bool IsPopupShow() {
		if(NoticePopupMgr.Instance != null && NoticePopupMgr.Instance.IsShow) {
			return true;
		}
		if(QuizPopupMgr.Instance != null && QuizPopupMgr.Instance.IsShow) {
			return true;
		}
		if(NoticeExitPopupMgr.Instance != null && NoticeExitPopupMgr.Instance.IsShow) {
			return true;
		}


		return false;
	}

	public void EscapePopup() {
		StartCoroutine(_EscapePopup());
	}
	/// <summary>
	/// Waits one frame and then closes only the first open popup in the same order. On the quiz
	/// popup this acts as No, so its callback is dropped.
	/// </summary>
	IEnumerator _EscapePopup() {
		yield return 0;
		if(NoticePopupMgr.Instance != null && NoticePopupMgr.Instance.IsShow) {
			NoticePopupMgr.Instance.OnButtonOK();
		} else if(QuizPopupMgr.Instance != null && QuizPopupMgr.Instance.IsShow) {
			QuizPopupMgr.Instance.OnButtonNo();
		} else if(NoticeExitPopupMgr.Instance != null && NoticeExitPopupMgr.Instance.IsShow) {
			NoticeExitPopupMgr.Instance.OnButtonOK();
		}
	}
}
