/*
 * Flip-book loader animation: every 0.1 seconds the next sprite of spr is shown on sprTarget,
 * wrapping to the first after the last.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPageMgr : MonoBehaviour {
	
	public static LoadingPageMgr Instance = null;
	public Sprite[] spr;
	public Image sprTarget;
	
	int curIdx = 0;
	float coolTime = 0f;

	void Awake()
	{
		Instance = this;
	}
	
	void Update () 
	{
		if(coolTime > Time.time)	return;
			
		sprTarget.sprite = spr[curIdx++];
		if(curIdx >= spr.Length) curIdx = 0;
		
		coolTime = (Time.time + 0.1f);
	}
}
