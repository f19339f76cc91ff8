// Stand-in for NGUI's UIRoot and UICamera: the list of enabled roots and cameras; no input reaches them, so nothing is highlighted.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }

	public static ControlScheme currentScheme = ControlScheme.Touch;
	private static List<UICamera> list = new List<UICamera>();

	public static Camera mainCamera {
		get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; }
	}

	public static bool IsHighlighted(GameObject go)
	{
		return false;
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
