/*
 * Drives a Spine digger animation for a menu. Idle loops on track 0 with blinking on track 1. Each
 * click plays one of five animations at random, and the digger returns to idle after one second.
 * isDigging ignores clicks until then.
 */
using UnityEngine;
using Spine.Unity;

public class PlayerForUI : MonoBehaviour {

    private bool isDigging = false;
    private SkeletonAnimation diggerAnimation;

    public void createPlayer(SkeletonAnimation animator)
    {
        diggerAnimation = animator;
        setIdle();
    }

    private void setIdle()
    {
        diggerAnimation.state.SetAnimation(0, "idle awake", true);
        diggerAnimation.state.SetAnimation(1, "blink", true);
    }

    private void setDiggingHorizontal()
    {
        diggerAnimation.state.SetAnimation(0, "dig horizontally", true);
    }

    private void setDiggingDown()
    {
        diggerAnimation.state.SetAnimation(0, "dig down", true);
    }

    private void setDeadExplosion()
    {
        // Clears the blink track at once so the death animation plays alone, once rather than
        // looping.
        diggerAnimation.state.SetEmptyAnimation(1, 0);
        diggerAnimation.state.SetAnimation(0, "dead explosion", false);
    }

    private void setFly()
    {
        diggerAnimation.state.SetAnimation(0, "fly", true);
    }

    private void setDrive()
    {
        diggerAnimation.state.SetAnimation(0, "drive", true);
    }

    public void onClicked()
    {
        if (isDigging)
        {
            return;
        }

        isDigging = true;
        // The integer Range excludes 5, so cases 0 to 4 are equally likely.
        switch (Random.Range(0,5))
        {
            case 0:
                setDiggingHorizontal();
                break;
            case 1:
                setDiggingDown();
                break;
            case 2:
                setDeadExplosion();
                break;
            case 3:
                setFly();
                break;
            case 4:
                setDrive();
                break;
        }

        TORVOROThread.onPostStart(GC.get(), 1000, () =>
        {
            // Unity's null check stops the callback if the object was destroyed during the second.
            if (this == null)
            {
                return;
            }

            setIdle();
            isDigging = false;
        });
    }
}
