// Stand-in for NGUI's EventDelegate: a callback, or a method found by name on a behaviour (or on the scene's object of the type it names), that lists of them run.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	private Callback callback;
	internal MonoBehaviour target;
	private string methodName;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	internal EventDelegate copy()
	{
		return (EventDelegate)MemberwiseClone();
	}

	// A delegate that no behaviour holds yet names its method as "Type.method".
	internal System.Type unboundType()
	{
		int dot = target == null && methodName != null ? methodName.LastIndexOf('.') : -1;
		return dot > 0 ? Prefabs.findType(methodName.Substring(0, dot)) : null;
	}

	internal void bind(MonoBehaviour behaviour)
	{
		methodName = methodName.Substring(methodName.LastIndexOf('.') + 1);
		target = behaviour;
	}

	public void Execute()
	{
		if (callback != null) {
			callback();
		} else if (target != null) {
			Engine.invokeByName(target, methodName);
		} else if (unboundType() is System.Type type && Object.FindObjectOfType(type) is MonoBehaviour found) {
			Engine.invokeByName(found, methodName.Substring(methodName.LastIndexOf('.') + 1));
		}
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) {
			return;
		}
		foreach (EventDelegate del in list.ToArray()) {
			del.Execute();
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback call)
	{
		foreach (EventDelegate del in list) {
			if (del.callback != null && del.callback.Equals(call)) {
				return del;
			}
		}
		EventDelegate added = new EventDelegate(call);
		list.Add(added);
		return added;
	}
}
