/*
 * Adds a tooltip to the value display: when enabled it shows the text for tooltipTextID, or when
 * that id is null or empty a default text for the icon type.
 */
using UnityEngine;

public class IcoValueScript: ValueScript {
	public bool allowShowTooltip = false;
	public string tooltipTextID = string.Empty;
	
	public void onShowTooltip() {
		if (!allowShowTooltip) {
			return;
		}
		TORVOROToolTipInterface tooltip = TORVORODialog.CreateViewAsTooltip<TORVOROToolTipInterface>("Prefab/tooltipWithText");
		string tooltipText = string.Empty;
		if (tooltipTextID == null || tooltipTextID.Length == 0) {
			tooltipText = TextsUtils.showIcoValueScriptText(icoValueType);
		}
		 else {
			tooltipText = TORVOROLocalization.Get(tooltipTextID);
		}
		tooltip.onShowAsTooltipStatic(tooltipText);
	}
}
