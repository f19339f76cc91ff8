/*
 * Shows the localized game version text in its UILabel, filling it on Awake and on each
 * customUpdate call.
 */
using UnityEngine;

public class TORVOROVersionScript : TORVOROCustomTimeRefreshScript {
	private UILabel tvVersion;

	void Awake () {
		tvVersion = GetComponent<UILabel>();
		updateNumberPerSecond = 2;
		customUpdate();
	}
	
	public override void customUpdate () {
	    tvVersion.text = TORVOROLocalization.Get("global_game_version");
	}
}
