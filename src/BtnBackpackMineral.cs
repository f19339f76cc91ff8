/*
 * Shows one mineral type from the backpack, with btnID as the mineral id: its name for the current
 * world, its sprite, the owned count and that count's coin value. Removing an item plays a sound,
 * reports id 1 to the parent and then re-reads the count.
 */
using System;
using UnityEngine;

public class BtnBackpackMineral : TORVOROButtonBaseScript
{
	public UILabel tvName;
	public UI2DSprite icoSprite;
	public UILabel tvCount;
	public IcoValueScript icoValueScript;

	protected override void initButton ()
	{
		tvName.text = TextsUtils.getMineralName (btnID, PlayerController.world ().world);

		// The sprite is set only when the world sprite factory exists; otherwise the old sprite
		// stays.
		if (FactoryWorldEarthSprite.factory () != null)
		{
			icoSprite.sprite2D = FactoryWorldEarthSprite.factory().getMineral (btnID);
		}
		// The coin display starts at 0, and refresh fills in the real value right after.
		icoValueScript.initAs (GameIds.Ico_Coins, 0);
		refresh ();
	}

	public override void refresh ()
	{
		if (PlayerController.get () == null)
		{
			return;
		}
		int count = PlayerController.get ().getMineralCountFor (btnID);
		tvCount.text = String.Empty+count;
		// Value is count times the per-unit value for this world, computed as ulong; for example,
		// 3 units worth 25 each show 75.
		icoValueScript.refreshAs ((ulong)count * GUtils.getMineralValueFor (btnID, PlayerController.world ().world));
	}

	public int getMineralIDForButton ()
	{
		return btnID;
	}

	public void onRemoveItemIn ()
	{
		FactorySound.factory ().playThrowMineral ();
		// The parent is notified before refresh so the label reads the count after the parent has
		// acted.
		notifyParentWithId (1);
		refresh ();
	}

	public override void onShowTooltip ()
	{
		MineralsTooltip.showMineralTooltip ((MineralType)btnID);
	}

}
