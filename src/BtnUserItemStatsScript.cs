/*
 * Shows one upgrade stat of digger diggerID, where btnID is the upgrade's GameIds value.
 * initButton sets only the icon, and refresh fills the text from the upgrade's current level. The
 * tooltip builds a text tooltip, destroyed on hide, with the longer description.
 */
using UnityEngine;

public class BtnUserItemStatsScript : TORVOROButtonBaseScript 
{
	public UI2DSprite icoSprite;
	public UILabel lText;

	/// <summary>
	/// refresh and the tooltip both pass this to GC.digger, so set it first.
	/// </summary>
	public int diggerID = -1;

	protected override void initButton () 
	{
		lText.text=string.Empty;
		
		icoSprite.sprite2D = GlobalSprites.factory().getSprite (btnID);

		lText.color = Color.white;
	}

	public override void refresh () 
	{
		lText.text=
		TextsUtils.showUpdateDependsOn ((GameIds)btnID, GC.digger(diggerID).getLevelFor ((GameIds)btnID), diggerID);
		
		lText.color = Color.white;
	}

	public override void onShowTooltip () 
	{
		TORVOROToolTipInterface toolTip=TORVORODialog.CreateViewAsTooltip <TORVOROToolTipInterface> ("Prefab/tooltipWithText");
		toolTip.destroyOnHide=true;
		toolTip.onShowAsTooltipStatic(TextsUtils.showUpdateDescriptionDependsOn ((GameIds)btnID, GC.digger(diggerID).getLevelFor ((GameIds)btnID),diggerID));
	}
}
