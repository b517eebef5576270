/*
 * On click, shows the paired on-button and hides its own GameObject, so the two buttons alternate
 * as one toggle.
 */
using UnityEngine;

using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ToggleOffButton : MonoBehaviour {

	public ToggleOnButton onButton;

	Button myButton;

	// Use this for initialization
	void Start () {

		myButton = GetComponent<Button> ();

		myButton.onClick.AddListener(OnClick);
	}

	void OnClick()
	{
		onButton.gameObject.SetActive (true);

		this.gameObject.SetActive (false);
	}
}
