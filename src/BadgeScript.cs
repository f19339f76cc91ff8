/*
 * Shows or hides a badge marker, the object's first child, depending on a condition chosen by
 * badgeType. Most types ask another screen's static availability check. The five daily types are
 * counters in PlayerPrefs: each shows its badge until selectedBadge has been called once, and
 * clearAllBadges resets them so they show again.
 */
using UnityEngine;

public class BadgeScript : MonoBehaviour {
    public BadgeType badgeType;

    private GameObject childrenObj;

    public void checkBadge() {
        // The child is looked up once and cached, so the object must have at least one child
        // before checkBadge is first called.
        if (childrenObj == null) {
            childrenObj = transform.GetChild(0).gameObject;
        }

        bool isBadgeAvaible = checkAvability();

        if (isBadgeAvaible) {
            childrenObj.SetActive(true);
        }
        else {
            childrenObj.SetActive(false);
        }
    }

    /// <summary>
    /// Increments the counter for daily types only and saves at once; any other type only triggers
    /// a save.
    /// </summary>
    public void selectedBadge() {
        if (badgeType == BadgeType.BadgeDaily1) {
            PlayerPrefs.SetInt("daily_badge_1", PlayerPrefs.GetInt("daily_badge_1", 0) + 1);
        }
        else if (badgeType == BadgeType.BadgeDaily2) {
            PlayerPrefs.SetInt("daily_badge_2", PlayerPrefs.GetInt("daily_badge_2", 0) + 1);
        }
        else if (badgeType == BadgeType.BadgeDaily3) {
            PlayerPrefs.SetInt("daily_badge_3", PlayerPrefs.GetInt("daily_badge_3", 0) + 1);
        }
        else if (badgeType == BadgeType.BadgeDaily4) {
            PlayerPrefs.SetInt("daily_badge_4", PlayerPrefs.GetInt("daily_badge_4", 0) + 1);
        }
        else if (badgeType == BadgeType.BadgeDaily5) {
            PlayerPrefs.SetInt("daily_badge_5", PlayerPrefs.GetInt("daily_badge_5", 0) + 1);
        }

        PlayerPrefs.Save();
    }

    private bool checkAvability() {
        if (badgeType == BadgeType.BadgeRewards) {
            return RewardGUI.checkAvability();
        }
        else if (badgeType == BadgeType.BadgeDiggers) {
            return PlayerListGUI.checkAvability();
        }
        else if (badgeType == BadgeType.BadgeDiggerUpdates) {
            return PlayerCardGUI.checkAvability();
        }
        else if (badgeType == BadgeType.BadgeItemsUpdates) {
            return UpgradeItemsGUI.checkAvability();
        }
        else if (badgeType == BadgeType.BadgeFreeMoney) {
            return GC.game().isFreeRewardAvailableFor(0);
        }
        else if (badgeType == BadgeType.BadgeDaily1) {
            // A counter at 0 (also the default when the key is missing) shows the badge. After one
            // selectedBadge it is 1 and the badge hides.
            return PlayerPrefs.GetInt("daily_badge_1", 0) <= 0 ? true : false;
        }
        else if (badgeType == BadgeType.BadgeDaily2) {
            return PlayerPrefs.GetInt("daily_badge_2", 0) <= 0 ? true : false;
        }
        else if (badgeType == BadgeType.BadgeDaily3) {
            return PlayerPrefs.GetInt("daily_badge_3", 0) <= 0 ? true : false;
        }
        else if (badgeType == BadgeType.BadgeDaily4) {
            return PlayerPrefs.GetInt("daily_badge_4", 0) <= 0 ? true : false;
        }
        else if (badgeType == BadgeType.BadgeDaily5) {
            return PlayerPrefs.GetInt("daily_badge_5", 0) <= 0 ? true : false;
        }

        // A type not matched above never shows a badge.
        return false;
    }

    /// <summary>
    /// Setting all five counters back to 0 makes every daily badge available again on its next
    /// checkBadge.
    /// </summary>
    public static void clearAllBadges() {
        PlayerPrefs.SetInt("daily_badge_1", 0);
        PlayerPrefs.SetInt("daily_badge_2", 0);
        PlayerPrefs.SetInt("daily_badge_3", 0);
        PlayerPrefs.SetInt("daily_badge_4", 0);
        PlayerPrefs.SetInt("daily_badge_5", 0);

        PlayerPrefs.Save();
    }
}
