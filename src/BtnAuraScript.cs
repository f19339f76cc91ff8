/*
 * Shows an active aura's icon and remaining seconds, read from the player for the GameIds value
 * held in the button id. The button hides itself when that time is zero or less.
 */
using UnityEngine;

public class BtnAuraScript : TORVOROButtonBaseScript {

    public UI2DSprite icoImage;
    public UILabel tvTime;

    protected override void initButton() {
        refresh();
    }

    public override void refreshAs(int newBtnId)
    {
        btnID = newBtnId;

        int timeInSec = PlayerController.@get().getAura((GameIds)btnID);

        if (timeInSec <= 0)
        {
            gameObject.SetActive(false);
            return;
        }

        icoImage.sprite2D = GlobalSprites.factory().getActionItem(btnID);

        tvTime.text = "" + timeInSec;
    }
}
