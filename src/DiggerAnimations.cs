/*
 * Forwards digger state to Animator parameters by their string names, which must match the
 * controller's parameters. The Animator is looked up on first use and cached, so any method can be
 * called first.
 */
using UnityEngine;

/// <summary>
/// Drives the digger model's Animator: state flags, input and body speeds, and one-shot triggers.
/// </summary>
public class DiggerAnimations : MonoBehaviour
{
	private Animator anim;

	private Animator getAnim()
	{
		if (anim == null)
		{
			anim = GetComponent<Animator>();
		}
		return anim;
	}

	public void updateIsDead(bool isDead)
	{
		getAnim().SetBool("isDead", isDead);
	}

	public void updateSleep(bool isSleeping)
	{
		getAnim().SetBool("isSleep", isSleeping);
	}

	public void updateBools(bool isDigging, bool isFlying)
	{
		getAnim().SetBool("isDigging", isDigging);
		getAnim().SetBool("isFlying", isFlying);
	}

	public void updateSpeed(float inputX, float inputY, float speedX, float speedY)
	{
		getAnim().SetFloat("inputX", inputX);
		getAnim().SetFloat("inputY", inputY);
		getAnim().SetFloat("speedX", speedX);
		getAnim().SetFloat("speedY", speedY);
	}

	public void playDigDown()
	{
		setTrigger("digDown");
	}

	public void playDigHorizontal()
	{
		setTrigger("digHorizontal");
	}

	public void reset()
	{
		// The trigger name comes from PlayerTriggerTypes.Reset and is not a literal.
		setTrigger(PlayerTriggerTypes.Reset);
	}

	public void setTrigger(string trigger)
	{
		getAnim().SetTrigger(trigger);
	}
}
