/*
 * Counter that shows the player's pills with the pills sprite, formatted through
 * GUtils.formatMoney; updateValue does nothing when no label is assigned.
 */
using UnityEngine;

public class PillsCounter : TORVOROCounterScript
{
    protected override Sprite getImage()
    {
        return GlobalSprites.factory().getPills();
    }

    protected override long getValue()
    {
        return GC.game().pills;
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
