/*
 * After other updates each frame, points forward along the fixed world direction lookWorldVector.
 */
using UnityEngine;

namespace Torteria
{
	public class LookAtStatic : TorteriaBehaviour
	{
		public Vector3 lookWorldVector = Vector3.forward;

		void LateUpdate()
		{
			transform.eulerAngles = Vector3.zero;
			transform.LookAt(transform.position + lookWorldVector);
		}
	}
}
