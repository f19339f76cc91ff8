/*
 * Shows and sells the diamond mega pack, split into a paid part (70% of the configured amount) and
 * a free bonus for the rest. Buying goes through GC's purchase flow and shows the full amount as a
 * reward on success.
 */
using System;
using UnityEngine;

public class BtnCustomDiamondScript : TORVOROButtonBaseScript
{
	public UILabel lPrice;
	public UILabel lToAdd;
	public UILabel lGratis;
	
	protected override void initButton ()
	{
		int toFullPack = TORVORO.data ().getInt ("diamondMegaPack", 0);
		// The small epsilon keeps float error from dropping a whole unit; for example, 100 gives
		// 70 to add and 30 free.
		int toAdd = (int)(toFullPack*0.7f+0.001f);
		lPrice.text = String.Empty+GC.get().getProductPriceFor(GameData.skiDiamondsMegaPack);
		lToAdd.text = "x "+toAdd;
		lGratis.text = "+ "+(toFullPack - toAdd)+" "+TORVOROLoc.Get("diamondsmoneyui_gratis");
	}
	
	public void onClickedBuy()
	{
		GC.get().onPurchaseItem(GameData.skiDiamondsMegaPack, delegate(bool success) {
			// The parent is notified whether or not the purchase succeeded; only success plays the
			// sound and shows the reward.
			notifyParentWithId(-1);
			if(!success)
				return;
			FactorySound.factory ().playClaimRewards ();
			GlobalRewardAchieveGUI.create ().onShowWithItem (GlobalRewardItems.create (TORVORO.data ().getInt ("diamondMegaPack", 0), GlobalSprites.factory().getDiamond()));
		});
	}
	
}
