// Stand-in for NGUI's NGUITools and BetterList<T>: adding a copy of a prefab under a parent, the active test, and the plain growing list.
using System;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab, parent.transform);
		go.name = prefab.name;
		go.layer = parent.layer;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}
}

public class BetterList<T>
{
	public T[] buffer = new T[8];
	public int size;

	public T this[int index] {
		get { return buffer[index]; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length) {
			Array.Resize(ref buffer, size * 2);
		}
		buffer[size++] = item;
	}

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size) {
			return;
		}
		size--;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}
}
