/*
 * Counter that shows the player's wood with the wood sprite, formatted through GUtils.formatMoney;
 * updateValue does nothing when no label is assigned.
 */
using UnityEngine;

public class WoodCounter : TORVOROCounterScript
{
    protected override Sprite getImage()
    {
        return GlobalSprites.factory().getWood();
    }

    protected override long getValue()
    {
        return GC.game().wood;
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
