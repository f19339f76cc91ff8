/*
 * Shows a value as an icon and a label, with the icon taken from the global sprite factory for the
 * chosen type. initAs overloads set the type and icon and format the value as money, initAsText
 * sets text as given, and refreshAs overloads change only the label. hide and show toggle the
 * parent object, not this one.
 */
using UnityEngine;

public class ValueScript : MonoBehaviour {
	public UI2DSprite icoSprite;
	public UILabel lValue;
	public GameIds icoValueType = GameIds.Ico_Coins;
	
	public void hide() {
		// Hides the parent object, so any frame around the value disappears with it.
		gameObject.transform.parent.gameObject.SetActive(false);
	}
	
	public void show() {
		gameObject.transform.parent.gameObject.SetActive(true);
	}
	
	public void initAs(long value) {
		create();
		lValue.text = GUtils.formatMoney(value);
	}
	
	/// <summary>
	/// Replaces the icon type before create runs, so the icon matches the new value.
	/// </summary>
	public void initAs(GameIds newType, long value) {
		icoValueType = newType;
		create();
		lValue.text = GUtils.formatMoney(value);
	}
	public void initAs(GameIds newType, ulong value) {
		icoValueType = newType;
		create();
		lValue.text = GUtils.formatMoney((long)value);
	}
	
	public void initAsText(string value) {
		create();
		lValue.text = value;
	}
	
	public void initAsText(GameIds newType, string value) {
		icoValueType = newType;
		create();
		lValue.text = value;
	}
	
	public void refreshAs(long value) {
		lValue.text = GUtils.formatMoney(value);
	}
	public void refreshAs(ulong value) {
		lValue.text = GUtils.formatMoney((long)value);
	}
	public void refreshAsText(string value) {
		lValue.text = value;
	}
	
	/// <summary>
	/// Without a sprite component there is nothing to draw; with no factory or a negative type the
	/// icon is cleared instead of kept.
	/// </summary>
	protected void create() {
		if (icoSprite == null) {
			icoSprite = GetComponent<UI2DSprite>();
		}
		if (icoSprite == null) {
			return;
		}
		if (GlobalSprites.factory() == null || (int)icoValueType < 0) {
			icoSprite.sprite2D = null;
			return;
		}
		icoSprite.sprite2D = GlobalSprites.factory().getSprite((int)icoValueType);
	}
}
