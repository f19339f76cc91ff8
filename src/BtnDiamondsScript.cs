/*
 * Sells the diamond pack gemPackId: it shows the store price and the amount, and on a successful
 * purchase plays a sound and shows the diamonds as a reward.
 */
using System;
using UnityEngine;

public class BtnDiamondsScript : TORVOROButtonBaseScript
{
	public UILabel lPrice;
	public UILabel lToAdd;
	
	/// <summary>
	/// The default -1 is out of range for skiDiamondsPacks, so the id must be assigned before
	/// initButton or onClickedBuy.
	/// </summary>
	public int gemPackId = -1;
	
	protected override void initButton ()
	{
		lPrice.text = String.Empty+GC.get().getProductPriceFor(GameData.skiDiamondsPacks[gemPackId]);
       	lToAdd.text = "x "+TORVORO.data().getIArrayValue ("diamondsPacks", gemPackId, 0);
   	}
	
	public void onClickedBuy()
	{
		GC.get().onPurchaseItem(GameData.skiDiamondsPacks[gemPackId], delegate(bool success) {
			// The parent is told on both success and failure; only success grants the visual
			// reward.
			notifyParentWithId(-1);
			if(!success)
				return;
			FactorySound.factory ().playClaimRewards ();
			GlobalRewardAchieveGUI.create ().onShowWithItem (GlobalRewardItems.create (TORVORO.data ().getIArrayValue ("diamondsPacks", gemPackId, 0), GlobalSprites.factory().getDiamond()));
		});
	}
	
}
