/*
 * Counter that shows the player's money with the money sprite, formatted through
 * GUtils.formatMoney; updateValue does nothing when no label is assigned.
 */
using UnityEngine;

public class MoneyCounter : TORVOROCounterScript
{
    protected override Sprite getImage()
    {
        return GlobalSprites.factory().getMoney();
    }

    protected override long getValue()
    {
        return GC.game().money;
    }

    protected override bool isClicable ()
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
