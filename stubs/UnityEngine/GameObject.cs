// Stand-in for the Unity engine's GameObject: a node of the object tree with its components and active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		internal bool isAsset;
		internal bool namedChild;
		private bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Transform t = new Transform();
			t.attach(this);
			components.Add(t);
			Engine.register(this);
			foreach (Type type in types) {
				AddComponent(type);
			}
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			Transform t = new Transform();
			t.attach(this);
			components.Add(t);
			if (!asset) {
				Engine.register(this);
			}
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get {
				if (destroyed || !active) {
					return false;
				}
				Transform p = transform.parent;
				return p == null ? !isAsset : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) {
				return;
			}
			bool before = activeInHierarchy;
			active = value;
			bool after = activeInHierarchy;
			if (before != after) {
				Engine.activeChanged(this, after);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(required.type) == null) {
					AddComponent(required.type);
				}
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.attach(this);
			components.Add(c);
			Engine.added(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components) {
				if (!c.destroyed && c.GetType().Name == type) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			collect(found, false, true);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			collect(found, true, includeInactive);
			return found.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			// Walks every ancestor whatever its active state; Unity's GetComponentInParent by
			// default skips inactive GameObjects.
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) {
					return c;
				}
			}
			return default(T);
		}

		private void collect<T>(List<T> found, bool deep, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) {
				return;
			}
			foreach (Component c in components) {
				if (!c.destroyed && c is T t) {
					found.Add(t);
				}
			}
			if (deep) {
				foreach (Transform child in transform.children) {
					child.gameObject.collect(found, true, includeInactive);
				}
			}
		}

		/// <summary>
		/// A message no component handles is silently dropped here, while Unity's SendMessage by
		/// default logs an error for it.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray()) {
				if (!c.destroyed) {
					Engine.callMessage(c, methodName, value);
				}
			}
		}

		public static GameObject Find(string name)
		{
			return Engine.find(name);
		}
	}
}
