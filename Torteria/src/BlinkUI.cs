/*
 * Loops the color of any Text, Image or RawImage on the same object. It fades from darkColor to
 * brightColor over brightTime, holds for stayTime, fades back over darkTime, and then repeats.
 * Each phase measures progress as elapsed time divided by its duration.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkUI : MonoBehaviour {
	enum State : int {
		STAY,
		BRIGHT,
		DARK
	};

	Text myText;
	Image myImage;
	RawImage myRawImage;

	State curState;
	float startTime;

	public float brightTime = 0.15f;
	public float stayTime = 0.2f;
	public float darkTime = 0.3f;

	public Color brightColor = Color.white;
	public Color darkColor = Color.black;

	// Use this for initialization
	void Start () {
		myText = GetComponent<Text>();
		myImage = GetComponent<Image>();
		myRawImage = GetComponent<RawImage>();
		// Starts in BRIGHT, so the first fade goes from dark to bright.
		curState = State.BRIGHT;
		startTime = Time.time;
	}

	// Update is called once per frame
	void Update () {
		switch (curState) {
		case State.BRIGHT:
			float t = (Time.time - startTime) / brightTime;
			if (myText)
				myText.color = Color.Lerp(darkColor, brightColor, t);

			if (myImage)
				myImage.color = Color.Lerp(darkColor, brightColor, t);

			if (myRawImage)
				myRawImage.color = Color.Lerp(darkColor, brightColor, t);

			// The phase ends when progress is just under 1, e.g. after about 0.15 s with the
			// default brightTime. Color.Lerp clamps t, so a late frame still lands exactly on
			// brightColor.
			if (t >= 0.9999f) {
				curState = State.STAY;
				startTime = Time.time;
			}
			break;
		case State.STAY:
			float t2 = (Time.time - startTime) / stayTime;

			if (t2 >= 0.9999f) {
				curState = State.DARK;
				startTime = Time.time;
			}
			break;
		case State.DARK:
			float t3 = (Time.time - startTime) / darkTime;
			if (myText)
				myText.color = Color.Lerp(brightColor, darkColor, t3);

			if (myImage)
				myImage.color = Color.Lerp(brightColor, darkColor, t3);

			if (myRawImage)
				myRawImage.color = Color.Lerp(brightColor, darkColor, t3);

			if (t3 >= 0.9999f) {
				curState = State.BRIGHT;
				startTime = Time.time;
			}
			break;
		}
	}
}
