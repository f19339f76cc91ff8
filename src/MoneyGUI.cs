using UnityEngine;

public class MoneyGUI : TORVOROGuiPanelInterface {

	public DiamondsGUI 							moneyInsideUI;

	public static MoneyGUI create() {
		return TORVOROGuiPanelInterface.create<MoneyGUI>("Panels/MoneyUI", "MoneyUI");
	}
	
	/// <summary>
	/// Forwards the show to the embedded shop page so its buy buttons get initialised.
	/// </summary>
	public override void onShowUpdate() {
		base.onShowUpdate();
		updateCounters ();
		if (CitySC.get () != null) {
			CitySC.get ().setAsVisible (true);
		}
		moneyInsideUI.onShowUpdate ();
	}
	
	public void onClaimFreeMoney() {
		moneyInsideUI.onClaimFreeMoney ();
	}
}
