/*
 * Shows the icon and the tooltip for the mineral in slot btnID of the world part selected in the
 * ChoosePlayerAndMapGUI parent. Both methods look the slot up the same way and do nothing when it
 * holds no data.
 */
using UnityEngine;

public class BtnMineralScript : TORVOROButtonBaseScript 
{
	public UI2DSprite icoSprite;

	protected override void initButton () 
	{
		// Set icon
		ChoosePlayerAndMapGUI cGUI = (ChoosePlayerAndMapGUI) parentUI;
		// parentUI must be a ChoosePlayerAndMapGUI, or the cast above throws.
		WorldData wData = GUtils.getWorldDataFor(cGUI.getSelectedWorldPart());
		RandomizerData mData = wData.getMineralFor(btnID);
		if (mData == null) {
			return;
		}
		icoSprite.sprite2D = FactorySprite.factory().getMineralSprite(mData.isMineral, mData.typeOfDataForMap, GC.get().worldID);
	}

	public override void onShowTooltip () 
	{
		ChoosePlayerAndMapGUI cGUI = (ChoosePlayerAndMapGUI) parentUI;
		WorldData wData = GUtils.getWorldDataFor(cGUI.getSelectedWorldPart());
		RandomizerData mData = wData.getMineralFor(btnID);
		if (mData == null) {
			return;
		}
		MineralsTooltip.showMineralTooltip((MineralType)(byte) mData.typeOfDataForMap);
	}
}
