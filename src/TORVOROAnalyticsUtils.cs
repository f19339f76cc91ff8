/*
 * Sends analytics event hits through a shared client, but only when the release flag is set.
 * onEvent takes any category, while onClickEvent and onGameEvent fix it to "user" and "game". All
 * three build the hit in the same order: create it, set its fields, then send.
 */
using UnityEngine;

public class TORVOROAnalyticsUtils {

	public static void onEvent(string category, string action, string label = "")
	{
		if (!TORVOROConst.isRelease) {
			return;
		}

		// An empty or null label falls back to the action, so onClickEvent("play") sends the label
		// "play".
		if (label == null || label.Length == 0) {
			label = action;
		}

		// The client is shared, so the hit must be created before the setters run and sent after
		// them.
		SA.Analytics.Google.Manager.Client.CreateHit(SA.Analytics.Google.HitType.Event);
	
		SA.Analytics.Google.Manager.Client.SetEventCategory(category);
		SA.Analytics.Google.Manager.Client.SetEventAction(action);
		SA.Analytics.Google.Manager.Client.SetEventLabel(label);
		// Every event carries the fixed value 1, so each hit counts one occurrence.
		SA.Analytics.Google.Manager.Client.SetEventValue(1);
		
		SA.Analytics.Google.Manager.Client.Send();
	}

	public static void onClickEvent(string action, string label = "")
	{
		if (!TORVOROConst.isRelease) {
			return;
		}

		if (label == null || label.Length == 0) {
			label = action;
		}
		
		SA.Analytics.Google.Manager.Client.CreateHit(SA.Analytics.Google.HitType.Event);
		
		SA.Analytics.Google.Manager.Client.SetEventCategory("user");
		SA.Analytics.Google.Manager.Client.SetEventAction(action);
		SA.Analytics.Google.Manager.Client.SetEventLabel(label);
		SA.Analytics.Google.Manager.Client.SetEventValue(1);
		
		SA.Analytics.Google.Manager.Client.Send();
	}

	public static void onGameEvent(string action, string label = "")
	{
		if (!TORVOROConst.isRelease) {
			return;
		}

		if (label == null || label.Length == 0) {
			label = action;
		}
		
		SA.Analytics.Google.Manager.Client.CreateHit(SA.Analytics.Google.HitType.Event);
		
		SA.Analytics.Google.Manager.Client.SetEventCategory("game");
		SA.Analytics.Google.Manager.Client.SetEventAction(action);
		SA.Analytics.Google.Manager.Client.SetEventLabel(label);
		SA.Analytics.Google.Manager.Client.SetEventValue(1);
		
		SA.Analytics.Google.Manager.Client.Send();
	}

}
