// Stand-in for Unity's Instantiate (headless engine replacement): copies a GameObject with its
// children and components the way Unity's serializer does (public and [SerializeField] fields of
// scripts, the whole state of engine components), pointing references inside the copy into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.Headless;

namespace UnityEngine.Headless
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original)
		{
			if (original is Component comp)
			{
				GameObject copy = (GameObject)Clone(comp.gameObject);
				return copy.components[comp.gameObject.components.IndexOf(comp)];
			}
			if (!(original is GameObject src)) return original.CloneAsset();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = null;
			Engine.Build(() =>
			{
				root = Shell(src, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			});
			return root;
		}

		static GameObject Shell(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(parent == null ? src.name + "(Clone)" : src.name) { tag = src.tag, layer = src.layer };
			g.activeFlag = src.activeSelf;
			map[src] = g;
			Transform t = src.transform is RectTransform srt ? g.transform.MakeRect() : g.transform;
			if (t is RectTransform rt) rt.sizeDelta = ((RectTransform)src.transform).sizeDelta;
			map[src.transform] = t;
			if (parent == null)
			{
				t.localPosition = src.transform.position;
				t.localRotation = src.transform.rotation;
			}
			else
			{
				t.parentT = parent;
				parent.children.Add(t);
				t.localPosition = src.transform.localPosition;
				t.localRotation = src.transform.localRotation;
			}
			t.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = copy;
				g.Attach(copy);
			}
			foreach (Transform child in src.transform.children) Shell(child.gameObject, t, map);
			return g;
		}

		/// <summary>Engine components keep all their state; scripts only what Unity serializes.</summary>
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral || (f.IsInitOnly && !engineType)) continue;
					if (!engineType && !Serialized(f)) continue;
					f.SetValue(dst, Copy(f.GetValue(src), map));
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (f.FieldType.IsInterface || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static object Copy(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case string _: return v;
				// A UnityEvent comes back new and empty, so listeners set on the original are not
				// carried over, whereas Unity's Instantiate copies an event's persistent
				// listeners.
				case UnityEvent e: return Activator.CreateInstance(e.GetType());
				case Array a:
					Array arr = (Array)a.Clone();
					for (int i = 0; i < arr.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
					return arr;
				case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					IList copy = (IList)Activator.CreateInstance(v.GetType());
					foreach (object item in list) copy.Add(Copy(item, map));
					return copy;
			}
			Type type = v.GetType();
			// A reference type not marked Serializable, or one from the core library, comes back
			// as the same object and is shared by original and copy. Unity leaves a field it does
			// not serialize at the new object's own initial value.
			if (type.IsValueType || !type.IsSerializable || type.Assembly == typeof(object).Assembly) return v;
			object clone = Activator.CreateInstance(type, true);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsLiteral) f.SetValue(clone, Copy(f.GetValue(v), map));
			return clone;
		}
	}
}
