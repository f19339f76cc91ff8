/*
 * Lets the player buy a refuel or a repair for diamonds. onShowUpdate prices each one in
 * proportion to how much is missing from its maximum, scaled by the configured cost (index 1 for
 * fuel, 0 for life). It hides the buy button and shows a full marker when less than one unit is
 * missing. Each buy handler charges the price computed at the last update, fills the value to its
 * maximum, saves the game and closes the dialog. The dialog is destroyed when hidden.
 */
using UnityEngine;

public class RepairRefuelDialog : TORVORODialogBase {
	/// <summary>
	/// Stores the last computed prices, which the buy handlers read.
	/// </summary>
	public long actualCostLife = 0;
	public long actualCostFuel = 0;

	public IcoValueScript icoLife;
	public IcoValueScript icoFuel;

	public GameObject btnRepair;
	public GameObject btnRefill;

	public GameObject icoFullRepair;
	public GameObject icoFullFuel;

	public override void onShowUpdate() {
		float fuelNeeded 	= PlayerController.get().getMaxFuel() - PlayerController.world().activeFuel;
		float lifeNeeded 	= PlayerController.get().getMaxLife() - PlayerController.world().activeLife;

		// A gap of one unit or less counts as full.
		if (fuelNeeded > 1) {
			icoFuel.gameObject.SetActive(true);
			actualCostFuel 	= getPercentageOfMissing(PlayerController.get().getMaxFuel(), PlayerController.world().activeFuel,
			                                         TORVORO.data().getIArrayValue("fastRepairRefillCost", 1, 0));
			icoFuel.initAs(GameIds.Ico_Diamonds, actualCostFuel);

			btnRefill.SetActive(true);
			icoFullFuel.SetActive(false);
		} else {
			icoFuel.gameObject.SetActive(false);
			btnRefill.SetActive(false);
			icoFullFuel.SetActive(true);
		}

		if (lifeNeeded > 1) {
			icoLife.gameObject.SetActive(true);
			actualCostLife 	= getPercentageOfMissing(PlayerController.get().getMaxLife(), PlayerController.world().activeLife,
			                                         TORVORO.data().getIArrayValue("fastRepairRefillCost", 0, 0));
			icoLife.initAs(GameIds.Ico_Diamonds, actualCostLife);

			btnRepair.SetActive(true);
			icoFullRepair.SetActive(false);
		} else {
			icoLife.gameObject.SetActive(false);
			btnRepair.SetActive(false);
			icoFullRepair.SetActive(true);
		}
	}

	/// <summary>
	/// Converts the missing part into a percentage and applies it to maxCost, then truncates. For
	/// example, max 200, actual 50 and maxCost 30 gives 75% of 30, which is 22.5 and becomes 22.
	/// </summary>
	private int getPercentageOfMissing(float max, float actual, int maxCost) {
		float missing = max - actual;
		missing = missing * 100 / max;
		TORVOROBaseAbstract.d("Missing: " + missing + "%");

		return (int)(missing * 0.01f * maxCost);
	}

	public void onClickedBuyFuel() {
		// If the purchase fails, nothing is changed and the dialog stays open.
		if (!GUtils.tryToBuyForDiamonds(actualCostFuel))
			return;

		FactorySound.factory().playShopRefill();
		PlayerController.world().activeFuel = PlayerController.get().getMaxFuel();
		GC.get().saveGame();

		onClickClose();
	}

	public void onClickedBuyLife() {
		if (!GUtils.tryToBuyForDiamonds(actualCostLife))
			return;

		FactorySound.factory().playShopRepair();
		PlayerController.world().activeLife = PlayerController.get().getMaxLife();
		GC.get().saveGame();

		onClickClose();
	}

	public static RepairRefuelDialog showDialog() {
		RepairRefuelDialog toReturn = TORVORODialog.CreateViewAsDialog<RepairRefuelDialog>("Prefab/Dialogs/DialogBuyFuelAndLife");
		toReturn.destroyOnHide = true;
		toReturn.onShow();
		return toReturn;
	}
}
