/*
 * Sells a coin pack, moneyID, for diamonds on a cooldown. While the pack is available the diamond
 * price icon and the claim text are shown. Otherwise the button is disabled and a countdown
 * re-enables it. A click first tries to take the diamond cost and only on success adds coins,
 * marks the claim, saves, resets the button and shows a toast.
 */
using System;
using UnityEngine;

public class BtnPacksScript : TORVOROButtonBaseScript
{
	public GameObject icoValue;
	public UILabel lPrice;
	public UILabel lToAdd;
	
	public RapidButton btnClaim;
	public UILabel btnTextLabel;
	public TORVOROTimerScript timerPack;
	
	public int moneyID = -1;
	
	public override void onAwake ()
	{
	}
	
	protected override void initButton ()
	{
		lToAdd.text = "x "+TORVORO.data ().getIArrayValue ("moneyPacks", moneyID, 0);
		if (GC.game ().isFreeRewardAvailableFor (moneyID))
		{
			timerPack.finishTimer ();
			icoValue.SetActive (true);
			btnTextLabel.text = TORVOROLoc.Get ("moneyui_btn_claim");
			// The price label is set in every branch, so it stays the same whether the pack is
			// ready or waiting.
			lPrice.text = String.Empty+TORVORO.data().getIArrayValue ("moneyPacksCosts", moneyID, 0);
			btnClaim.enableBtn ();
		}
		else
		{
			long distance = GC.game ().getFreeRewardTimeToRewardsInSecFor (moneyID);
			btnClaim.disableBtn ();
			icoValue.SetActive (false);
			lPrice.text = String.Empty+TORVORO.data().getIArrayValue ("moneyPacksCosts", moneyID, 0);
			// When the countdown ends it repeats the available branch, so the pack reopens without
			// another initButton call.
			timerPack.startTimerFrom (distance, delegate() {
				timerPack.finishTimer ();
				icoValue.SetActive (true);
				btnTextLabel.text = TORVOROLoc.Get ("moneyui_btn_claim");
				lPrice.text = String.Empty+TORVORO.data().getIArrayValue ("moneyPacksCosts", moneyID, 0);
				btnClaim.enableBtn ();
			});
		}
	}
	
	public override void onClickedButton ()
	{
		// A false result from tryToBuyForDiamonds leaves coins, cooldown and UI unchanged.
		if(!GUtils.tryToBuyForDiamonds(TORVORO.data().getIArrayValue ("moneyPacksCosts", moneyID, 0)))
			return;
		GUtils.changeValueFor (GameIds.Ico_Coins, TORVORO.data ().getIArrayValue ("moneyPacks", moneyID, 0));
		GC.game ().claimFreeRewardAndSetFor (moneyID);
		GC.get ().saveConfig ();
		// The claim is saved before initButton, so initButton sees the pack as claimed and starts
		// the countdown.
		initButton ();
		notifyParentWithId (-1);
		
		CongratsUI cUi = CongratsUI.create ();
		cUi.showToast (GlobalSprites.factory().getMoney(), ""+TORVORO.data ().getIArrayValue ("moneyPacks", moneyID, 0), TORVOROLoc.Get ("moneyui_claimed_reward"), 1300, delegate(){
			cUi.onHide();
		});
	}
	
}
