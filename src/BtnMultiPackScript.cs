/*
 * Sells a special multi-currency pack: the config array "specialMultiPacks_" plus the id holds the
 * amounts in a fixed order (coins, diamonds, pills, wood). One IcoValueScript slot shows each
 * amount. Slots whose amount is zero or missing are hidden and the grid is laid out again. A
 * successful purchase shows a reward list built from the positive amounts only.
 */
using System;
using UnityEngine;
using System.Collections;

public class BtnMultiPackScript : TORVOROButtonBaseScript
{
	public UILabel lPrice;
	
	public UIGrid mainGrid;
	public IcoValueScript[] valueScripts;
	
	public int multiPackID = -1;

	protected override void initButton ()
	{
		lPrice.text = String.Empty+GC.get().getProductPriceFor(GameData.skiMultiSpecialPacks[multiPackID]);
		int[] cData = TORVORO.data ().getIArray ("specialMultiPacks_"+multiPackID);

		// A null config hides every slot. Otherwise slot i shows cData[i]; for example, {500, 0,
		// 3, 0} shows coins x 500 and pills x 3 and hides the other two.
		for(int i = 0; i < valueScripts.Length; i ++)
		{
			if(cData == null || cData[i] == 0)
			{
				valueScripts[i].gameObject.SetActive(false);
				continue;
			}
			valueScripts[i].gameObject.SetActive(true);
			switch(i)
			{
				case 0:
					// Only coins go through formatMoney; the other amounts print as plain
					// integers.
					valueScripts[i].initAsText(GameIds.Ico_Coins, "x "+GUtils.formatMoney(cData[i]));
				break;
				case 1:
					valueScripts[i].initAsText(GameIds.Ico_Diamonds, "x "+cData[i]);
				break;
				case 2:
					valueScripts[i].initAsText(GameIds.Ico_Pills, "x "+cData[i]);
				break;
				case 3:
					valueScripts[i].initAsText(GameIds.Ico_Wood, "x "+cData[i]);
				break;
			}
		}
		// The grid is enabled and repositioned after the slot visibility changes so the layout
		// follows the visible set.
		mainGrid.enabled = true;
		mainGrid.Reposition ();
   	}

	public void onClickedBuy()
	{
		GC.get().onPurchaseItem(GameData.skiMultiSpecialPacks[multiPackID], delegate(bool success) {
			notifyParentWithId(-1);
			if(!success)
				return;
			FactorySound.factory ().playClaimRewards ();
			int[] cData = TORVORO.data ().getIArray ("specialMultiPacks_"+multiPackID);
			// The reward list keeps the same order as the display and skips zero entries, so the
			// popup matches the visible slots.
			ArrayList objs = new ArrayList();
			if (cData[0] > 0)
				objs.Add (GlobalRewardItems.create (cData[0], GlobalSprites.factory().getMoney()));
			if (cData[1] > 0)
				objs.Add (GlobalRewardItems.create (cData[1], GlobalSprites.factory().getDiamond()));
			if (cData[2] > 0)
				objs.Add (GlobalRewardItems.create (cData[2], GlobalSprites.factory().getPills()));
			if (cData[3] > 0)
				objs.Add (GlobalRewardItems.create (cData[3], GlobalSprites.factory().getWood()));
			GlobalRewardAchieveGUI.create ().onShowWithItems (objs);
		});
	}
	
}
