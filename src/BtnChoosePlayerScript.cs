/*
 * Shows one digger in the choose-digger list and lets the player either pick it or buy it.
 * initButton fills the sprite, name and star row, then calls refresh. refresh shows the lock panel
 * with diamond and coin prices for a locked digger, or hides it once the digger is unlocked.
 * onClickedUnlockChoose either passes the digger id to the parent, or pays both prices, unlocks
 * the digger, saves the config, shows a toast and sends -10. It always redraws afterwards.
 */
using UnityEngine;

public class BtnChoosePlayerScript : TORVOROButtonBaseScript { 
	public UILabel lName;
	public ValueScript valueUnlockDiamonds;
	public ValueScript valueMoneyCost;
	public UI2DSprite diggerSprite;
	public UIGrid starGrid;
	public GameObject icoLocked;
	public GameObject needToUnlock;
	private UISprite background;
	
	/// <summary>
	/// background is looked up only while it is null, so calling initButton again reuses the cached
	/// sprite.
	/// </summary>
	protected override void initButton () {
		if(background == null){
			background = GetComponent<UISprite>();
		}
		diggerSprite.sprite2D = FactorySprite.factory().getDigger(btnID);
		lName.text = TextsUtils.getDiggerName(btnID);

		DiggerData dd = GC.diggerData(btnID);
		showStars(dd.getStars());
		refresh ();

	}

	public override void refresh(){
		icoLocked.SetActive(false);
		PlayerDiggerSettings playerSettings = GC.digger(btnID);

		// With no settings for this id the method returns early, so the lock panel keeps whatever
		// state it already had.
		if(playerSettings == null){
			return;
		}

		if(!playerSettings.isDiggerUnlocked){
			needToUnlock.SetActive(true);
			long cost = playerSettings.getData().diggers_unlock_cost_diamonds;
			// A price of zero or less hides that price widget, so a digger priced only in coins
			// shows just the coin value.
			if(cost <= 0){
				this.valueUnlockDiamonds.hide();
			} else {
				this.valueUnlockDiamonds.show();
				this.valueUnlockDiamonds.initAs(GameIds.Ico_Diamonds, cost);
			}
			long coinsCost = playerSettings.getData().diggers_unlock_cost_coins;
			if(coinsCost <= 0){
				valueMoneyCost.hide();
			} else {
				valueMoneyCost.show();
				valueMoneyCost.initAs(GameIds.Ico_Coins, coinsCost);
			}
			UIUtils.setGradientDependingOnDiamondsAndCoins(background, cost, coinsCost);
		} else {
			needToUnlock.SetActive(false);
			UIUtils.setGradient(background, true, true);
		}
	}

	public void onClickedUnlockChoose(){
		if(GC.digger(btnID).isDiggerUnlocked)
		{
			notifyParentWithId(btnID);
		}else{

			PlayerDiggerSettings playerSettings = GC.digger(btnID);
			long cost = playerSettings.getData().diggers_unlock_cost_diamonds;
			long coinsCost = playerSettings.getData().diggers_unlock_cost_coins;
			// refresh below runs on both branches, so a failed purchase still redraws the button.
			if(GUtils.tryToBuyForMoneyAndDiamonds(coinsCost, cost)){
				GC.digger(btnID).unlock();
				GC.@get().saveConfig();
				CongratsUI.create().showTextIcoToast(
					FactorySprite.factory().getDigger(btnID),
					TORVOROLoc.Get("diggerui_unlocked_new_digger"), "" + lName.text, null);
				// After a successful unlock the parent receives -10 rather than the digger id.
				notifyParentWithId(-10);
			}

		}
		refresh();
	}

	public override void onShowTooltip(){
		PlayerTooltip.showPlayerTooltip(btnID, true);
	}

	private void showStars(int number){
		if(starGrid == null){
			return;
		}
		// Turning hideInactive off lets the child list include stars that an earlier call
		// deactivated, so every star can be switched back on.
		starGrid.hideInactive = false;
		int childs = starGrid.GetChildList().Count;
		
		for(int i = 0; i < childs; i ++){
			if(starGrid.GetChild(i) == null){
				break;
			}
			// Example: number 3 on a five-star grid turns on children 0 to 2 and turns off 3 and
			// 4.
			if(i < number ){
				starGrid.GetChild(i).gameObject.SetActive(true);
			}else{
				starGrid.GetChild(i).gameObject.SetActive(false);
			}
		}
		// hideInactive is set back to true before repositioning, so the grid lays out only the
		// stars that are now active.
		starGrid.hideInactive = true;
		starGrid.enabled = true;
		starGrid.repositionNow = true;
	}
}
