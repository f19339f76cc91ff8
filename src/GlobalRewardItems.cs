/*
 * Pairs a reward amount with the sprite that shows it, built through the static create factory.
 */
using UnityEngine;



public class GlobalRewardItems
{
    public long toAdd;
    public Sprite icoToShow;

    public static GlobalRewardItems create(long amount, Sprite ico)
    {
        return new GlobalRewardItems { toAdd = amount, icoToShow = ico };
    }
}
