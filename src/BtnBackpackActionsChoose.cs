/*
 * Shows one choosable action in the backpack picker, where btnID is the action id. The button
 * hides itself if the action is not unlocked. It goes pressed and inert if the player already
 * selected the action. refreshAs reuses the same button for another action id.
 */
using System;
using UnityEngine;

public class BtnBackpackActionsChoose : TORVOROButtonBaseScript
{
	public UI2DSprite icoSprite;
	public UILabel tvCount;

	private UIButton btnInside;
	
	public override void onAwake()
	{
		// Cached here because initButton toggles this UIButton on every refresh.
		btnInside = GetComponent<UIButton>();
	}
	
	protected override void initButton ()
	{
		if (!GC.game().isUnlockedAction ((GameIds) (btnID)))
		{
			gameObject.SetActive(false);
			return;
		}
		// The count and icon are looked up with the action id offset by 200, while the unlock and
		// selection checks use btnID as it is.
		int itemsCount = PlayerController.get().getActionNumberForId((GameIds) (btnID+200));
		tvCount.text = String.Empty+itemsCount;
		icoSprite.sprite2D = GlobalSprites.factory().getActionItem(btnID+200);
		
		if (PlayerController.get ().isActionAlreadySelected ((GameIds) (btnID)))
		{
			// Both the UIButton and its BoxCollider are turned off, so the pressed look stays and
			// no click gets through. The else branch restores both.
			btnInside.enabled = false;
			btnInside.gameObject.GetComponent<BoxCollider>().enabled = false;
			btnInside.SetState(UIButtonColor.State.Pressed, true);
		}
		else
		{
			btnInside.enabled = true;
			btnInside.gameObject.GetComponent<BoxCollider>().enabled = true;
			btnInside.SetState(UIButtonColor.State.Normal, true);
		}
	}
	
	public override void refreshAs (int position)
	{
		this.btnID = position;
		initButton ();
	}

    /**
     * From button.
     */
	public override void onClickedButton ()
	{
		notifyParentWithId (-1);
	}
}
