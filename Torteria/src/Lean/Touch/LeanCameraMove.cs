using UnityEngine;

namespace Lean.Touch
{
	// This script allows you to move the camera around relative to its current rotation
	public class LeanCameraMove : MonoBehaviour
	{
		[Tooltip("The camera the movement will be done relative to")]
		public Camera Camera;

		[Tooltip("Ignore fingers if the finger count doesn't match? (0 = any)")]
		public int RequiredFingerCount;

		[Tooltip("Ignore fingers with StartedOverGui?")]
		public bool IgnoreGuiFingers = true;

		[Tooltip("The distance from the camera the world drag delta will be calculated from (this only matters for perspective cameras)")]
		public float Distance = 1.0f;

		[Tooltip("The sensitivity of the movement, use -1 to invert")]
		public float Sensitivity = 1.0f;

		/// <summary>
		/// Runs in LateUpdate so the move uses finger data gathered earlier in the same frame.
		/// </summary>
		protected virtual void LateUpdate()
		{
			// Make sure we have a camera
			if (LeanTouch.GetCamera(ref Camera, gameObject) == true)
			{
				// Get all fingers
				var fingers = LeanTouch.GetFingers(IgnoreGuiFingers, RequiredFingerCount, null);

				// Get the world delta from these fingers and the supplied distance
				var worldDelta = LeanGesture.GetWorldDelta(fingers, Distance, Camera);

				// Translate the camera by the world delta
				transform.position -= worldDelta * Sensitivity;
			}
		}
	}
}
