// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: coroutines, Invoke and the component lookups.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		private GameObject owner;
		internal bool awoken;
		internal bool started;

		internal void attach(GameObject go)
		{
			owner = go;
		}

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner.transform; }
		}

		public override string name {
			get { return owner != null ? owner.name : base.name; }
			set { if (owner != null) { owner.name = value; } else { base.name = value; } }
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return owner.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return owner.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName, object value = null)
		{
			owner.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) {
					return;
				}
				isEnabled = value;
				Engine.enabledChanged(this, value);
			}
		}

		public bool isActiveAndEnabled {
			get { return isEnabled && gameObject.activeInHierarchy; }
		}
	}

	public class Coroutine : YieldInstruction
	{
		internal bool done;
		internal MonoBehaviour owner;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.startCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return Engine.startCoroutine(this, (IEnumerator)Engine.invokeByName(this, methodName));
		}

		public void StopCoroutine(Coroutine routine)
		{
			Engine.stopCoroutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.stopCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.stopCoroutines(this);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invoke(this, methodName, time);
		}
	}
}
