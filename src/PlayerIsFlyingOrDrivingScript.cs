/*
 * Tracks whether the player is inside a trigger tagged "field" and exposes that as a flag that
 * other code can also set by hand.
 */
using UnityEngine;

public class PlayerIsFlyingOrDrivingScript : MonoBehaviour {
    private bool isDriving;
    /// <summary>
    /// The tag is compared by string hash, worked out once per instance.
    /// </summary>
    private int fieldTag = "field".GetHashCode();

    void OnTriggerStay2D(Collider2D col)
    {
        // Only a "field" collider sets the flag, but an exit from any trigger clears it.
        if (col.tag.GetHashCode() != fieldTag)
        {
            return;
        }

        isDriving = true;
    }

    void OnTriggerExit2D(Collider2D col)
    {
        isDriving = false;
    }

    public bool getIsDriving()
    {
        return isDriving;
    }

    public void setIsDriving(bool isDrivingNew)
    {
        isDriving = isDrivingNew;
    }
}
