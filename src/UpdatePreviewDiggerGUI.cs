/*
 * Panel that previews one upgrade of the city digger and sells its next level. showPreviewFor
 * stores the upgrade id and sets the icon, title, level and zeroed prices. refreshPreview then
 * picks one of four states: maxed out, blocked by digger level, upgrades not allowed (lock button
 * shown), or buyable for coins and sometimes diamonds. onClickedUpdate charges the player, raises
 * the level, saves, and tells the BuyUpgradeGUI parent set through setParent.
 */
using UnityEngine;

public class UpdatePreviewDiggerGUI : TORVOROGuiPanelInterface
{
	public UI2DSprite icoUpdate;
	public UILabel lTitle;
	public UILabel lDesc;
	public UILabel lLevel;
	
	public GameObject btnUpgrade;
	public GameObject btnLock;
	public GameObject icoFull;
	
	public StatsUpdateScript statsScript;
	public ShowPlayerLevel panelUpdatePrev;
	
	public UIGrid valueGrid;
	public ValueScript valueMoney;
	public ValueScript valuePills;
	
	public UILabel lUpgradeText;
	public UILabel lNeedDiggerLevel;
	
	/// <summary>
	/// Set this through setParent before any purchase, because onClickedUpdate calls it.
	/// </summary>
	private BuyUpgradeGUI parentUI;
	
	public void setParent(BuyUpgradeGUI parent)
	{
		parentUI=parent;
	}

	// Static method for initialize new object of UpdatePreviewDiggerGUI
	public static UpdatePreviewDiggerGUI create () {
		return create <UpdatePreviewDiggerGUI> ("Panels/UpdatePreviewDiggerUI", "UpdatePreviewDiggerGUI");
	}

	/// <summary>
	/// Stays -1 until showPreviewFor runs; onShowUpdate and refreshPreview both read it.
	/// </summary>
	private int updateID=-1;
	public void showPreviewFor(int newUpdate)
	{
		updateID=newUpdate;
		
		icoUpdate.sprite2D = FactorySprite.factory().getUpgrade (updateID);
		
		lTitle.text = TextsUtils.getUpgradeName(updateID);
		// Stored levels start at 0, so the label shows one higher.
		lLevel.text=TORVOROLoc.Get ("global_lvl")+" "+(GC.cityDigger().getLevelFor((GameIds)updateID)+1);
		
		valueMoney.initAs(GameIds.Ico_Coins, 0L);
		valuePills.initAs(GameIds.Ico_Diamonds, 0L);
		
		panelUpdatePrev.initAs ((GameIds)updateID);
		
		refreshPreview();
		
		onShow ();
	}

	// When panel is shown it could be refreshed
	public override void onShowUpdate ()
	{
		lDesc.text = 		TextsUtils.getUpgradeDesc (updateID);
		
		refreshPreview();
	}
	
	private void refreshPreview()
	{
		// Every refresh first notifies the dialog delegate with id -1 and an OK result.
		if (delegateDialog != null) {
			delegateDialog (-1, TORVORODialogButtonType.DialogOK);
		}
		
		statsScript.showForUpgradeWithId(updateID, GC.cityDigger().diggerID);
		
		lLevel.text=TORVOROLoc.Get ("global_lvl")+" "+(GC.cityDigger().getLevelFor((GameIds)updateID)+1);
		
		bool isMaxLevel=GC.cityDigger().isMaxUpgradeLevelFor((GameIds)updateID);
		if (isMaxLevel)
		{
			valueMoney.hide();
			valuePills.hide();
			
			// Each exit path enables valueGrid after showing or hiding the price values.
			valueGrid.enabled=true;
			
			lUpgradeText.gameObject.SetActive(false);
			
			btnUpgrade.SetActive(false);
			btnLock.SetActive(false);
			
			icoFull.SetActive(true);
			
			return;
		}
		
		icoFull.SetActive(false);
		
		int digLevel=GC.cityDigger().getCurrentLevel();
		int maxAvailableLVL=TORVORO.data().getIArrayValue("maxLevelOfUpdateDependsOnDiggerLevel", digLevel, 99);
		
		int currUpdateLVL=GC.cityDigger().getLevelFor((GameIds)updateID);
		
		// Example: digger level 4 with a cap of 5 blocks an upgrade already at 5 and shows
		// digLevel + 2 = 6 as the required level.
		if(currUpdateLVL>=maxAvailableLVL)
		{
			valueMoney.hide();
			valuePills.hide();
			
			valueGrid.enabled=true;
			
			btnUpgrade.SetActive(false);
			btnLock.SetActive(false);
			
			lUpgradeText.text=TORVOROLoc.Get ("updatepreviewdiggerui_required_level");
			lNeedDiggerLevel.text=digLevel+2 +"";
			
			lUpgradeText.gameObject.SetActive(true);
			
			return;
		}
		
		if (!GUtils.canPlayerUpdateElements (GC.cityDigger().diggerID)) {
			valueMoney.hide();
			valuePills.hide();
			
			valueGrid.enabled=true;
			
			lUpgradeText.gameObject.SetActive(false);
			
			btnUpgrade.SetActive(false);
			btnLock.SetActive(true);
			
			return;
		}
		
		valueMoney.show();
		
		lUpgradeText.gameObject.SetActive(false);
		
		btnUpgrade.SetActive(true);
		btnLock.SetActive(false);
		
		// The shown coin price is the raw cost; onClickedUpdate recounts it with
		// getRecountedUpdatePrice before charging.
		valueMoney.refreshAs(GC.cityDigger().getCostForUpdate());
		
		long pillsValue=GC.cityDigger().getDiamondsForUpdate();
		// The diamond price is shown only when it is above zero.
		if(pillsValue>0)
		{
			valuePills.refreshAs(pillsValue);
			valuePills.show();
		}
		else
		{
			valuePills.hide();
		}
		
		valueGrid.enabled=true;
	}
	
	/*BUTTON BUY NEW UPDATE*/
	public void onClickedUpdate()
	{
		// Repeats the permission check from refreshPreview before anything is charged.
		if(!GUtils.canPlayerUpdateElements (GC.cityDigger().diggerID))
		{
			return;
		}
	
		long totalPrice=GC.cityDigger().getCostForUpdate();
		totalPrice=GUtils.getRecountedUpdatePrice(totalPrice);
		long totalDiamonds=GC.cityDigger().getDiamondsForUpdate();
		
		bool canBuyThis = GUtils.tryToBuyForMoneyAndDiamonds(totalPrice, totalDiamonds);
		
		if (canBuyThis) 
		{
			// The level rises only after payment succeeds; the view refresh, save, sound and
			// parent refresh follow in that order.
			GC.cityDigger().upgradeLevelFor((GameIds)updateID);
			refreshPreview();
			GC.get().saveConfig();
			
			FactorySound.factory().playBuyButton();
			
			parentUI.refreshAfterBuyItem();
		}
	}
}
