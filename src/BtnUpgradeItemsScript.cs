/*
 * Button for one action in the upgrade screen. It shows one of four states in a fixed priority:
 * player level too low, maxed, locked, or upgradeable with a diamond price. initButton fills the
 * icon, name and unlock price, then refresh picks the state and its background gradient. The two
 * click handlers spend diamonds to upgrade or unlock, then redraw and notify the parent with id
 * -1.
 */
using UnityEngine;

public class BtnUpgradeItemsScript : TORVOROButtonBaseScript
{

    public GameObject goNormal;
    public GameObject goFull;
    public GameObject goLocked;
    public GameObject goRequired;
    public GameObject icoLocked;
    public UILabel lLVL;
    public UILabel lName;
    public UI2DSprite icoSprite;
    public IcoValueScript icoValueUpdatePrice;
    public IcoValueScript icoValueUlockPrice;
    public UILabel requiredLevelLabel;

    /// <summary>
    /// Background sprite passed to UIUtils to set its gradient for each state.
    /// </summary>
    private UISprite btnBackground;

    protected override void initButton()
    {
        if (btnBackground == null)
        {
            btnBackground = GetComponent<UISprite>();
        }

        ActionData actionData = GameData.getActionFor(btnID);

        // With no ActionData for btnID, the button is left unfilled and refresh is not called.
        if (actionData == null)
        {
            return;
        }

        icoValueUlockPrice.initAs(GameIds.Ico_Diamonds, actionData.actions_unlock_cost);
        // The upgrade price starts at 0 and gets its real value when refresh reaches the
        // upgradeable state.
        icoValueUpdatePrice.initAs(GameIds.Ico_Diamonds, 0);//will be updated in refreshing

        icoSprite.sprite2D = GlobalSprites.factory().getActionItem((int)actionData.type);
        lName.text = TextsUtils.getActionName(actionData.ID);
        refresh();
    }

    public override void refresh()
    {
        // The level requirement is checked first, so an action above the player's level shows as
        // required even if it is also locked.
        ActionData actionData = GameData.getActionFor(btnID);

        // SHOW BUTTON CHECK FOR REQUIREMENT
        if (actionData.actions_required_user_level_to_unlock > GC.game().getUserLevel())
        {
            lLVL.gameObject.SetActive(false);
            goNormal.SetActive(false);
            goFull.SetActive(false);
            goLocked.SetActive(false);
            goRequired.SetActive(true);
            icoLocked.SetActive(true);

            // The stored requirement counts from zero, so a requirement of 4 is shown as 5.
            requiredLevelLabel.text = "" + (actionData.actions_required_user_level_to_unlock + 1);

            UIUtils.setGradient(btnBackground, true, false);

            return;
        }

        // SHOW MAX UPDATED
        if (GC.game().isMaxActionForId((GameIds)btnID))
        {
            // A maxed action shows its level with no price, and this state is checked before the
            // locked one.
            lLVL.gameObject.SetActive(true);
            int lvl = GC.game().getActionLevelForId((GameIds)btnID);
            lLVL.text = "" + TORVOROLoc.Get("global_lvl") + " " + (lvl + 1);
            goNormal.SetActive(false);
            goFull.SetActive(true);
            goLocked.SetActive(false);
            goRequired.SetActive(false);
            icoLocked.SetActive(false);

            UIUtils.setGradient(btnBackground, true, false);

            return;
        }

        // SHOW LOCKED
        if (!GC.game().isUnlockedAction((GameIds)btnID))
        {
            lLVL.gameObject.SetActive(false);
            goNormal.SetActive(false);
            goFull.SetActive(false);
            goLocked.SetActive(true);
            goRequired.SetActive(false);
            icoLocked.SetActive(true);

            long unlockPrice = actionData.actions_unlock_cost;
            icoValueUlockPrice.refreshAs(unlockPrice);

            UIUtils.setGradientDependingOnDiamonds(btnBackground, unlockPrice);

            return;
        }

        //SHOW UPGRADE
        lLVL.gameObject.SetActive(true);
        goNormal.SetActive(true);
        goFull.SetActive(false);
        goLocked.SetActive(false);
        goRequired.SetActive(false);
        icoLocked.SetActive(false);

        int _lvl = GC.game().getActionLevelForId((GameIds)btnID);
        lLVL.text = "" + TORVOROLoc.Get("global_lvl") + " " + (_lvl + 1);

        long updatePrice = GC.game().getActionUpdatePriceForId((GameIds)btnID);
        icoValueUpdatePrice.refreshAs(updatePrice);

        UIUtils.setGradientDependingOnDiamonds(btnBackground, updatePrice);

    }

    public override void onClickedButton()
    {
        // Locked and maxed actions are ignored here, so only the upgrade state can spend diamonds
        // through this handler.
        if (!GC.game().isUnlockedAction((GameIds)btnID))
        {
            return;
        }


        if (GC.game().isMaxActionForId((GameIds)btnID))
        {
            return;
        }


        // The price is read before updateActionWithId runs, so the player pays the price for the
        // current level.
        bool canSpend = GUtils.tryToBuyForDiamonds(GC.game().getActionUpdatePriceForId((GameIds)btnID));

        if (!canSpend)
        {
            return;
        }

        // The sound, upgrade, redraw and parent notification happen only after the purchase
        // succeeded.
        FactorySound.factory().playBuyButton();

        GC.game().updateActionWithId((GameIds)btnID);
        refresh();
        notifyParentWithId(-1);

    }

    public void onClickedUnlockedButton()
    {
        // Already unlocked actions are ignored. Otherwise the unlock cost is spent, the action is
        // unlocked, and a toast shows its icon and name.
        if (GC.game().isUnlockedAction((GameIds)btnID))
        {
            return;
        }

        bool canSpend = GUtils.tryToBuyForDiamonds(GameData.getActionFor(btnID).actions_unlock_cost);

        if (!canSpend)
        {
            return;
        }

        GC.game().unlockActions((GameIds)btnID);
        refresh();
        notifyParentWithId(-1);

        ActionData actionItem = GameData.getActionFor(btnID);

        CongratsUI.create().showTextIcoToast(GlobalSprites.factory().getActionItem((int)actionItem.type), TORVOROLoc.Get("upgradeitemsui_unlocked_new_action"), TextsUtils.getActionName(actionItem.ID));
    }

    public override void onShowTooltip()
    {
        ActionData actionItem = GameData.getActionFor(btnID);
        ActionTooltip.create((GameIds)actionItem.ID).onShow();
    }
}
