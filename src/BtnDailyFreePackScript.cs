/*
 * Gives a free coin pack, moneyID, on a cooldown. When the reward is available the claim button is
 * enabled. Otherwise a countdown runs from the remaining seconds and enables it at zero. Claiming
 * adds the coins, marks the claim, saves, re-runs initButton to start the next wait, notifies the
 * parent and shows a toast.
 */
using System;
using UnityEngine;

public class BtnDailyFreePackScript : TORVOROButtonBaseScript
{
	public UILabel lPrice;
	public UILabel lToAdd;
	
	public RapidButton btnClaim;
	public TORVOROTimerScript timerPack;

	/// <summary>
	/// Must be set to a valid pack index before initButton runs; it indexes the "moneyPacks" data.
	/// </summary>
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
			lPrice.text = TORVOROLoc.Get ("moneyui_btn_claim");
			btnClaim.enableBtn ();
		}
		else
		{
			long distance = GC.game ().getFreeRewardTimeToRewardsInSecFor (moneyID);
			btnClaim.disableBtn ();
			// The timer callback repeats the available branch, so the button unlocks without
			// another initButton call.
			timerPack.startTimerFrom (distance, delegate() {
				timerPack.finishTimer ();
				lPrice.text = TORVOROLoc.Get ("moneyui_btn_claim");
				btnClaim.enableBtn ();
			});
		}
	}

	public override void onClickedButton ()
	{
		GUtils.changeValueFor (GameIds.Ico_Coins, TORVORO.data ().getIArrayValue ("moneyPacks", moneyID, 0));
		// The claim is saved right after the coins are added so the new cooldown persists.
		// initButton then sees the reward as unavailable and starts the timer.
		GC.game ().claimFreeRewardAndSetFor (moneyID);
		GC.get ().saveConfig ();
		initButton ();
		notifyParentWithId (-1);

		CongratsUI cUi = CongratsUI.create ();
		cUi.showToast (GlobalSprites.factory().getMoney(), ""+TORVORO.data ().getIArrayValue ("moneyPacks", moneyID, 0), TORVOROLoc.Get ("moneyui_claimed_reward"), 1300, delegate(){
			cUi.onHide();
		});
	}

}
