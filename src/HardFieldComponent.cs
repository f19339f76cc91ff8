/*
 * Picks the ground sprite from parentField.fieldType, using index 4 for MineralHardToDestroy_1 and
 * index 6 for MineralHardToDestroy_2; any other type leaves the current sprite unchanged.
 */
using UnityEngine;
using System.Collections;

public class HardFieldComponent : BaseFieldComponent {

	protected override void onCreateAs(MineralType minType, System.Collections.ArrayList prevData) {
		if(parentField.fieldType == MineralType.MineralHardToDestroy_1) {
			parentField.getMainField().sprite = FactoryWorldEarthSprite.factory().getGround(4);
		} else if(parentField.fieldType == MineralType.MineralHardToDestroy_2) {
			parentField.getMainField().sprite = FactoryWorldEarthSprite.factory().getGround(6);
		}
	}
}
