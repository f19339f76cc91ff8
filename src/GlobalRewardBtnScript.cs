/*
 * Reward button that displays a formatted amount and a sprite set through attachValues. showButton
 * plays its show animation from the start; the button has no init work or tooltip.
 */
using UnityEngine;

public class GlobalRewardBtnScript : TORVOROButtonBaseScript
{
    public UI2DSprite icoSprite;
    public UILabel tvCount;
    private Animator btnAnimator;

    public override void onAwake()
    {
        btnAnimator = GetComponent<Animator>();
    }

    public void attachValues(long amount, Sprite sprite)
    {
        tvCount.text = GUtils.formatMoney(amount);
        icoSprite.sprite2D = sprite;
    }

    protected override void initButton()
    {
        
    }

    public void showButton()
    {
        btnAnimator.Play("ShowGlobalButtonAnim", 0, 0f);
    }

    public override void onShowTooltip()
    {
        
    }
}
