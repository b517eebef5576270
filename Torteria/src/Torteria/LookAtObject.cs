/*
 * Turns toward lookAtTarget each frame, then restores any local Euler axis flagged static, e.g.
 * isStaticX keeps the original pitch while yaw still follows the target.
 */
using UnityEngine;

namespace Torteria
{
	public class LookAtObject : TorteriaBehaviour
	{
		public bool isStaticX	= false;
		public bool isStaticY	= false;
		public bool isStaticZ	= false;
		
		public GameObject lookAtTarget;

		void Update()
		{
			if(lookAtTarget)
			{
				float x = transform.localEulerAngles.x;
				float y = transform.localEulerAngles.y;
				float z = transform.localEulerAngles.z;
				
				Vector3 v = lookAtTarget.transform.position;
				transform.LookAt(v);
	
				Vector3 t = transform.localEulerAngles;
				transform.localEulerAngles = new Vector3(isStaticX?x:t.x, isStaticY?y:t.y, isStaticZ?z:t.z);
			}
		}
	}
}
