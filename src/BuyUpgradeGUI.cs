/*
 * Lists the digger upgrades that are available both in general and for the current city digger,
 * and opens a preview dialog when one is chosen. checkVisibleUpdates rebuilds idsList and calls
 * updateGrid only when the number of ids changed. The grid reads that count through getCountOfGrid
 * and maps each position to an upgrade id in OnCreateButton. When the preview's delegate fires,
 * onShowUpdate refreshes the list, the counter and the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyUpgradeGUI : TORVOROVerticalGridGuiPanelInterface
{
    public IcoValueScript upgradesIco;
    private List<int> idsList = new List<int>();

    public override void onAwake(TORVOROData data)
    {
        // Fills idsList before createGrid, so the grid is built with the right count.
        checkVisibleUpdates();
        createGrid();
    }

    void checkVisibleUpdates()
    {
        // Compared below so that updateGrid runs only on a size change. A list of the same size
        // with different ids does not trigger it.
        int lastCount = idsList.Count;
        idsList = new List<int>();

        DiggerData dataDigger = GC.diggerData(GC.cityDigger().diggerID);

        for (int i = 0; i < GameData.NumberOfDiggersUpdates; i++)
        {
            if (GameData.isDiggerUpgradeAvailableFor(i) && dataDigger.isDiggerUpgradeAvailableFor(i))
            {
                idsList.Add(i);
            }
        }

        if (lastCount != idsList.Count)
        {
            updateGrid();
        }
    }

    public override int getCountOfGrid()
    {
        return idsList.Count;
    }

    public override void onShowUpdate()
    {
        checkVisibleUpdates();
        upgradesIco.initAsText(GameIds.Ico_Upgrades, GC.cityDigger().getCurrentUpgrades() + " / " + GC.cityDigger().getCurrentMaxUpgrades());
        updateCounters();
        this.refreshGrid();
    }

    /// <summary>
    /// True when the city digger has at least level 1 of the upgrade whose id equals position.
    /// </summary>
    bool hasAnyUpdate(int position)
    {
        int playerDiggerID = GC.cityDigger().diggerID;
        int levelOfUpdate = GC.digger(playerDiggerID).getLevelFor((GameIds)position);
        if (levelOfUpdate > 0)
        {
            return true;
        }
        return false;
    }

    public override void OnCreateButton(TORVOROButtonBaseScript newButton, int position)
    {
        var upgradeButton = (BtnUpgradeDiggerScript)newButton;
        upgradeButton.initAs(idsList[position], this);
    }

    public override void onNotifyFromButton(int btnID, int actionID, GameObject sender)
    {
        var preview = UpdatePreviewDiggerGUI.create();
        preview.showPreviewFor(btnID);
        preview.setParent(this);
        preview.setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog)
        {
            this.onShowUpdate();
        });
    }

    public void onClickLockedUpdate()
    {
        updateCounters();
    }

    public void refreshAfterBuyItem()
    {
        upgradesIco.initAsText(GameIds.Ico_Upgrades, GC.cityDigger().getCurrentUpgrades() + " / " + GC.cityDigger().getCurrentMaxUpgrades());
        updateCounters();
        refreshGrid();
    }
}
