/*
 * Shows and updates a boss health bar. updateBossLife polls BossCageController, and
 * isBossLifeVisible keeps the show animation from restarting on each update.
 */
using UnityEngine;

public class BossLifeScript : MonoBehaviour
{
	public UIProgressBar lifeBar;

	public Animator uiAnimator;

	private bool isBossLifeVisible;

	/// <summary>
	/// Starts hidden: the GameObject is deactivated until a boss appears.
	/// </summary>
	private void Awake()
	{
		uiAnimator.enabled = true;
		hideBossLife();
	}

	public void showBossLife()
	{
		if (!isBossLifeVisible)
		{
			isBossLifeVisible = true;
			// The bar refills to full each time the panel is shown, then updateBossLife overwrites
			// it with the boss's current life.
			lifeBar.value = 1f;
			uiAnimator.enabled = true;
			uiAnimator.Play("ShowBossLifePanelAnim", 0, 0f);
		}
	}

	public void hideBossLife()
	{
		isBossLifeVisible = false;
		base.gameObject.SetActive(false);
	}

	public void updateBossLife()
	{
		if (BossCageController.isBossMode())
		{
			showBossLife();
			lifeBar.value = BossCageController.getBossController().getCurrentBossLifeValue();
		}
		else
		{
			hideBossLife();
		}
	}
}
