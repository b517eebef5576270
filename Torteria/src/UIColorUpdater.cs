/*
 * Watches the Image or Text on this object. When its color moves more than EPSILON in any channel
 * from the last seen value, it disables and re-enables the component so the change is redrawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIColorUpdater : MonoBehaviour
{
	Image curImage;
	Text curText;
	Color lastColor = Color.white;
	public static float EPSILON = 0.001f;

	void Start ()
	{
		curImage = GetComponent<Image>();
		if(curImage)
		{
			lastColor = curImage.color;
		}

		curText = GetComponent<Text>();
		if(curText)
		{
			lastColor = curText.color;
		}
	}
	
	void Update ()
	{
		if (curImage && Same(lastColor, curImage.color) == false)
		{
			curImage.enabled = false;
			curImage.enabled = true;
			lastColor = curImage.color;
		}
		else if (curText && Same(lastColor, curText.color) == false)
		{
			curText.enabled = false;
			curText.enabled = true;
			lastColor = curText.color;
		}
	}
	
	/// <summary>
	/// The check is per channel: alpha 0.5 against 0.5008 is the same, but 0.5 against 0.502 is
	/// not.
	/// </summary>
	bool Same(Color a, Color b)
	{
		if (Mathf.Abs(a.r - b.r) > EPSILON) return false;
		if (Mathf.Abs(a.g - b.g) > EPSILON) return false;
		if (Mathf.Abs(a.b - b.b) > EPSILON) return false;
		if (Mathf.Abs(a.a - b.a) > EPSILON) return false;
		return true;
	}
}
