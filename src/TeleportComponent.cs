/*
 * Shows the teleport object on creation and turns its cell into MineralExplosion2 whenever the
 * cell below is empty in the world.
 */
using UnityEngine;
using System.Collections;

public class TeleportComponent : BaseFieldComponent {

	protected override void onCreateAs(MineralType minType, System.Collections.ArrayList prevData) {
		mainParent.teleport.SetActive(true);
	}

	protected override void onCheckActions (MineralType minType, int fieldX, int fieldY) {
		if(GameWorldHelper.isEmptyInWorld(fieldX, fieldY - 1)) {
			GameWorldHelper.updateWorld(MineralType.MineralExplosion2, fieldX, fieldY);
		}
	}
}
