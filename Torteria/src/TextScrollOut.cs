/*
 * Each frame, raises the attached Text and lowers its alpha, so it drifts away while fading.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextScrollOut : MonoBehaviour {
	/// <summary>
	/// Local units per second.
	/// </summary>
	private const float slideSpeed = 25f;
	private Text myText;

	// Use this for initialization
	void Start () {
		myText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		var newPosition = transform.localPosition;
		newPosition.y += Time.deltaTime * slideSpeed;
		transform.localPosition = newPosition;

		var textColor = myText.color;
		// One alpha unit per second, so fully opaque text vanishes after one second.
		textColor.a -= Time.deltaTime;
		myText.color = textColor;
	}
}
