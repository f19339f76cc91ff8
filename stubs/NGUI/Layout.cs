// Stand-in for NGUI's UIGrid and UIScrollView: the grid lists its children as sorted and filtered at Reposition; no layout is done.
// The scroll view moves by MoveAbsolute, and ResetPosition takes it back to the start of its content.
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
	private Vector3 start;

	void Awake()
	{
		start = transform.localPosition;
	}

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

	// As NGUI's: the view moves so that the first corner of its shown content (its top, and its right for a list running
	// to the left) is where the view started; what watches the content's place sees the move.
	public void ResetPosition()
	{
		float right = 0f;
		float top = 0f;
		Vector3 scale = transform.lossyScale;
		foreach (Transform t in GetComponentsInChildren<Transform>()) {
			Vector3 d = t.position - transform.position;
			right = Mathf.Max(right, scale.x == 0 ? 0 : d.x / scale.x);
			top = Mathf.Max(top, scale.y == 0 ? 0 : d.y / scale.y);
		}
		transform.localPosition = new Vector3(start.x - right, start.y - top, start.z);
	}

	public void UpdatePosition()
	{
	}
}
