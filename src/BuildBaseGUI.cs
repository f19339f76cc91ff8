/*
 * Shows the items needed to build a base in the current world part and enables the build button
 * only when every requirement is met. onShowUpdate sizes the grid to baseBuildCost and updates it
 * before the check, because the check reads each cell's component by index. onClickedBuild calls
 * the dialog delegate with DialogOK and then hides.
 */
using UnityEngine;

public class BuildBaseGUI : TORVOROGridGuiPanelInterface
{
    public GameObject lNotEnoughtItems;
    public GameObject btnBuildBase;

    public static BuildBaseGUI create()
    {
        return create<BuildBaseGUI>("Prefab/Dialogs/DialogBuildBaseUI", "DialogBuildBaseUI");
    }

    public override void onShowUpdate()
    {
        WorldData wDa = GameData.getWorldPartFor(PlayerController.world().worldPart);
        // Without world data or a cost list, the panel keeps its previous grid and button states.
        if (wDa == null || wDa.baseBuildCost == null)
        {
            return;
        }
        createGridWith(wDa.baseBuildCost.Length, false);
        this.updateGrid();

        lNotEnoughtItems.SetActive(false);
        btnBuildBase.SetActive(false);

        checkIfEverythingIsDone(wDa.baseBuildCost);
    }

    private void checkIfEverythingIsDone(TypeValueData[] baseBuildCost)
    {
        bool everythingIsDone = true;

        // Stops at the first cell without enough items, since a single shortfall is enough to show
        // the warning and hide the build button.
        for (int i = 0; i < baseBuildCost.Length; i++)
        {
            BtnNeedItemScript bScri = getObjectAt(i).GetComponent<BtnNeedItemScript>();
            if (!bScri.isEnoughItems())
            {
                everythingIsDone = false;
                break;
            }
        }

        lNotEnoughtItems.SetActive(!everythingIsDone);
        btnBuildBase.SetActive(everythingIsDone);
    }

    protected override void OnCreateButton(GameObject newButton, int position)
    {
        BtnNeedItemScript bScri = newButton.GetComponent<BtnNeedItemScript>();
        bScri.initAs(position, this);
    }

    protected override void OnUpdateButton(GameObject updateButton, int position)
    {
        BtnNeedItemScript bScri = updateButton.GetComponent<BtnNeedItemScript>();
        bScri.refresh();
    }

    public void onClickedBuild()
    {
        FactorySound.factory().playBuildBase();

        if (delegateDialog != null)
        {
            delegateDialog(0, TORVORODialogButtonType.DialogOK);
        }
        this.onHide();
    }
}
