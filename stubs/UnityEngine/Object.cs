// Stand-in for Unity's object model (headless engine replacement): Object, Component, Behaviour,
// MonoBehaviour and GameObject, with Unity's fake null, component lookup and activation rules.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = string.Empty;

		public virtual string name { get { return objName; } set { objName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		// A destroyed object equals null and is false as a bool, as in Unity.
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Copy of an asset (texture, material...); game objects go through Cloner.</summary>
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.name = name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }
		public static void Destroy(Object obj, float t = 0) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjectsOfType<T>(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, live, inBuild;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				Engine.OnEnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool activeFlag = true;
		internal bool keepOnLoad;

		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
		/// defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			Engine.Register(this);
		}

		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			if (was != activeInHierarchy) Engine.OnActivationChanged(this, !was);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		/// <summary>Depth first, this object first; inactive objects only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			list.AddRange(g.GetComponents<T>());
			for (int i = 0; i < g.tr.childCount; i++) Collect(g.tr.GetChild(i).gameObject, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
				return type == typeof(RectTransform) ? tr.MakeRect() : tr;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponentOfType(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			Engine.OnComponentAdded(c);
		}

		internal Component GetComponentOfType(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		/// <summary>
		/// Compares the whole name only, so a name with slashes matches just an object literally
		/// named so, while Unity's Find also takes a hierarchy path.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.Objects)
				if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		/// <summary>
		/// A tag that no object carries gives null here whether or not it is defined, unlike Unity,
		/// which throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject g in Engine.Objects)
				if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
	}
}
