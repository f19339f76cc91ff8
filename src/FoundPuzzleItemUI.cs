/*
 * Popup for a found puzzle item, built on the new-level panel. It is destroyed on hide and shows
 * the experience and diamond rewards from data, which default to 0.
 */
using UnityEngine;

public class FoundPuzzleItemUI : NewLevelPanelUI
{
    public UILabel lExpToAdd;

    public static FoundPuzzleItemUI createFoundPuzzle()
    {
        var g = create<FoundPuzzleItemUI>("Panels/FoundPuzzleItemUI", "FoundPuzzleItemUI");
        g.destroyOnHide = true;
        return g;
    }

    public FoundPuzzleItemUI showAsUnlockNewPuzzle()
    {
        lExpToAdd.text = string.Empty + TORVORO.data().getInt("expPerFoundPuzzleItem", 0);
        lDiamondsToAdd.text = string.Empty + TORVORO.data().getInt("diamondsPerFoundPuzzleItem", 0);
        onShow();
        showPopup();
        GC.get().refreshCounters();
        return this;
    }
}
