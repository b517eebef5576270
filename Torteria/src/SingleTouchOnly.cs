/*
 * Stops the map's ScrollRect from reacting during a multi-touch or pinch. After release, it keeps
 * Clamped movement for 0.1 seconds and then goes back to Elastic.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SingleTouchOnly : MonoBehaviour {
	public Image myImg;
	public ScrollRect sr;
	public RectTransform contents;

	float coolTime;

	void Update () {
		if(Input.touchCount > 1 || MapInputControl.Instance.isPinch) {
			myImg.raycastTarget = false;
			sr.enabled = false;
		} else if(myImg.raycastTarget == false) {
			sr.enabled = true;
			myImg.raycastTarget = true;
			sr.movementType = ScrollRect.MovementType.Clamped;
			coolTime = Time.time + 0.1f;
		} else if(coolTime < Time.time && sr.movementType == ScrollRect.MovementType.Clamped) {
			sr.movementType = ScrollRect.MovementType.Elastic;
	
			PointerEventData p = new PointerEventData(EventSystem.current);
			p.dragging = true;
			p.delta = new Vector2(-1,1);
			sr.OnEndDrag(p);
		}
	}
}
