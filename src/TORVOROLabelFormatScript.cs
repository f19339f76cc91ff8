using UnityEngine;

/// <summary>
/// Base of the label styles: the style is applied to the label on the same object when it wakes.
/// </summary>
[RequireComponent(typeof(UILabel))]
public abstract class TORVOROLabelFormatScript : MonoBehaviour
{
	public abstract void formatLabelAs(UILabel tvLabel);

	void Awake()
	{
		UILabel tvLabel = GetComponent<UILabel>();
		if (tvLabel != null)
			formatLabelAs(tvLabel);
	}
}
