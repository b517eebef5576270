/*
 * Scales an object back and forth between minScale and maxScale times its starting scale, growing
 * over biggerTime seconds and shrinking over smallerTime. When lookAtPlayer is set, it also turns
 * to face the main camera each frame.
 */
using UnityEngine;

namespace Torteria
{
	public class ElasticIndicator : TorteriaBehaviour
	{
		// Use this for initialization
		void Start () {
			originLocalScale = transform.localScale;
			minLocalScale = originLocalScale * minScale;
			maxLocalScale = originLocalScale * maxScale;
		}
		public float minScale = 0.5f;
		public float maxScale = 3.0f;
		public float biggerTime = 2.0f;
		public float smallerTime = 2.0f;
		private Vector3 originLocalScale, minLocalScale, maxLocalScale;
		private float curTime;
		public bool lookAtPlayer = false;
		private bool bigger = true;
		
		// Update is called once per frame
		void Update () 
		{
			if (lookAtPlayer)
				transform.LookAt(Singleton<Camera>.Instance.Main.transform);
			
			if (bigger) 
			{
				transform.localScale = Vector3.Lerp(minLocalScale, maxLocalScale, curTime / biggerTime);
				// Lerp clamps its factor at 1, so once curTime passes the duration the scale sits
				// exactly at the end value; the direction then flips and curTime restarts at zero.
				if (Util.Same(transform.localScale, maxLocalScale)) 
				{
					bigger = false;
					curTime = 0;
					return;
				}
			}
			else 
			{
				transform.localScale = Vector3.Lerp(maxLocalScale, minLocalScale, curTime / smallerTime);
				if (Util.Same(transform.localScale, minLocalScale)) 
				{
					bigger = true;
					curTime = 0;
					return;
				}
			}
			curTime += Time.deltaTime;
		}
	}
}
