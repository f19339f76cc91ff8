/*
 * Shop panel loaded from the Panels/DiamondsMoneyUI prefab. On each show it runs the base shop
 * update, refreshes counters and makes the city scene visible if one exists.
 */
using UnityEngine;

public class GemsGUI : TORVOROGuiShopPanel {

	public static GemsGUI create() {
		return TORVOROGuiPanelInterface.create<GemsGUI>("Panels/DiamondsMoneyUI", "GemsGUI");
	}
	
	public override void onShowUpdate() {
		base.onShowUpdate();
		updateCounters ();
		if (CitySC.get () != null) {
			CitySC.get ().setAsVisible (true);
		}
	}
	
}
