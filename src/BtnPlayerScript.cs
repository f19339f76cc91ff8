/*
 * Unlocks or upgrades one digger, paid in diamonds. refresh shows one of three states: locked with
 * the unlock price and the level panel hidden, maxed with the "full" panel, or upgradable with the
 * upgrade price. The price gradient follows whichever cost is shown. onClickedUnlockChoose picks
 * the price for the current state, stops at max level or if payment fails, then unlocks or
 * upgrades, refreshes and notifies the parent with -1.
 */
using UnityEngine;

public class BtnPlayerScript : TORVOROButtonBaseScript {
	public GameObject goNormal;
	public GameObject goFull;
	public UILabel lName;
	public IcoValueScript icoValue;
	public UI2DSprite diggerSprite;
	public UILabel lBtnText;

	public LevelPanelScript levelScript;
	private UISprite background;

	protected override void initButton () {
		// The background is fetched on every init, so refresh always tints the sprite on this
		// object.
		background = GetComponent<UISprite>();
		// The diamond icon starts at 0 and refresh fills in the real unlock or upgrade cost.
		icoValue.initAs(GameIds.Ico_Diamonds, 0);
		diggerSprite.sprite2D = FactorySprite.factory().getDigger(btnID);
		lName.text = TextsUtils.getDiggerName(btnID);
		refresh ();
	}

	public override void refresh(){
		// A locked digger returns after showing the unlock price, so level and max-level checks
		// apply only to unlocked diggers.
		if(!GC.digger(btnID).isUnlocked()){//digger not unlocked
			levelScript.gameObject.SetActive(false);
			goNormal.SetActive(true);
			goFull.SetActive(false);
			lBtnText.text = TORVOROLocalization.Get("diggerui_btn_unlock");
			long cost = GC.digger(btnID).getData().diggers_unlock_cost_diamonds;
			icoValue.refreshAs(cost);
			UIUtils.setGradientDependingOnDiamonds(background, cost);
			return;
		}
		levelScript.gameObject.SetActive(true);
		levelScript.showLevel(btnID);
		// At max level no price is shown and the gradient is set directly instead of being based
		// on a cost.
		if(GC.digger(btnID).isMaxDiggerLevel()){
			goNormal.SetActive(false);
			goFull.SetActive(true);
			UIUtils.setGradient(background, true, false);
		} else {
			goNormal.SetActive(true);
			goFull.SetActive(false);
			lBtnText.text = TORVOROLocalization.Get("diggerui_btn_upgrade");
			long cost = GC.digger(btnID).getCostForUpdate();
			icoValue.refreshAs(cost);
			UIUtils.setGradientDependingOnDiamonds(background, cost);
		}
	}

	public void onClickedUnlockChoose(){
		long price = 0;
		if(GC.digger(btnID).isUnlocked()){//digger is unlocked, so he will be upgraded
			// A maxed digger returns before any payment attempt.
			if(GC.digger(btnID).isMaxDiggerLevel()){
				return;
			}
			price = GC.digger(btnID).getCostForUpdate();
		} else {
			price = GC.digger(btnID).getData().diggers_unlock_cost_diamonds;
		}
		if(!GUtils.tryToBuyForDiamonds(price)){
			return;
		}
		// The unlock state is read again after payment and decides between unlock and upgrade, the
		// same way the price was chosen.
		if(!GC.digger(btnID).isUnlocked()){
			GC.digger(btnID).unlock();
		}else {
			GC.digger(btnID).upgradeDiggerLevel();
		}

		refresh();
		
		// The parent receives -1 after either an unlock or an upgrade.
		notifyParentWithId(-1);
	}

	public override void onShowTooltip(){
		PlayerTooltip.showPlayerTooltip(btnID, false);
	}

}
