/*
 * Ad panel whose click reports DialogOK with id -1, preferring the delegate that also takes a
 * return object, then hides.
 */
using UnityEngine;

public class TORVOROAdsGuiPanelInterface : TORVOROGuiPanelInterface
{
    public UITexture whereShowTex;

    public TORVOROAdsGuiPanelInterface() {
    }

    public void onClickedAds() {
        if (delegateReturnDialog != null) {
            delegateReturnDialog(-1, TORVORODialogButtonType.DialogOK, returnDialogObject(TORVORODialogButtonType.DialogOK));
        } else if (delegateDialog != null) {
            delegateDialog(-1, TORVORODialogButtonType.DialogOK);
        }
        onHide();
    }

    public override void onHide()
    {
        // Cleared before the base hide runs, so every hide of this panel sees it as false.
        destroyOnHide = false;
        base.onHide();
    }
}
