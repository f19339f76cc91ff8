/*
 * Lists the unlocked actions for purchase in a horizontal grid. A second grid has one button per
 * action id up to GameProgress.ACTIONS, and a counter shows action capacity. onShowUpdate first
 * rebuilds idsList in getNumberOfUnlockedActions, so refreshGrid sees the new count, and then
 * refreshes the second grid and the counter. A notification from any button reruns onShowUpdate,
 * refreshes the counters, plays the buy sound and saves. The second grid keeps its own button
 * list, which onAwake fills once.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyActionsGUI : TORVOROHorizontalGridGuiPanelInterface
{
    public GameObject noActionAvailable;
    public GameObject oneUserActionNumberBtn;
    public UIGrid secondGrid;
    public IcoValueScript maxActionsIcoValue;

    /// <summary>
    /// Buttons of the second grid. createGridWith fills this list through the ref argument, and
    /// updateSecondGrid reuses it.
    /// </summary>
    private List<GameObject> staticActionList = new List<GameObject>();
    private List<int> idsList = new List<int>();

    public override void onAwake(TORVOROData data)
    {
        createGrid();
        // Unless onShowUpdate has already run, idsList is still empty here, so the first grid
        // starts with no cells.
        updateGrid();
        createGridForStaticAction();
    }

    public override int getCountOfGrid()
    {
        return idsList.Count;
    }

    public override void onShowUpdate()
    {
        PlayerController.world().checkIfWeCanBuildTeleport();

        int unlockedActionsCount = getNumberOfUnlockedActions();
        refreshGrid();

        updateSecondGrid();

        if (unlockedActionsCount == 0)
        {
            noActionAvailable.SetActive(true);
        }
        else
        {
            noActionAvailable.SetActive(false);
        }

        maxActionsIcoValue.initAsText(GameIds.Ico_Capacity_Items, string.Empty + PlayerController.get().getCurrentActionCapacity() + "/" + PlayerController.get().getMaxActionsCapacity());
    }

    public override void onNotifyFromButton(int btnID, int actionID)
    {
        onShowUpdate();
        UIController.getUI().refreshCounters();
        FactorySound.factory().playBuyButton();
        GC.get().saveGame();
    }

    public override void OnCreateButton(TORVOROButtonBaseScript newButton, int position)
    {
        var actionButton = (BtnBuyActionScript)newButton;
        actionButton.initAs(idsList[position], this);
        actionButton.refresh();
    }

    void createGridForStaticAction()
    {
        TORVOROGridGuiPanelInterface.createGridWith(secondGrid, oneUserActionNumberBtn, ref staticActionList, GameProgress.ACTIONS, false, delegate(GameObject newButton, int position)
       {            
            // An id without action data keeps its cell but is hidden, so a position always equals
            // its action id.
            ActionData act = GameData.getActionFor(position);
            if (act == null)
            {
                newButton.SetActive(false);
                return;
            }
            newButton.SetActive(true);
            var actionButton = newButton.GetComponent<BtnUserActionNumberScript>();
            actionButton.initAs(position, this);
       });
    }

    void updateSecondGrid()
    {
        TORVOROGridGuiPanelInterface.updateGrid(secondGrid, ref staticActionList, delegate(GameObject updateButton, int position)
       {            
           ActionData act = GameData.getActionFor(position);
           if (act == null)
            {
                updateButton.SetActive(false);
                return;
            }
            updateButton.SetActive(true);
            var actionButton = updateButton.GetComponent<BtnUserActionNumberScript>();
            actionButton.refresh();
       });
        // Only logs a warning when the second grid holds no buttons.
        if (staticActionList == null || staticActionList.Count == 0)
        {
            TORVOROBaseAbstract.w("There is no children !!!!");
            return;
        }
    }

    /// <summary>
    /// Returns the unlocked count, which always equals idsList.Count after the call.
    /// </summary>
    int getNumberOfUnlockedActions()
    {
        idsList = new List<int>();

        int unlockedActions = 0;
        for (int i = 0; i < GameProgress.ACTIONS; i++)
        {
            ActionData action = GameData.getActionFor(i);
            if (action == null)
            {
                continue;
            }
            if (GC.game().isUnlockedAction((GameIds)i))
            {
                unlockedActions++;
                idsList.Add(i);
            }
        }
        return unlockedActions;
    }
}
