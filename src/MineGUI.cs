/*
 * Bomb dialog panel whose creator sets the click delegate. Showing it does nothing more.
 */
using UnityEngine;

public class MineGUI : RapidPanel
{
    public static MineGUI create(DelegateOnDialogClicked del)
    {
        var g = create<MineGUI>("Prefab/Dialogs/DialogBomb", "MineGUI");
        g.setDelegate(del);
        return g;
    }

    public override void onShowUpdate()
    {
    }
}
