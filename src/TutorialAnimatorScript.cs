/*
 * Restarts from the beginning every UITweener found on this object at Awake. Tweeners added after
 * Awake are not included.
 */
using UnityEngine;
public class TutorialAnimatorScript : MonoBehaviour
{
	private UITweener[] twennAnim;

	public TutorialAnimatorScript()
	{
	}

	private void Awake()
	{
		this.twennAnim = base.GetComponents<UITweener>();
	}

	public void restartTweens()
	{
		// twennAnim is null only if this is called before Awake has run.
		if (this.twennAnim == null)
		{
			return;
		}
		for (int i = 0; i < this.twennAnim.Length; i++)
		{
			this.twennAnim[i].ResetToBeginning();
			this.twennAnim[i].PlayForward();
		}
	}
}
