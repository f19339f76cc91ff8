/*
 * Builds a tooltip for one action from its prefab and fills it with the action's lock state, icon,
 * name, price, level and description. Use create, so that showForAction runs right after the
 * prefab is instantiated.
 */
using UnityEngine;

public class ActionTooltip : TORVOROToolTipInterface
{
    #region PUBLIC_VARIABLES

    public UI2DSprite actionSprite;

    public GameObject icoLock;

    public UILabel lName;
    public UILabel lPrice;
    public UILabel lLvl;
    public UILabel lDescription;

    #endregion

    #region PUBLIC_METHODS

    public static ActionTooltip create(GameIds actionID)
    {
        ActionTooltip tooltipDialog = create<ActionTooltip>("Prefab/tooltipForActions", "tooltipForActions");
        tooltipDialog.showForAction(actionID);

        return tooltipDialog;
    }

    private void showForAction(GameIds actionID)
    {
        // The lock icon and the sprite are set before the data lookup. They stay correct even when
        // no ActionData exists, and in that case the labels below are left as they were.
        if (!GC.game().isUnlockedAction(actionID))
        {
            icoLock.SetActive(true);
        } else
        { 
            icoLock.SetActive(false);
        }

        actionSprite.sprite2D = GlobalSprites.factory().getActionItem((int)actionID);

        ActionData gameActionData = GameData.getActionFor((int)actionID);

        if (gameActionData == null)
        {
            return;
        }

        lName.text = TextsUtils.getActionName((int)actionID);
        lPrice.text = TORVOROLoc.Get ("global_price") + ": " + gameActionData.actions_cost_in_game;
        lLvl.text = TORVOROLoc.Get("global_lvl") + " " + (GC.game().getActionLevelForId (actionID) + 1);

        lDescription.text = TextsUtils.showActionTooltipText(actionID);
    }

    #endregion
}
