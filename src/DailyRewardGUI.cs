/*
 * Shows a reward panel where the player picks one of three randomly rolled rewards.
 * show3RandomRewards pauses the game and shows the panel. It also registers a close delegate that
 * refreshes counters, then runs the caller's callback or resumes the game, and then hides the
 * panel. Each show resets the buttons, plays or stops confetti according to playConfetti, and
 * rerolls rewardsTypes through the overridable randomRewards. A click locks the first three
 * buttons, reveals the chosen reward, plays the take particle at that button and closes the panel
 * 1000 ms later.
 */
using UnityEngine;

public class DailyRewardGUI : TORVOROGuiPanelInterface {

	public DailyRewardButton[] 				btnRewards;
	public RapidStartStopParticleScript 	confetiParticles;
	public RapidStartStopParticleScript 	takeParticle;
	protected bool					        playConfetti = true;
	/// <summary>
	/// Filled by randomRewards with exactly three entries, indexed by button id; onNotifyFromButton
	/// reads the entry at the clicked btnID.
	/// </summary>
	protected GameIds []					rewardsTypes;
	/// <summary>
	/// Holds 29 entries: Ico_Coins appears three times and Ico_Fuel and Ico_Life twice each, so
	/// coins come up 3 times in 29 when this array is used.
	/// </summary>
	static GameIds[]						rewardsTypesFullArray 		= {GameIds.ActionDynamite, GameIds.ActionBomb, GameIds.ActionMegaBomb, GameIds.ActionLaser, GameIds.ActionWoodenHoler, GameIds.Ico_Coins, GameIds.ActionMetalHolder, GameIds.ActionTeleport, GameIds.Ico_Fuel, GameIds.ActionStationTeleport, GameIds.ActionRepairTools, GameIds.ActionHugeRepairTools, GameIds.ActionFuel, GameIds.ActionHugeFuel, GameIds.ActionGoldenDrill, GameIds.ActionParachute, GameIds.ActionArmorGas, GameIds.Ico_Coins, GameIds.ActionArmorIce, GameIds.ActionArmorLawa, GameIds.Ico_Life, GameIds.ActionArmorWater, GameIds.ActionArmorExplosion, GameIds.ActionArmorHit, GameIds.Ico_Coins, GameIds.Ico_Diamonds, GameIds.Ico_Wood, GameIds.Ico_Fuel, GameIds.Ico_Life};
	/// <summary>
	/// Holds 7 entries, five of them Ico_Coins, so a standard pick gives coins 5 times in 7.
	/// </summary>
	static GameIds[]						rewardsTypesStandardArray 	= {GameIds.Ico_Coins, GameIds.Ico_Diamonds, GameIds.Ico_Wood, GameIds.Ico_Coins, GameIds.Ico_Coins, GameIds.Ico_Coins, GameIds.Ico_Coins};

	public static DailyRewardGUI create() {
		return TORVOROGuiPanelInterface.create<DailyRewardGUI>("Panels/DailyRewardGUI", "DailyRewardGUI");
	}
	
	public static void show3RandomRewards(bool playConfettiVar, OnEndParticleSystemDelegate endDelegate = null) {
		// A time scale of zero freezes the game while the panel is open. Only the default branch
		// of the close delegate calls resumeGame, so a caller passing endDelegate must resume the
		// game itself.
		Time.timeScale 			= 0.0f;
		DailyRewardGUI dailyGUI = DailyRewardGUI.create();
        // Set before onShow is called, so the confetti choice is already in place when the panel
        // is shown.
        dailyGUI.playConfetti 	= playConfettiVar;
		dailyGUI.onShow();
		// The delegate captures dailyGUI and endDelegate. Counters are refreshed before the
		// callback so that it sees the granted reward.
		dailyGUI.setDelegate((dialogId, dialog) => {
			UIController.getUI().refreshCounters();
			if (endDelegate != null) {
				endDelegate.Invoke();
			} else {
				UIController.getUI().resumeGame();
			}
			dailyGUI.onHide();
		});
	}

	public static bool checkIfWeCanOpen(){
		return TORVORO.conf().canShowDailyRewardDialog();	
	}
	
	public override void onHide() {
		// Every button is re-armed on hide, so a later show never starts with buttons locked from
		// the previous pick.
		for (int a = 0; a < btnRewards.Length; a++) {
			btnRewards[a].initAs(a, this);
			btnRewards[a].setClickableState(true);
		}
		confetiParticles.stopParticles ();
		takeParticle.stopParticles ();
		takeParticle.gameObject.SetActive (false);
		base.onHide ();
	}
	
	public override void onShowUpdate() {
		takeParticle.stopParticles();
		takeParticle.gameObject.SetActive (false);
        if(playConfetti) {
            confetiParticles.playParticles(null);
        } else {
            confetiParticles.stopParticles();
        }
		for (int a = 0; a < btnRewards.Length; a++) {
			btnRewards[a].initAs(a, this);
			btnRewards[a].setClickableState(true);
		}
		randomRewards();
	}

	public override void onNotifyFromButton(int btnID, int actionID) {
		// Only three rewards are rolled, so the first three buttons are locked to block a second
		// pick after the first.
		for (int a = 0; a < 3; a++) {
			btnRewards [a].setClickableState (false);
		}
		btnRewards [btnID].refreshAs ((int)rewardsTypes [btnID]);
		FactorySound.factory ().playClaimRewards ();
		GC.get ().refreshCounters ();
		// Only x follows the clicked button; y keeps the particle's own height.
		takeParticle.transform.position = new Vector2 (btnRewards [btnID].transform.position.x, takeParticle.transform.position.y);
		takeParticle.gameObject.SetActive (true);
		takeParticle.playParticles (()=> {
			takeParticle.stopParticles ();
		});
		// The panel closes after a 1000 ms delay, hosted on GC.get(), so the take particle and
		// sound can play before it goes.
		TORVOROThread.onPostStart(GC.get(), 1000, () => {
			onClickClose();
		});
	}
	
	
	protected virtual void randomRewards() {
		rewardsTypes 			= new GameIds[3];
		GameIds [] selectedGameIds = rewardsTypesStandardArray;
		// The integer Random.Range excludes its upper bound, so randInt is 0..99. Values 96..99
		// pass the > 95 test, which gives each slot a 4 in 100 chance of drawing from the full
		// array.
		int randInt 			= Random.Range(0, 100);
		if(randInt > 95) {
			selectedGameIds = rewardsTypesFullArray;
		} else {
			selectedGameIds = rewardsTypesStandardArray;
		}
		// The index covers 0..Length-1. The three slots are rolled independently, so the same
		// reward can appear more than once.
		rewardsTypes[0] 		= selectedGameIds[Random.Range(0, selectedGameIds.Length)];
		
		randInt 			= Random.Range(0, 100);
		if(randInt > 95) {
			selectedGameIds = rewardsTypesFullArray;
		} else {
			selectedGameIds = rewardsTypesStandardArray;
		}
		rewardsTypes[1] 		= selectedGameIds[Random.Range(0, selectedGameIds.Length)];
		
		randInt 			= Random.Range(0, 100);
		if(randInt > 95) {
			selectedGameIds = rewardsTypesFullArray;
		} else {
			selectedGameIds = rewardsTypesStandardArray;
		}
		rewardsTypes[2] 		= selectedGameIds[Random.Range(0, selectedGameIds.Length)];
	}
}
