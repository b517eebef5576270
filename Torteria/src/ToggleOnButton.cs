/*
 * On click, shows the paired off-button and hides its own GameObject, mirroring ToggleOffButton.
 */
using UnityEngine;

using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ToggleOnButton : MonoBehaviour {

	public ToggleOffButton offButton;

	Button myButton;

	// Use this for initialization
	void Start () {

		myButton = GetComponent<Button> ();

		myButton.onClick.AddListener(OnClick);
	}

	void OnClick()
	{
		offButton.gameObject.SetActive (true);

		this.gameObject.SetActive (false);
	}
}
