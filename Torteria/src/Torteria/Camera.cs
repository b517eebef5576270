/*
 * Drives the main camera. Each frame, Update applies whichever of smooth look-at, field-of-view
 * easing and position following is switched on, in that order, while Shake jiggles the position
 * from a coroutine. Each Smooth call stores a target and speed and keeps its mode on until the
 * matching Off call. Look-at and FOV remember the starting rotation or FOV so that Off can restore
 * it.
 */
using UnityEngine;

namespace Torteria
{
	public class Camera : Singleton<Camera>
	{
		protected UnityEngine.Camera main_;
		public UnityEngine.Camera Main {
			get {
				// Camera.main is looked up once and cached; the lookup repeats only when the
				// cached camera becomes null, for example after it is destroyed.
				if (main_ == null)
					main_ = UnityEngine.Camera.main;
				return main_;
			}
		}
		
		protected bool isSmoothLookAt = false;
		protected float smoothLookAtSpeed = 1.0f;
		protected Transform smoothLookAtTrans = null;
		protected Vector3 smoothLookAtPos = Vector3.zero;
		protected Quaternion originRotation = Quaternion.identity;
		protected bool isSmoothMove = false;
		protected float smoothMoveSpeed = 1.0f;
		protected Transform smoothMoveTarget = null;
		protected Vector3 positionDiff = Vector3.zero;
		protected bool isShaking = false;
		protected bool isSmoothFov = false;
		protected float smoothFovGoal;
		protected float originFov;
		protected float smoothFovSpeed = 1.0f;
		
		protected void Update() {
			// 1. Smooth LookAt
			if (isSmoothLookAt) {
				UpdateSmoothLookAt();
			}
			// 2. Smooth Fov
			if (isSmoothFov) {
				UpdateSmoothFov();
			}
			// 3. Smooth Move
			if (isSmoothMove) {
				UpdateSmoothMove();
			}
		}
		public void SmoothLookAt(Transform trans, float speed = 1.0f) {
			isSmoothLookAt = true;
			smoothLookAtTrans = trans;
			smoothLookAtSpeed = speed;
			
			originRotation = Main.transform.rotation;
		}
		public void SmoothLookAt(Vector3 pos, float speed = 1.0f) {
			isSmoothLookAt = true;
			smoothLookAtTrans = null;
			smoothLookAtPos = pos;
			smoothLookAtSpeed = speed;
			
			originRotation = Main.transform.rotation;
		}
		public void SmoothLookAtOff(bool isRestoreRotation = true) {
			isSmoothLookAt = false;
			smoothLookAtTrans = null;
			if (isRestoreRotation) {
				Main.transform.rotation = originRotation;
			}
		}
		
		protected void UpdateSmoothLookAt() {
			Vector3 pos = smoothLookAtPos;
			if (smoothLookAtTrans != null) {
				pos = smoothLookAtTrans.position;
			}
			
			Vector3 lookDir = pos - Main.transform.position;
			Quaternion newRot = Quaternion.identity;
			// A target at the camera's own position gives no direction, so the goal falls back to
			// the identity rotation.
			if (lookDir != Vector3.zero && lookDir.sqrMagnitude > 0) {
				newRot = Quaternion.LookRotation(lookDir, Vector3.up);
			}
			// A Slerp factor of speed*deltaTime closes a fixed share of the remaining angle each
			// frame, so the turn eases in rather than finishing in a set time; at speed 1 and 60
			// fps that is about 1.7% per frame.
			Main.transform.rotation = Quaternion.Slerp(Main.transform.rotation, newRot, smoothLookAtSpeed * Time.deltaTime);
		}
		
		public void SmoothMove(Transform trans, float speed = 1.0f) {
			isSmoothMove = true;
			smoothMoveTarget = trans;
			smoothMoveSpeed = speed;
			// The offset at call time is kept, so the camera follows the target at that same
			// distance instead of moving onto it.
			positionDiff = Main.transform.position - trans.position;
		}
		public void SmoothMoveOff() {
			isSmoothMove = false;
			smoothMoveTarget = null;
		}
		
		protected void UpdateSmoothMove() {
			if (smoothMoveTarget == null)
				return;
			
			Vector3 newPos = smoothMoveTarget.position + positionDiff;
			newPos = Vector3.Lerp(Main.transform.position, newPos, Time.deltaTime * smoothMoveSpeed);
			Main.transform.position = newPos;
		}
		
		public void Shake(float range = 2.0f, float interval = 0.05f, float shakeTime = 0.5f)
		{
			// A call made during a shake is ignored rather than stacking offsets.
			if (isShaking)
				return;
			isShaking = true;
			StartCoroutine(Shake_(range, interval, shakeTime));
		}
		private System.Collections.IEnumerator Shake_(float range, float interval, float shakeTime)
		{
			float startTime = Time.time;
			while (Time.time < startTime + shakeTime)
			{
				Vector3 newAddPos = new Vector3(Random.Range(-range, range),
				                           Random.Range(-range, range),
				                           Random.Range(-range, range));
				Main.transform.position += newAddPos;
				yield return new WaitForSeconds(interval);
				// Each random offset is removed after its wait, so the shake's offsets cancel out
				// and leave no net displacement.
				Main.transform.position -= newAddPos;
			}
			isShaking = false;
		}

		public void SmoothFov(float goalFov, float speed = 1.0f)
		{
			isSmoothFov = true;
			
			originFov = Main.fieldOfView;
			smoothFovGoal = goalFov;
			smoothFovSpeed = speed;
		}
		public void SmoothFovOff(bool isRestoreFov = true)
		{
			isSmoothFov = false;
			if (isRestoreFov)
				Main.fieldOfView = originFov;
		}
		protected void UpdateSmoothFov() {
			Main.fieldOfView = Util.FloatIncrease (Main.fieldOfView, smoothFovGoal, Time.deltaTime * smoothFovSpeed);
		}
	}
}
