/*
 * Drifts a UI element toward random points inside moveRangeX and moveRangeY while its scale pulses
 * between minScale and maxScale. Each frame the position eases toward the current target, and a
 * new target is drawn once the element is within 10 units. A two-state switch reverses the scaling
 * whenever the scale reaches either bound.
 */
using UnityEngine;

using Torteria;

public class BubbleCtrl : TorteriaBehaviour
{
	enum BubbleState
	{
		NONE = 0,
		UP = 1,
		DOWN = 2,
	}

	Vector2 targetPos;

	BubbleState curState;
	
	public float minScale = 0.8f;
	
	public float maxScale = 1.2f;
	
	public Vector2 moveRangeX = new Vector2(0, 2048);
	
	public Vector2 moveRangeY = new Vector2(0, 1152);
	
	public float moveSpeed = 0.5f;
	
	public float scaleSpeed = 1f;
	
	void Start ()
	{
		SetRandomTargetPos();
		// Random.Range(0,2) returns 0 or 1, so each bubble starts growing or shrinking with even
		// odds.
		curState = Random.Range(0,2) == 0? BubbleState.UP : BubbleState.DOWN;;		
	}
	
	void SetRandomTargetPos () {
		targetPos = new Vector2(Random.Range(moveRangeX.x, moveRangeX.y), Random.Range(moveRangeY.x, moveRangeY.y));
	}

	void Update ()
	{
		// Lerp with deltaTime*moveSpeed covers a fixed share of the remaining gap each frame,
		// about 0.8% at 60 fps with speed 0.5. The bubble therefore slows near the target and
		// never lands exactly on it, which is why the 10-unit check exists.
		rectTransform.anchoredPosition = Vector2.Lerp(rectTransform.anchoredPosition, targetPos, Time.deltaTime*moveSpeed);

		if(Vector2.Distance(rectTransform.anchoredPosition, targetPos) < 10f){
			SetRandomTargetPos();
		}
		
		switch( curState )
		{
			case BubbleState.UP:
				float scaleUp = Mathf.Lerp( rectTransform.localScale.x, maxScale, Time.deltaTime*scaleSpeed );
				rectTransform.localScale = new Vector3(scaleUp, scaleUp, scaleUp);
				// The eased scale also approaches the bound without reaching it, so the flip
				// depends on the 0.001 tolerance.
				if( Util.Similar( scaleUp, maxScale, 0.001f ) == true )
					curState = BubbleState.DOWN;
				break;
				
			case BubbleState.DOWN:
				float scaleDown = Mathf.Lerp( rectTransform.localScale.x, minScale, Time.deltaTime*scaleSpeed );
				rectTransform.localScale = new Vector3(scaleDown, scaleDown, scaleDown);
				if( Util.Similar( scaleDown, minScale, 0.001f ) == true )
					curState = BubbleState.UP;
				break;
		}
	}
}
