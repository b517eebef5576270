/*
 * Hidden at Start, the renderer plays a short effect after ShowItemFly: over playTime seconds it
 * rises upDistance in local y, spins about y at rotationSpeed turns per second, and fades its
 * _Color alpha from 1 to 0, then hides itself.
 */
using UnityEngine;

namespace Torteria
{
	public class ItemFlyOnHead : TorteriaBehaviour
	{
		public float rotationSpeed = 1.2f;
		public float fadeOutSpeed = 1.0f;
		public float upDistance = 25f;
		public float playTime = 0.8f;
		
		public bool	 destroyThisObject = true;
		
		bool isShow = false;
		float curTime = 0f;
		Vector3 startAngle;
		Vector3 startPos;
		Vector3 endPos;
		
		
		void Start()
		{
			isShow = false;
			GetComponent<Renderer>().enabled = false;
		}
		
		public void ShowItemFly()
		{
			GetComponent<Renderer>().enabled = true;
			isShow = true;
			curTime = 0f;
			
			startAngle = transform.eulerAngles;
			startPos = transform.localPosition;
			endPos = new Vector3(startPos.x, startPos.y+upDistance, startPos.z);
		}
		
		public void HideItemFly()
		{
			isShow = false;
			GetComponent<Renderer>().enabled = false;
		}
		
		void Update()
		{
			if(!isShow)	return;
		
			transform.localPosition = Vector3.Lerp(startPos, endPos, curTime/playTime);
			startAngle.y += Time.deltaTime*rotationSpeed*360f;
			transform.eulerAngles = startAngle;
			
			Color c = GetComponent<Renderer>().material.GetColor("_Color");
			// E.g. playTime 0.8 and curTime 0.4 give alpha 0.5; Renderer.material makes a
			// per-renderer material copy, so other objects are not faded.
			c.a = Mathf.Lerp(1.0f, 0.0f, curTime/playTime);
			GetComponent<Renderer>().material.SetColor("_Color", c);
			
			if(curTime >= playTime)
			{
				HideItemFly();
			}
		
			curTime += Time.deltaTime;
		}
	}
}
