// Stand-in for the Lean Touch package (not on any registry): fingers read from the device's
// touches, a LeanTouch component that raises OnGesture each frame while fingers are down, and the
// two gestures the scripts use, computed from the fingers' screen positions.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
	public class LeanFinger
	{
		public int Index;
		public Vector2 ScreenPosition;
		public Vector2 LastScreenPosition;
	}

	public class LeanSelectable : MonoBehaviour { }

	public class LeanTouch : MonoBehaviour
	{
		public static Action<List<LeanFinger>> OnGesture;

		protected virtual void Update()
		{
			List<LeanFinger> fingers = GetFingers(false);
			if (fingers.Count > 0 && OnGesture != null) OnGesture(fingers);
		}

		public static bool GetCamera(ref Camera camera, GameObject gameObject = null)
		{
			if (camera == null) camera = Camera.main;
			return camera != null;
		}

		/// <summary>The fingers down this frame; none when requiredFingerCount is set and not met.</summary>
		public static List<LeanFinger> GetFingers(bool ignoreGuiFingers, int requiredFingerCount = 0, LeanSelectable requiredSelectable = null)
		{
			List<LeanFinger> fingers = new List<LeanFinger>();
			IReadOnlyList<Vector2> now = Input.FingerPositions, last = Input.LastFingerPositions;
			if (requiredFingerCount > 0 && now.Count != requiredFingerCount) return fingers;
			for (int i = 0; i < now.Count; i++)
				fingers.Add(new LeanFinger { Index = i, ScreenPosition = now[i], LastScreenPosition = last[i] });
			return fingers;
		}
	}

	public static class LeanGesture
	{
		static Vector2 Center(List<LeanFinger> fingers, bool last)
		{
			Vector2 sum = Vector2.zero;
			foreach (LeanFinger f in fingers) sum += last ? f.LastScreenPosition : f.ScreenPosition;
			return sum / fingers.Count;
		}

		static float Spread(List<LeanFinger> fingers, bool last)
		{
			Vector2 center = Center(fingers, last);
			float total = 0;
			foreach (LeanFinger f in fingers) total += Vector2.Distance(center, last ? f.LastScreenPosition : f.ScreenPosition);
			return total / fingers.Count;
		}

		/// <summary>The fingers' mean distance from their centre now over that of last frame; 1 with fewer than two.</summary>
		public static float GetPinchScale(List<LeanFinger> fingers, float wheelSensitivity = 0)
		{
			if (fingers.Count < 2) return 1f;
			float last = Spread(fingers, true);
			return last > 0 ? Spread(fingers, false) / last : 1f;
		}

		/// <summary>The move of the fingers' centre since last frame, in world units at distance in front of the camera.</summary>
		public static Vector3 GetWorldDelta(List<LeanFinger> fingers, float distance, Camera camera = null)
		{
			if (fingers.Count == 0 || !LeanTouch.GetCamera(ref camera)) return Vector3.zero;
			Vector2 last = Center(fingers, true), now = Center(fingers, false);
			return camera.ScreenToWorldPoint(new Vector3(now.x, now.y, distance)) - camera.ScreenToWorldPoint(new Vector3(last.x, last.y, distance));
		}
	}
}
