using UnityEngine;

/// <summary>
/// An object of a pooled grid that is moved from cell to cell as the view scrolls.
/// </summary>
public abstract class IReplacebleXYObject : MonoBehaviour
{
	/// <summary>
	/// Called before the object is given a new cell.
	/// </summary>
	public virtual void clearObject()
	{
	}
}
