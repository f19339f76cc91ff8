// Stand-in for NGUI's UIGrid and UIScrollView: the grid lists its children as sorted and filtered at Reposition; no layout is done.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Alphabetic }

	public Sorting sorting;
	public bool hideInactive;
	public bool repositionNow;

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) {
				list.Add(child);
			}
		}
		if (sorting == Sorting.Alphabetic) {
			list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	public void Reposition()
	{
		repositionNow = false;
	}

	void Update()
	{
		if (repositionNow) {
			Reposition();
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public UIPanel panel {
		get {
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p : gameObject.AddComponent<UIPanel>();
		}
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		transform.localPosition += absolute;
	}

	public void ResetPosition()
	{
	}

	public void UpdatePosition()
	{
	}
}
