/*
 * Fills a panel with the current world's selected digger (name, sprite, level and upgrade
 * progress), then rechecks its badge. With no world loaded, the panel hides itself instead.
 */
using UnityEngine;

public class ActiveDiggerScript : MonoBehaviour {

	public UILabel tvName;

	public UI2DSprite spriteDigger;
	
	public UILabel tvLevel;

    public UILabel tvUpgrade;

    public BadgeScript badgeScript;

    public void refreshDigger() {
        if (PlayerController.world() == null)
        {
            gameObject.SetActive(false);
            return;
        }


        int digType = PlayerController.world().diggerSettingsId;

        PlayerDiggerSettings theDigger = GC.digger(digType);

        tvName.text = TextsUtils.getDiggerName(digType);

        spriteDigger.sprite2D = FactorySprite.factory().getDigger(digType);

        // Levels are stored from zero, so a stored level of 2 displays as 3.
        tvLevel.text = TORVOROLoc.Get("global_lvl") + " " + (theDigger.getCurrentLevel() + 1);

        tvUpgrade.text = "" + theDigger.getCurrentUpgrades() + " / " + theDigger.getCurrentMaxUpgrades();

        badgeScript.checkBadge();
	}

    public void onClickedOpenActiveDigger() {
       CitySC.@get().onClickedOpenActiveDigger();
    }
}
