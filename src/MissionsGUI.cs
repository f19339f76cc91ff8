/*
 * Panel with a fixed grid of seven mission buttons. Each cell is initialized with its position and
 * later refreshed, and the counters are updated on every show.
 */
using UnityEngine;
using System.Collections;

public class MissionsGUI : TORVOROGridGuiPanelInterface
{
    ArrayList missionArray = null;

    public override void onShowUpdate()
    {
        this.createGridWith(7, false);
        updateCounters();
    }

    protected override void OnCreateButton(GameObject newButton, int position)
    {
        BtnMissionsScript eScri = newButton.GetComponent<BtnMissionsScript>();
        eScri.initAs(position, this);
    }

    protected override void OnUpdateButton(GameObject updateButton, int position)
    {
        BtnMissionsScript eScri = updateButton.GetComponent<BtnMissionsScript>();
        eScri.refresh();
    }
}
