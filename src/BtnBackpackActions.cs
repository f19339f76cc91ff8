/*
 * Fills one backpack action slot from the player's active action for the slot index in btnID: the
 * item count, the icon, the name and which sprite group (active or disabled) is shown. A click
 * only reports id 0 to the parent, which decides what to open.
 */
using System;
using UnityEngine;

public class BtnBackpackActions : TORVOROButtonBaseScript
{
	public UI2DSprite icoSprite;
	public UILabel tvCount;
	public UILabel lName;

	public GameObject activeSprites;
	public GameObject disableSprites;

	protected override void initButton ()
	{
		// Without a player controller there is nothing to read, so the slot is left as it is.
		if (PlayerController.get() == null)
		{
			return;
		}

	    int itemsCount = PlayerController.get ().getNumberOfActionsForActiveUserActionForPos (btnID);
	    GameIds activeAction = PlayerController.get ().getActiveUserActionForPos (btnID);
		tvCount.text = String.Empty + itemsCount;
		// A negative id or ActionNone clears the icon instead of asking the sprite factory for it.
		if (activeAction < 0 || activeAction == GameIds.ActionNone)
		{
			icoSprite.sprite2D = null;
		}
		else
		{
			icoSprite.sprite2D = GlobalSprites.factory().getActionItem ((int) activeAction);
		}
		
		lName.text = TextsUtils.getActionName ((int) activeAction);
		
		// Only ActionNone switches to the disabled group. Each branch sets both groups, so exactly
		// one stays visible.
		if (activeAction != GameIds.ActionNone)
		{
			activeSprites.SetActive (true);
			disableSprites.SetActive (false);
		}
		else
		{
			disableSprites.SetActive (true);
			activeSprites.SetActive (false);
		}
	}

	/**
	 * From button.
	 */
	public override void onClickedButton ()
	{
			notifyParentWithId (0);
	}

}
