/*
 * Uses ground sprite 0 for MineralImmortal_Base and ground sprite 8 for every other type the cell
 * is created as.
 */
using UnityEngine;
using System.Collections;

public class ImmortalBaseComponent : BaseFieldComponent {

	protected override void onCreateAs(MineralType minType, System.Collections.ArrayList prevData) {
		if(minType == MineralType.MineralImmortal_Base) {
			parentField.getMainField().sprite = FactoryWorldEarthSprite.factory().getGround(0);
		} else {
			parentField.getMainField().sprite = FactoryWorldEarthSprite.factory().getGround(8);
		}
	}
}
