/*
 * Loops two teleport animations, playing them for 5000 and then pausing for 8000 through posted
 * callbacks that start and stop each other.
 */
using UnityEngine;

public class TeleportOnOffScript : MonoBehaviour
{
	public Animator topAnimator;

	public Animator bottomAnimator;

	public SpriteRenderer topSprite;

	public SpriteRenderer bottomSprite;

	private void Awake()
	{
		startAnim();
	}

	private void startAnim()
	{
		topAnimator.enabled = true;
		topAnimator.Play("TeleportAnim", 0, 0f);
		bottomAnimator.enabled = true;
		bottomAnimator.Play("TeleportAnimator", 0, 0f);
		TORVOROThread.onPostStart(this, 5000, delegate
		{
			stopAnim();
		});
	}

	private void stopAnim()
	{
		topAnimator.enabled = false;
		topAnimator.StopPlayback();
		bottomAnimator.enabled = false;
		bottomAnimator.StopPlayback();
		// Clearing the sprites hides the teleport images while the animations are stopped.
		topSprite.sprite = null;
		bottomSprite.sprite = null;
		TORVOROThread.onPostStart(this, 8000, delegate
		{
			startAnim();
		});
	}
}
