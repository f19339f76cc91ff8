/*
 * Lets the player pick which unlocked action goes into one backpack action slot. onShowUpdate
 * first rebuilds actionsAvailable from action ids 0 to 49 that have data, are unlocked and are not
 * already selected, and then sizes the grid to that count. OnCreateButton and OnUpdateButton map
 * each grid position to an entry of that list, so the list must be filled before the grid is
 * built. When a button reports back, onNotifyFromButton writes its id into the slot held in
 * positionOfButton, saves and closes.
 */
using UnityEngine;
using System.Collections;

public class BackpackActionsChangeGUI : TORVOROGridGuiPanelInterface
{
    /// <summary>
    /// Slot index that the chosen action is written into. onNotifyFromButton reads it, so the
    /// caller sets it before showing the panel, as BackpackGUI does.
    /// </summary>
    public int positionOfButton;
    public UILabel lNoActions;

    /// <summary>
    /// Boxed int action ids in grid order, replaced on every show.
    /// </summary>
    private ArrayList actionsAvailable;

    public static BackpackActionsChangeGUI create()
    {
        return create<BackpackActionsChangeGUI>("Prefab/Dialogs/DialogActionUI", "BackpackActionsChangeGUI");
    }

    /// <summary>
    /// Records each candidate id and returns how many it found, so the result always equals
    /// actionsAvailable.Count.
    /// </summary>
    int getAvailableActions()
    {
        int availableActions = 0;

        actionsAvailable = new ArrayList();

        for (int i = 0; i < 50; i++)
        {
            ActionData action = GameData.getActionFor(i);
            if (action == null)
            {
                continue;
            }

            if (GC.game().isUnlockedAction((GameIds)i))
            {
                if (PlayerController.get().isActionAlreadySelected((GameIds)i))
                {
                    continue;
                }

                actionsAvailable.Add(i);
                availableActions++;
            }
        }
        return availableActions;
    }

    public override void onShowUpdate()
    {
        int availableActions = getAvailableActions();

        createGridWith(availableActions, false);
        this.updateGridToCount(availableActions);
        if (availableActions > 0)
        {
            lNoActions.gameObject.SetActive(false);
        }
        else
        {
            lNoActions.gameObject.SetActive(true);
        }
        this.updateGrid();
    }

    protected override void OnCreateButton(GameObject newButton, int position)
    {
        var btnScript = newButton.GetComponent<BtnBackpackActionsChoose>();
        // A grid cell past the end of the list is hidden instead of being used as an index, which
        // would throw.
        if (actionsAvailable.Count <= position)
        {
            btnScript.gameObject.SetActive(false);
            return;
        }
        btnScript.initAs((int)actionsAvailable[position], this);
        if (!GC.game().isUnlockedAction((GameIds)btnScript.getBtnId()))
        {
            btnScript.gameObject.SetActive(false);
        }
        else
        {
            btnScript.gameObject.SetActive(true);
        }
    }

    protected override void OnUpdateButton(GameObject updateButton, int position)
    {
        var btnScript = updateButton.GetComponent<BtnBackpackActionsChoose>();
        if (actionsAvailable.Count <= position)
        {
            btnScript.gameObject.SetActive(false);
            return;
        }
        btnScript.refreshAs((int)actionsAvailable[position]);
        if (!GC.game().isUnlockedAction((GameIds)btnScript.getBtnId()))
        {
            btnScript.gameObject.SetActive(false);
        }
        else
        {
            btnScript.gameObject.SetActive(true);
        }
    }

    public void clearActionItem()
    {
        // Passing -1 as the id writes -1 into the slot in positionOfButton. clearAllActionItems
        // writes the same value.
        onNotifyFromButton(-1, -1);
        FactorySound.factory().playThrowMineral();
    }

    public void clearAllActionItems()
    {
        // Writes -1 into slots 0 to 3, the four slots that BackpackGUI shows, then saves once
        // after all of them.
        PlayerController.get().setActiveActionByIdAndPos(-1, 0);
        PlayerController.get().setActiveActionByIdAndPos(-1, 1);
        PlayerController.get().setActiveActionByIdAndPos(-1, 2);
        PlayerController.get().setActiveActionByIdAndPos(-1, 3);
        GC.get().saveGame();
        FactorySound.factory().playThrowMineral();
        this.onClickClose();
    }

    public override void onNotifyFromButton(int btnID, int actionID)
    {
        PlayerController.get().setActiveActionByIdAndPos(btnID, positionOfButton);
        GC.get().saveGame();
        this.onClickClose();
    }
}
