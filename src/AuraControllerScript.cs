/*
 * Lists the auras the player holds as a grid of aura buttons and keeps that grid in step with the
 * player's aura counts. forceRecreate scans the aura ids from scratch and rebuilds the grid, while
 * forceUpdate drops auras whose count has fallen to zero and rebuilds only when the list length
 * changed. Both fill auraList, which the base grid's create and update callbacks read by position.
 * Grid slots past the end of the list are hidden, so the grid may hold more buttons than auras.
 */
using UnityEngine;
using System.Collections;
using System;

public class AuraControllerScript : TORVOROGridGuiPanelInterface {
	/// <summary>
	/// Holds GameIds values in grid order; the button callbacks index it by grid position.
	/// </summary>
	private System.Collections.ArrayList auraList = new System.Collections.ArrayList();
	/// <summary>
	/// Length seen at the end of the previous forceUpdate, used to tell whether the grid size must
	/// change.
	/// </summary>
	private int lastArrayCount = 0;

	protected override void OnCreateButton (GameObject newButton, int position) {
		BtnAuraScript script = newButton.GetComponent<BtnAuraScript>();

		// A slot with no matching aura is hidden rather than removed, so extra slots stay in the
		// grid.
		if (auraList.Count <= position) {
			newButton.SetActive(false);
			return;
		}
		script.initAs((int)auraList[position], this);
		newButton.SetActive(true);
	}
	
	protected override void OnUpdateButton (GameObject updateButton, int position) {
		BtnAuraScript script = updateButton.GetComponent<BtnAuraScript>();

		if (auraList.Count <= position) {
			updateButton.SetActive(false);
			return;
		}
		updateButton.SetActive(true);
		script.refreshAs((int)auraList[position]);
	}
	
	public void forceRecreate() {
		// Sets the grid to a single slot before the list is rebuilt below.
		createGridWith(1, false);
		if (auraList != null) {
			auraList.Clear();
		}
		auraList = new ArrayList();
		// Checks the 50 ids from 200 to 249 and keeps each one the player holds at least once, in
		// id order.
		for (int i = 0; i < 50; ++i)
		{
			int numAuras = PlayerController.@get().getAura((GameIds)(i+200));
			if (numAuras > 0) {
				auraList.Add((GameIds)(i+200));
			}
		}
		createGridWith(auraList.Count, false);
		updateGridToCount(auraList.Count);
		updateGrid();
	}
	
	public void forceUpdate() {
		for (int i = 0; i < auraList.Count; ++i)
		{
			GameIds aura = (GameIds)auraList[i];
			if (PlayerController.@get().getAura(aura) <= 0) {
				auraList.RemoveAt(i);
			}
		}
		// Grid slots are recreated only when the aura count changed; otherwise the existing
		// buttons are just refreshed.
		if (lastArrayCount != auraList.Count) {
			createGridWith(auraList.Count, false);			
			updateGridToCount(auraList.Count);
		}
		updateGrid();
		lastArrayCount = auraList.Count;
	}

}
