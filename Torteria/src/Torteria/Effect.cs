/*
 * Manages two overlay cameras for effects, plus helpers that start, stop and fade particle
 * effects. Camera2D is set up on first use as an orthographic camera that renders only the
 * Effect2D layer and clears only depth. Camera3D is found or created as a child of the
 * MainCamera-tagged object and renders only Effect3D; LateUpdate keeps its projection matched to
 * Torteria.Camera's main camera. Hidden effects are deactivated and moved to a fixed position far
 * below the origin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// Effect 카메라
/// - Effect 이펙트들은 Effect2D, Effect3D 레이어이다. (layers_name.cs 참고)
/// - 2D 이펙트는 화면 UI 앞쪽에 그려져야 하므로 Effect2D Layer로 직교카메라로 그려야 한다. (layers_name.cs 참고)

namespace Torteria
{
	public class Effect : Singleton<Effect>
	{
		private Vector3 EFFECT_HIDE_POS = new Vector3(0, -500f, 0);
		private Vector3 EFFECT_CAMERA_2D_POS = new Vector3(0, 500f, 0);
		
		private UnityEngine.Camera camera2D_ = null;
		public UnityEngine.Camera Camera2D
		{
			get {
				if (camera2D_ == null) {
					// This is configured once; later reads return the cached camera.
					camera2D_ = RegistComponent<UnityEngine.Camera> ();
					camera2D_.orthographic = true;
					camera2D_.fieldOfView = 45;
					camera2D_.nearClipPlane = 0.5f;
					camera2D_.farClipPlane = 100f;
					camera2D_.clearFlags = CameraClearFlags.Depth; // do not clear background
					camera2D_.renderingPath = RenderingPath.Forward;
					camera2D_.cullingMask = LayerMask.GetMask("Effect2D"); // button blocking prob in to android
					transform.position = EFFECT_CAMERA_2D_POS;
					tag = Tags.GetTagStr(Tags.Tag.EffectCamera2D);
				}
				return camera2D_;
			}
		}
		
		private UnityEngine.Camera camera3D_ = null;
		public UnityEngine.Camera Camera3D
		{
			get {
				if (camera3D_ == null) 
				{
					GameObject mainCamera = GameObject.FindWithTag(Tags.GetTagStr(Tags.Tag.MainCamera));
					// Returns null when no camera has the main tag, and caches nothing, so the
					// search repeats on the next read, including in every LateUpdate.
					if (mainCamera == null)
					 return null;
					// An existing child named with the EffectCamera3D tag string is reused.
					// Otherwise an empty child is created at the camera's origin with no added
					// rotation, so the effect camera moves with the main camera.
					Transform trans = Util.FindChild(mainCamera.transform, Tags.GetTagStr(Tags.Tag.EffectCamera3D));
				
					if (trans == null) {
						GameObject empty = new GameObject(Tags.GetTagStr(Tags.Tag.EffectCamera3D));
						empty.transform.parent = mainCamera.transform;
						empty.transform.localPosition = Vector3.zero;
						empty.transform.localRotation = Quaternion.identity;
						trans = empty.transform;
						empty.tag = Tags.GetTagStr(Tags.Tag.EffectCamera3D);
					}
				
					camera3D_ = trans.GetComponent<UnityEngine.Camera>();
					if (camera3D_ == null)
						camera3D_ = trans.gameObject.AddComponent<UnityEngine.Camera>();
				
					UnityEngine.Camera cam = mainCamera.GetComponent<UnityEngine.Camera>();
					// Projection settings are copied only once, here; LateUpdate keeps them in
					// step afterwards.
					camera3D_.orthographic = cam.orthographic;
					camera3D_.fieldOfView = cam.fieldOfView;
					camera3D_.nearClipPlane = cam.nearClipPlane;
					camera3D_.farClipPlane = cam.farClipPlane;
					camera3D_.clearFlags = CameraClearFlags.Depth;
					camera3D_.renderingPath = RenderingPath.Forward; 
					camera3D_.cullingMask = LayerMask.GetMask("Effect3D");
				}
				return camera3D_;
			}
		}
		
		private void LateUpdate() {
			if (Camera3D != null)
			{
				// These values come from Torteria.Camera.Main, which can differ from the tagged
				// camera used when the effect camera was built.
				if (Singleton<Torteria.Camera>.Instance.Main.fieldOfView != Camera3D.fieldOfView) 
				{
					Camera3D.fieldOfView = Singleton<Torteria.Camera>.Instance.Main.fieldOfView;
				}
				if (Singleton<Torteria.Camera>.Instance.Main.orthographic != Camera3D.orthographic) 
				{
					Camera3D.orthographic = Singleton<Torteria.Camera>.Instance.Main.orthographic;
				}
				if (Singleton<Torteria.Camera>.Instance.Main.nearClipPlane != Camera3D.nearClipPlane) 
				{
					Camera3D.nearClipPlane = Singleton<Torteria.Camera>.Instance.Main.nearClipPlane;
				}
				if (Singleton<Torteria.Camera>.Instance.Main.farClipPlane != Camera3D.farClipPlane) 
				{
					Camera3D.farClipPlane = Singleton<Torteria.Camera>.Instance.Main.farClipPlane;
				}
			}
		}
		
		public void ShowEffect (GameObject effect) 
		{
			if (effect == null) 
			{
				return;
			}
			effect.SetActive( true );

			// Activating first matters, because GetComponentsInChildren without arguments skips
			// inactive objects.
			ParticleSystem[] pss = effect.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem ps in pss)
				ps.Play ();
		}
		
		public void HideEffect(GameObject effect) 
		{
			if (effect == null) 
			{
				return;
			}

			ParticleSystem[] pss = effect.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem ps in pss) {
				// Clear removes particles already emitted, so the effect vanishes at once instead
				// of letting live particles finish.
				if(ps!=null && ps.IsAlive()){
					ps.Clear ();
					ps.Stop ();
				}
			}
			
			effect.SetActive( false );
			effect.transform.position = EFFECT_HIDE_POS;	

		}

		public static bool IsPlaying(GameObject effect)
		{
			// Reports only the object's own active flag, which ShowEffect sets and HideEffect
			// clears; a finished particle system still counts as playing until it is hidden.
			return effect.activeSelf;
		}

		public void HideEffectDelayed(GameObject effect, float s)
		{
			StartCoroutine(_HideEffectDelayed(effect, s));
		}
		private IEnumerator _HideEffectDelayed(GameObject effect, float s)
		{
			yield return new WaitForSeconds(s);
			HideEffect(effect);
		}
		
		/// <summary>
		/// Destroys the effect color off.
		/// 특정 자식 이펙트의 색상이 점점 투명해지고, 이후 Destory 시킴
		/// </summary>
		public void DestroyEffectColorOff(float s, GameObject obj)
		{
			StartCoroutine( _DestoryEffectColorOff(s, obj) );
		}	
		private IEnumerator _DestoryEffectColorOff(float s, GameObject obj)
		{
			float startTime = Time.time;
			ParticleSystem[] pss = obj.GetComponentsInChildren<ParticleSystem>();

			// Each frame lowers every colour channel and the alpha of each system's start colour
			// by deltaTime, floored at zero; a channel at 1 reaches 0 after one second, so with s
			// below 1 the object is destroyed before it fully fades. startColor affects only newly
			// emitted particles.
			while( startTime + s > Time.time )
			{
				foreach( ParticleSystem ps in pss )
				{
					Color color = ps.startColor;
					float diff = Time.deltaTime;
					color.r = Mathf.Max(color.r - diff, 0);
					color.g = Mathf.Max(color.g - diff, 0);
					color.b = Mathf.Max(color.b - diff, 0);
					color.a = Mathf.Max(color.a - diff, 0);

					ps.startColor = color;
				}

				yield return 0;
			}

			Object.Destroy(obj);
		}
	}
}
