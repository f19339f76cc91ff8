/*
 * Panel with a five-cell grid of event buttons and a label for when there are no events. Without a
 * connection, refreshEvents shows the label at once. Otherwise it shows a progress icon, and after
 * a 2000 delay on TORVOROThread it hides the icon, shows the label and shrinks the grid to zero
 * cells.
 */
using UnityEngine;

public class EventsGUI : TORVOROGridGuiPanelInterface
{
    public UILabel lNoEvents;
    public GameObject progressBarIco;

    public override void onShowUpdate()
    {
        // Five cells are built on each show. refreshEvents is not called from here.
        this.createGridWith(5, false);
        updateCounters();
    }

    void refreshEvents()
    {
        if (!TORVOROConst.isInternetConnection)
        {
            lNoEvents.gameObject.SetActive(true);
            return;
        }
        else
        {
            progressBarIco.SetActive(true);
            lNoEvents.gameObject.SetActive(false);
        }

        TORVOROThread.onPostStart(this, 2000, delegate
        {
            progressBarIco.SetActive(false);
            lNoEvents.gameObject.SetActive(true);
            this.updateGridToCount(0);
        });
    }

    protected override void OnCreateButton(GameObject newButton, int position)
    {
        BtnEventScript eScri = newButton.GetComponent<BtnEventScript>();
        eScri.initAs(position, this);
    }

    protected override void OnUpdateButton(GameObject updateButton, int position)
    {
        BtnEventScript eScri = updateButton.GetComponent<BtnEventScript>();
        eScri.refresh();
    }

    public override void onHide()
    {
        base.onHide();
    }
}
