/*
 * Shows the icon and owned count of one action item, refreshing the count on demand, and opens a
 * text tooltip describing the action.
 */
using UnityEngine;

public class BtnUserActionNumberScript : TORVOROButtonBaseScript {
	public UILabel lCount;
	public UI2DSprite icoMineral;
	
	protected override void initButton() {
		icoMineral.sprite2D = GlobalSprites.factory().getActionItem(btnID);
		lCount.text = string.Empty+PlayerController.@get().getActionNumberForId((GameIds)btnID);
	}
	
	public override void refresh() {
		lCount.text = string.Empty+PlayerController.@get().getActionNumberForId((GameIds)btnID);
	}
	
	public override void onShowTooltip() {
		TORVOROToolTipInterface tooltip = TORVORODialog.CreateViewAsTooltip<TORVOROToolTipInterface>("Prefab/tooltipWithText");
		tooltip.onShowAsTooltipStatic(TextsUtils.showActionTooltipText((GameIds)btnID));
	}
}
