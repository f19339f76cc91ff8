/*
 * Panel that writes its text label and then shows itself through the base onShow.
 */
using UnityEngine;

public class TORVOROToolTipInterface : TORVOROGuiPanelInterface
{
    public UILabel lTitle;
    public UILabel tooltipText;

	public void onShowAsTooltip(string text)
    {
		onShowAsTooltipStatic(text);
	}
	
	public void onShowAsTooltipStatic(string text)
    {
		if(tooltipText != null)
			tooltipText.text = text;
		
		onShow();
	}

    public override void onHide()
    {
        // Forced false before the base hide, so the tooltip is never destroyed or dropped from the
        // create cache.
        destroyOnHide = false;
        base.onHide();
    }
}
