/*
 * Every half second, picks the back or front sprite from AppMain's smoothed compass angle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManDirectionSetter : MonoBehaviour {

	public	Sprite	front;

	public	Sprite	back;

	public	Image	myImage;

	float	coolTime;

	void	Start ()
	{
		myImage = GetComponent<Image>();
	}

	// Update is called once per frame
	void Update () {

		if(coolTime > Time.time)
			return;

		coolTime = Time.time + 0.5f;

		// Repeat wraps the angle into 0..360. For example, 350 gives back and 180 gives front,
		// while exactly 90 or 270 gives front.
		float	ang = Mathf.Repeat(AppMain.Instance.compassAngle, 360);

		if(ang < 90 || ang > 270)
			myImage.sprite = back;

		else
			myImage.sprite = front;
	}
}
