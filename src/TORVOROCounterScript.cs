using UnityEngine;

/// <summary>
/// Counter of one value of the game state: its icon, its value in lValue, and a button that takes
/// clicks only while the counter is clicable.
/// </summary>
public abstract class TORVOROCounterScript : MonoBehaviour
{
	public UILabel lValue;
	public UI2DSprite icoSprite;
	public bool clicable = false;

	protected abstract Sprite getImage();

	protected abstract long getValue();

	protected abstract bool isClicable();

	void Start()
	{
		updateValue();
	}

	public void createCounterScript()
	{
		if (icoSprite != null)
			icoSprite.sprite2D = getImage();

		BoxCollider clickCollider = GetComponent<BoxCollider>();
		if (clickCollider != null)
			clickCollider.enabled = isClicable();
	}

	public virtual void updateValue()
	{
		lValue.text = string.Empty + getValue();
	}
}
