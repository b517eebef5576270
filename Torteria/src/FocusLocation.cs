/*
 * Pans its RectTransform each frame so the target marker is centred on a canvas of canvasWidth by
 * canvasHeight, clamped to the map's edges. Any press stops this following until OnFocusMyPos
 * turns it back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class FocusLocation : MonoBehaviour {

	public RectTransform target;

	RectTransform rt;

	public float canvasHeight 	= 1920;

	public float canvasWidth 	= 1080;

	// Use this for initialization
	void Start () {
		rt = GetComponent<RectTransform>();
	}
	
	bool	isTouch;

	// Update is called once per frame
	void Update () {
	
		if(Input.GetMouseButtonDown(0))
			isTouch = true;


		if(isTouch)
			return;

		float	curScale = rt.localScale.x;

		float	tx = target.anchoredPosition.x;
		float	ty = target.anchoredPosition.y;
	
		// With scale 1, tx 1000, canvas width 1080 and map width 2000: 1000-540 gives 460, which
		// is clamped to 0..920, so goalX is -460.
		float	goalX = -Mathf.Clamp( tx * curScale - canvasWidth * 0.5f, 0, rt.sizeDelta.x * curScale - canvasWidth );
		float	goalY = Mathf.Clamp(-ty * curScale - canvasHeight * 0.5f, 0, rt.sizeDelta.y * curScale - canvasHeight); 

		rt.anchoredPosition = Vector2.Lerp( rt.anchoredPosition, new Vector2( goalX,goalY ), Time.deltaTime * 2 );
	}

	public	void	OnFocusMyPos ()
	{
		isTouch = false;
	}	
}
