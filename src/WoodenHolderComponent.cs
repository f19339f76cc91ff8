/*
 * Shows the wooden holder on creation. When the cell below becomes empty in the world, it turns
 * its own cell into MineralExplosion2, and it does this only once per creation.
 */
using UnityEngine;
using System.Collections;

public class WoodenHolderComponent : BaseFieldComponent {

	/// <summary>
	/// This flag blocks a repeated explosion, and it is set back to true only when the cell is
	/// created again.
	/// </summary>
	private bool isAvailable = true;

	protected override void onCreateAs(MineralType minType, System.Collections.ArrayList prevData) {
		mainParent.holder.SetActive(true);
		this.isAvailable = true;
	}

	protected override void onCheckActions (MineralType minType, int fieldX, int fieldY) {
		if(!this.isAvailable) {
			return;
		}

		if(GameWorldHelper.isEmptyInWorld(fieldX, fieldY - 1)) {
			this.isAvailable = false;
			GameWorldHelper.updateWorld(MineralType.MineralExplosion2, fieldX, fieldY);
		}
	}
}
