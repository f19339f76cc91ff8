/*
 * Shows the backpack: a vertical grid of the minerals the player holds, four action slot buttons,
 * and capacity counters for minerals and actions. onShowUpdate rebuilds idsList from the minerals
 * with a nonzero count, then refreshes the grid, the slots, the counters and the scroll view. The
 * grid reads idsList through getCountOfGrid and OnCreateButton. A notification with actionID 1
 * drops one unit of a mineral. Any other value opens BackpackActionsChangeGUI for that slot and
 * refreshes the slots when the picker's delegate fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackpackGUI : TORVOROVerticalGridGuiPanelInterface
{
    public UILabel lNoMinerals;
    public IcoValueScript icoValueMinerals;
    public IcoValueScript icoValueActions;

    public BtnBackpackActions[] activeAction;
    public UIScrollView mainScrollView;

    /// <summary>
    /// Mineral ids, one per grid cell. The whole list is replaced on each rebuild.
    /// </summary>
    private List<int> idsList = new List<int>();

    public override void onAwake(TORVOROData data)
    {
        createGrid();

        icoValueActions.initAsText(GameIds.Ico_Capacity_Items, string.Empty);
        icoValueMinerals.initAsText(GameIds.Ico_Capacity_Minerals, string.Empty);
    }

    public override int getCountOfGrid()
    {
        return idsList.Count;
    }

    private void refreshMineralGrid()
    {
        if (PlayerController.get() == null)
        {
            return;
        }
        int mineralsCount = PlayerController.get().getAllNonZeroMineralsCount();
        idsList = new List<int>();

        // Walks the nonzero minerals by asking for the next one after the last id found, starting
        // at 0, and stops at -1. It adds at most mineralsCount + 1 ids. Example: if the lookups
        // find ids 2 and 5, the list becomes 2 and 5, and the lookup from 6 returns -1 and breaks
        // the loop.
        int mineralOnPosition = PlayerController.get().getNonZeroMineralStartingFrom(0);

        if (mineralOnPosition != -1)
        {
            idsList.Add(mineralOnPosition);
            for (int i = 0; i < mineralsCount; i++)
            {
                mineralOnPosition = PlayerController.get().getNonZeroMineralStartingFrom(mineralOnPosition + 1);
                if (mineralOnPosition == -1)
                {
                    break;
                }
                idsList.Add(mineralOnPosition);
            }
        }

        updateGrid();

        refreshActionGrid();

        icoValueMinerals.refreshAsText(string.Empty + PlayerController.get().getCurrentMineralCapacity() + "/" + PlayerController.get().getMaxMineralCapacity());
        icoValueActions.refreshAsText(string.Empty + PlayerController.get().getCurrentActionCapacity() + "/" + PlayerController.get().getMaxActionsCapacity());

        if (mineralsCount > 0)
        {
            lNoMinerals.gameObject.SetActive(false);
        }
        else
        {
            lNoMinerals.gameObject.SetActive(true);
        }

        TORVOROUtils.resetScrollView(this, mainScrollView);
    }

    private void refreshActionGrid()
    {
        const int actionCount = 4;
        for (int i = 0; i < actionCount; i++)
        {
            activeAction[i].initAs(i, this);
        }
    }

    public override void onShowUpdate()
    {
        refreshMineralGrid();
    }

    public override void OnCreateButton(TORVOROButtonBaseScript newButton, int position)
    {
        var mineralButton = (BtnBackpackMineral)newButton;
        mineralButton.initAs(idsList[position], this);
    }

    private bool onRemoveItemIn(int btnID)
    {
        // The returned count decides the path. At zero or below, the mineral no longer belongs in
        // idsList, so the full rebuild runs instead of a cell refresh.
        int newCount = PlayerController.get().setMineralCountFor(btnID, -1);

        if (newCount <= 0)
        {
            refreshMineralGrid();
            return false;
        }

        FactorySound.factory().playThrowMineral();
        icoValueMinerals.refreshAsText(string.Empty + PlayerController.get().getCurrentMineralCapacity() + "/" + PlayerController.get().getMaxMineralCapacity());
        refreshGrid();

        return true;
    }

    public override void onNotifyFromButton(int btnID, int actionID)
    {
        // actionID 1 removes one unit of mineral btnID. Any other value treats btnID as an action
        // slot index.
        if (actionID == 1)
        {
            onRemoveItemIn(btnID);
            return;
        }

        var picker = BackpackActionsChangeGUI.create();
        // Must be set before onShow, because the picker writes the chosen action into this slot.
        picker.positionOfButton = btnID;
        picker.setDelegate(delegate(int dialogId, TORVORODialogButtonType btnTypeDial)
        {
            refreshActionGrid();
        });
        picker.onShow();
    }
}
