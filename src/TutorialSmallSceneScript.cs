/*
 * On start, restarts the tweens of each animator in the public table; restartAnimations can also
 * be called later to replay them.
 */
using UnityEngine;

public class TutorialSmallSceneScript : MonoBehaviour {
    public TutorialAnimatorScript[] animTable;

    void Start()
    {
        restartAnimations();
    }

    public void restartAnimations()
    {
        if (animTable == null)
        {
            return;
        }

        for (int a = 0; a < animTable.Length; a++)
        {
            animTable[a].restartTweens();
        }
    }
}
