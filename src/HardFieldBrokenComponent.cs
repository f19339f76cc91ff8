/*
 * Sets the ground sprite for almost-destroyed hard fields from parentField.fieldType rather than
 * the minType argument, using index 5 for stage 1 and index 7 for stage 2; any other type leaves
 * the sprite as it is.
 */
using UnityEngine;
using System.Collections;

public class HardFieldBrokenComponent : BaseFieldComponent {

	protected override void onCreateAs(MineralType minType, System.Collections.ArrayList prevData) {
		if(parentField.fieldType == MineralType.MineralHardToDestroy_AlmostDestroyed_1) {
			parentField.getMainField().sprite = FactoryWorldEarthSprite.factory().getGround(5);
		} else if(parentField.fieldType == MineralType.MineralHardToDestroy_AlmostDestroyed_2) {
			parentField.getMainField().sprite = FactoryWorldEarthSprite.factory().getGround(7);
		}
	}
}
