/*
 * Moves the object each frame along its own forward, back, left or right axis at speed units per
 * second.
 */
using UnityEngine;

namespace Torteria
{
	public class MoveTransform : TorteriaBehaviour
	{
		public enum SelectVector
		{
			FORWARD, LEFT, RIGHT, BACK,
		};
		
		public MoveTransform.SelectVector selVec = MoveTransform.SelectVector.FORWARD;
		public float speed = 2.0f;
		
		void Update()
		{
			Vector3 t = transform.position;
			switch (selVec) {
			case MoveTransform.SelectVector.FORWARD:
				{
					// Time.deltaTime keeps the rate frame-independent: speed 2 at 60 frames per
					// second moves about 0.033 units a frame.
					t += transform.forward*Time.deltaTime*speed;
				}
				break;
			case MoveTransform.SelectVector.BACK:
				{
					t += -transform.forward*Time.deltaTime*speed;
				}
				break;
			case MoveTransform.SelectVector.LEFT:
				{
					t += -transform.right*Time.deltaTime*speed;
				}
				break;
			case MoveTransform.SelectVector.RIGHT:
				{
					t += transform.right*Time.deltaTime*speed;
				}
				break;
			}
			transform.position = t;
		}
	}
}
