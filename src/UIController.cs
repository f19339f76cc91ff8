using UnityEngine;

/// <summary>
/// Static shortcuts that forward button-visibility updates to the current PhoneSC instance.
/// </summary>
public class UIController : MonoBehaviour {
	public static PhoneSC getUI() {
		return PhoneSC.get();
	}

	public static void updateVisibilityForBaseButtons(bool buildBase, bool enterBase) {
		getUI().updateBaseBuildButton(buildBase, enterBase);
	}

	public static void updateVisibilityForTeleport(bool teleportBase) {
		// Hides the base-build buttons before updating the teleport button.
		getUI().updateBaseBuildButton(false, false);
		getUI().updateTeleportButton(teleportBase);
	}
}
