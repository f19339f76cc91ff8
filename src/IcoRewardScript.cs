/*
 * Shows an icon and a value label for one reward type, with an optional localized tooltip. Each
 * initAs overload first resolves the icon for the current type, then formats the value as money or
 * sets the text as given; the refreshAs overloads change only the label. Tooltips appear only when
 * allowShowTooltip is set.
 */
using UnityEngine;

public class IcoRewardScript : MonoBehaviour {
	private UI2DSprite icoSprite;
	public UILabel lValue;
	public GameIds icoValueType = GameIds.ActionBomb;
	public bool  allowShowTooltip = false;
	public string tooltipTextID = string.Empty;
	
	/// <summary>
	/// Keeps the current icoValueType; the other overloads replace it before the icon is resolved.
	/// </summary>
	public void initAs(long value) {
		create();
		lValue.text = GUtils.formatMoney(value);
	}
	
	public void initAs(GameIds newType, long value) {
		icoValueType = newType;
		create();
		lValue.text = GUtils.formatMoney(value);
	}
	/// <summary>
	/// The unsigned value is cast to long so the same money formatter can be used.
	/// </summary>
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
	/// The sprite component is fetched lazily; with no sprite factory or a negative type the
	/// current icon is left as it is.
	/// </summary>
	private void create() {
		if (icoSprite == null) {
			icoSprite = GetComponent<UI2DSprite>();
		}
		if (GlobalSprites.factory() == null || (int)icoValueType < 0) {
			return;
		}
		icoSprite.sprite2D = GlobalSprites.factory().rewardTypesToGlobalSprites((int)icoValueType);
	}
	
	/// <summary>
	/// The text comes from the localization key in tooltipTextID.
	/// </summary>
	public void onShowTooltip() {
		if (!allowShowTooltip) {
			return;
		}
		TORVOROToolTipInterface tooltip = TORVORODialog.CreateViewAsTooltip<TORVOROToolTipInterface>("Prefab/tooltipWithText");
		tooltip.onShowAsTooltipStatic(TORVOROLocalization.Get(tooltipTextID));
	}
}
