/*
 * Small shared helpers: float and vector steps and comparisons, axis replacement, 2D and Euler
 * angles, and lookups through a transform's descendants.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Torteria
{
	public static class Util
	{
		const float EPSILON = 0.00001f;

		/// <summary>
		/// Moves cur toward goal by amount, stopping exactly on goal instead of passing it.
		/// </summary>
		public static float FloatIncrease(float cur, float goal, float amount)
		{
			if (cur < goal)
			{
				return Mathf.Min(cur + amount, goal);
			}
			return Mathf.Max(cur - amount, goal);
		}

		public static bool Same(float a, float b)
		{
			return Mathf.Abs(a - b) <= EPSILON;
		}

		public static bool Same(Vector3 a, Vector3 b)
		{
			return Same(a.x, b.x) && Same(a.y, b.y) && Same(a.z, b.z);
		}

		public static bool Similar(float a, float b, float epsilon)
		{
			return Mathf.Abs(a - b) <= epsilon;
		}

		public static Vector2 Vector3To2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}

		public static Vector2 SetVectorX(Vector2 v, float x)
		{
			return new Vector2(x, v.y);
		}

		public static Vector3 SetVectorZ(Vector3 v, float z)
		{
			return new Vector3(v.x, v.y, z);
		}

		/// <summary>
		/// Signed angle in degrees (-180..180) turning from into to, positive clockwise on a screen
		/// whose y grows upward: from (0,-1), (-1,0) gives 90 and (1,0) gives -90.
		/// </summary>
		public static float GetAngle(Vector2 from, Vector2 to)
		{
			float cross = from.y * to.x - from.x * to.y;
			float dot = from.x * to.x + from.y * to.y;
			return Mathf.Atan2(cross, dot) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// An Euler angle in 0..360 taken to -180..180.
		/// </summary>
		public static float SignedAngle(float angle)
		{
			if (angle > 180f)
			{
				return angle - 360f;
			}
			return angle;
		}

		/// <summary>
		/// The T components of every descendant of root, inactive ones included, root excluded,
		/// in depth-first order.
		/// </summary>
		public static T[] GetComponentsInMyNodes<T>(Transform root) where T : Component
		{
			List<T> list = new List<T>();
			AddComponentsInNodes<T>(root, list);
			return list.ToArray();
		}

		static void AddComponentsInNodes<T>(Transform parent, List<T> list) where T : Component
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				list.AddRange(child.GetComponents<T>());
				AddComponentsInNodes<T>(child, list);
			}
		}

		/// <summary>
		/// Appends item to array; a null array becomes a one-item array.
		/// </summary>
		public static void ArrayAdd<T>(ref T[] array, T item)
		{
			int count = (array == null) ? 0 : array.Length;
			System.Array.Resize(ref array, count + 1);
			array[count] = item;
		}

		/// <summary>
		/// The first descendant of parent, at any depth, with this name, or null.
		/// </summary>
		public static Transform FindChild(Transform parent, string name)
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				if (child.name == name)
				{
					return child;
				}
				Transform found = FindChild(child, name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
