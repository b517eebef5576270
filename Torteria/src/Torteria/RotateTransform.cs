/*
 * Spins the object each frame about its local X, Y or Z axis at speed full turns per second.
 */
using UnityEngine;

namespace Torteria
{
	public class RotateTransform : TorteriaBehaviour
	{
		public enum SelectVector
		{
			X, Y, Z,
		}
		
		public float speed = 2.0f;
		public RotateTransform.SelectVector selVec = RotateTransform.SelectVector.Y;
		
		void Update()
		{
			switch (selVec) {
			case RotateTransform.SelectVector.X:
				{
					// Transform.Rotate defaults to local space; speed 2 gives 720 degrees per
					// second.
					transform.Rotate(Vector3.right, Time.deltaTime*speed*360.0f);
				}
				break;
			case RotateTransform.SelectVector.Y:
				{
					transform.Rotate(Vector3.up, Time.deltaTime*speed*360.0f);
				}
				break;
			case RotateTransform.SelectVector.Z:
				{
					transform.Rotate(Vector3.forward, Time.deltaTime*speed*360.0f);
				}
				break;
			}
		}
	}
}
