/*
 * Shows how many units of one mineral the player carries and what they sell for in the current
 * world, as the count times the per-unit value: 3 units worth 50 each read "x 3" and "= 150". The
 * icon is set only when the world sprite factory exists.
 */
using UnityEngine;

public class BtnMineralSellScript : TORVOROButtonBaseScript {
	public UILabel lCount;
	public UILabel lPrice;
	public UI2DSprite icoMineral;
	public MineralType mineralID;
	
	protected override void initButton() {
		long tmpCount = PlayerController.@get().getMineralCountFor((byte)mineralID);
		lCount.text = "x "+tmpCount;
		lPrice.text = "= "+((ulong)tmpCount*GUtils.getMineralValueFor((byte)mineralID, PlayerController.world().world));
		if (FactoryWorldEarthSprite.factory() != null) {
			icoMineral.sprite2D = FactoryWorldEarthSprite.factory().getMineral((byte)mineralID);
		}
	}
}
