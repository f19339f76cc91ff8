/*
 * Shop panel for selling backpack minerals and buying fuel and repairs. Each show refreshes the
 * counters, then sets the refill and repair buttons and prices from how much fuel and life are
 * missing. It then sizes a grid with one sell button per mineral that has a non-zero amount. Each
 * buy handler recomputes the missing amount and pays through GUtils.tryToBuyForMoney. On success
 * it fills to the maximum, redraws the whole panel and saves the game.
 */
using UnityEngine;

/// <summary>
/// Repair, fuel, sell pills/minerals controller script.
/// </summary>
public class RepairFuelSellGUI : TORVOROGridGuiPanelInterface
{
	// -----------------------------------------------
	// Public Members
	// -----------------------------------------------
	public UIGrid toAddItemsGrid;

	// Upper panel
	public UILabel lNoMineralToSell;
	public IcoValueScript icoValuePillsTotal;
	public IcoValueScript icoValueMineralTotal;
	public UIButton btnSellAll;

	// Middle panel
	public IcoValueScript icoValueRefill;
	public IcoValueScript icoValueRepair;
	public UIButton btnRefill;
	public UIButton btnRepair;

	// Properties
	private int mineralNumber;

	// -----------------------------------------------
	// Init
	// -----------------------------------------------
	public override void onAwake(TORVOROData data)
	{
		// Starts with two buttons; checkMineralNumber resizes the grid on each show.
		this.createGridWith(2, false);
	}

	// -----------------------------------------------
	// Queries
	// -----------------------------------------------
	public override void onShowUpdate()
	{
		updateCounters();

		checkFuelAndRepair();

		checkMineralNumber();
	}

	private void checkMineralNumber()
	{
		// Check if it is needed to display minerals to sell
		mineralNumber = PlayerController.get().getAllNonZeroMineralsCount();
		ulong mineralValue = PlayerController.get().getAllNonZeroMineralsValue();
		// Sized to the count of non-zero minerals; with none, the grid is hidden and not updated.
		this.createGridWith(mineralNumber, false);
		this.updateGridToCount(mineralNumber);
		// The pills total is hidden on every show; only the coin value of all minerals is shown.
		icoValuePillsTotal.gameObject.SetActive(false);

		// Minerals to sell
		icoValueMineralTotal.initAs(GameIds.Ico_Coins, mineralValue);

		if (mineralNumber > 0)
		{
			lNoMineralToSell.gameObject.SetActive(false);

			btnSellAll.gameObject.SetActive(true);
			toAddItemsGrid.gameObject.SetActive(true);
			toAddItemsGrid.enabled = true;
			// Grid - update units
			this.updateGrid();
		}
		else
		{
			toAddItemsGrid.gameObject.SetActive(false);

			btnSellAll.gameObject.SetActive(false);
			lNoMineralToSell.gameObject.SetActive(true);
		}
	}

	private void checkFuelAndRepair()
	{
		float restOfFuel = PlayerController.get().getMaxFuel() - PlayerController.world().activeFuel;
		// If less than a quarter unit is missing, the refill button hides and the price shows 0;
		// e.g. with max 100, 99.8 left hides it and 99 left shows a priced button.
		if (restOfFuel <= 0.25f)
		{
			btnRefill.gameObject.SetActive(false);
			icoValueRefill.refreshAs(0);
		}
		else
		{
			btnRefill.gameObject.SetActive(true);
			icoValueRefill.refreshAs(GUtils.recountFuelPrice(restOfFuel));
		}

		float restOfLife = PlayerController.get().getMaxLife() - PlayerController.world().activeLife;
		// Repair uses a larger threshold, 1.0 life.
		if (restOfLife <= 1.0f)
		{
			btnRepair.gameObject.SetActive(false);
			icoValueRepair.refreshAs(0);
		}
		else
		{
			btnRepair.gameObject.SetActive(true);
			icoValueRepair.refreshAs(GUtils.recountLifePrice(restOfLife));
		}
	}

	protected override void OnCreateButton(GameObject newButton, int position)
	{
		BtnMineralSellScript btnScript = newButton.GetComponent<BtnMineralSellScript>();
		btnScript.initAs(position, this);
	}

	protected override void OnUpdateButton(GameObject updateButton, GameObject prevUpdatedButton, int position)
	{
		// Buttons fill in order: the first searches from id 0, each later one from the previous
		// button's id plus one, so the buttons follow the mineral ids upward.
		int startId = -1;
		if (prevUpdatedButton == null)
		{
			startId = PlayerController.get().getNonZeroMineralStartingFrom(0);
		}
		else
		{
			BtnMineralSellScript prevSript = prevUpdatedButton.GetComponent<BtnMineralSellScript>();
			startId = PlayerController.get().getNonZeroMineralStartingFrom(prevSript.getBtnId() + 1);
		}

		// Set up script
		BtnMineralSellScript btnScript = updateButton.GetComponent<BtnMineralSellScript>();
		// The id found is used both as the mineral type, through a byte cast, and as the button
		// id.
		btnScript.mineralID = (MineralType)((byte)startId);
		btnScript.initAs(startId, this);
		btnScript.gameObject.SetActive(true);
	}

	// -----------------------------------------------
	// On Clicked
	// -----------------------------------------------
	public void onClickedSellAllMinerals()
	{
		if (PlayerController.get() == null)
		{
			return;
		}

		// The sale total goes to the money goal, then into the balance. The panel is then redrawn
		// with the emptied backpack and the game saved.
		long sum = (long)PlayerController.get().sellAllMineralsFromBackpack();

		PlayerController.get().callUpdateMoneyGoal(sum);
		PlayerController.get().updateMoney(sum);
		this.onShowUpdate();
		FactorySound.factory().playSellAllMineralsButton();
		GC.get().saveGame();
	}

	public void onClickedRefill()
	{
		float restOfFuel = PlayerController.get().getMaxFuel() - PlayerController.world().activeFuel;
		// If payment fails, the fuel stays as it was and nothing is saved.
		if (!GUtils.tryToBuyForMoney(GUtils.recountFuelPrice(restOfFuel)))
		{
			return;
		}

		PlayerController.world().activeFuel = PlayerController.get().getMaxFuel();
		this.onShowUpdate();
		FactorySound.factory().playShopRefill();
		GC.get().saveGame();
	}

	public void onClickedRepair()
	{
		float restOfLife = PlayerController.get().getMaxLife() - PlayerController.world().activeLife;
		if (!GUtils.tryToBuyForMoney(GUtils.recountLifePrice(restOfLife)))
		{
			return;
		}

		FactorySound.factory().playShopRepair();
		// As with refill, life is set to the maximum only after payment succeeds.
		PlayerController.world().activeLife = PlayerController.get().getMaxLife();
		this.onShowUpdate();
		GC.get().saveGame();
	}
}
