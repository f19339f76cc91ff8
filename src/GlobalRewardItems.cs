using UnityEngine;



public class GlobalRewardItems
{
    public long toAdd;
    public Sprite icoToShow;

    /// <summary>
    /// The text parameter is the amount stored in toAdd, not a string.
    /// </summary>
    public static GlobalRewardItems create(long text, Sprite ico)
    {
        return new GlobalRewardItems { toAdd = text, icoToShow = ico };
    }
}
