/*
 * Nudges a UI element right and down while a pointer holds it, then returns it to its saved
 * position on release. The nudge is scaled to the parent canvas's reference resolution.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonPressPos : EventTrigger{

	private Vector2 pressedAdjustPos = new Vector2(2,-2);
	private Vector2 originPos;
	private CanvasScaler canvasScaler;
	// Use this for initialization
	void Start () {
		canvasScaler = GetComponentInParent<CanvasScaler>();

		float factor = Mathf.Max( canvasScaler.referenceResolution.x, canvasScaler.referenceResolution.y);
		
		// For example, a 1920x1080 reference gives an offset of (3.84, -3.84).
		pressedAdjustPos = new Vector2(factor * 0.002f, -factor * 0.002f);

		
	}
	public override void  OnPointerDown (PointerEventData data)
	{
		originPos = GetComponent<RectTransform>().anchoredPosition;
		GetComponent<RectTransform>().anchoredPosition = originPos + pressedAdjustPos;
	}
	public override void  OnPointerUp (PointerEventData data)
	{
		GetComponent<RectTransform>().anchoredPosition = originPos;
	}
}
