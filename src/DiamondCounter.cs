/*
 * Counter that shows the player's diamonds with the diamond sprite, formatting the value through
 * GUtils.formatMoney and doing nothing when no label is assigned.
 */
using UnityEngine;

public class DiamondCounter : TORVOROCounterScript
{
    protected override Sprite getImage()
    {
        return GlobalSprites.factory().getDiamond();
    }

    protected override long getValue()
    {
        return GC.game().diamonds;
    }

    protected override bool isClicable()
    {
        return clicable;
    }

    public override void updateValue()
    {
        if (lValue == null)
        {
            return;
        }

        lValue.text = GUtils.formatMoney(getValue());
    }
}
