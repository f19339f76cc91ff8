using System;

using UnityEngine;

/// <summary>
/// Controls the map scene. onAwake starts the loading screen, creates the map and pause panels, and
/// attaches the GAME_MAP_ICE world. start sets the viewing range from the active digger's map-range
/// level, then shows the map centred on the player and stops loading. Pausing saves the game. The
/// pause button opens the pause panel and resumes the map when that panel closes.
/// </summary>
public class MapSC : ZalveTixSceneController {
	protected static MapSC instance = null;
	
	private MapUI mapUI = null;

	/// <summary>
	/// The viewing range. It keeps 7 when there is no active digger and is otherwise overwritten in
	/// start.
	/// </summary>
	public float MAP_MAX_DISTANCE = 7;

	public MapUI getMapUI() {
		return mapUI;
	}

	protected override void onAwake() {
		GC.get().startLoadingScreen();
		enableAllUIForCreate();

		GC.get().attachWorld(SceneType.GAME_MAP_ICE);
	}
	
	public override void enableAllUIForCreate() {
		mapUI = MapUI.create();
		PauseGUI.create().onShow();

		mapUI.onShow();
	}

	public override void hideAllUI() {
		TORVOROGuiPanelInterface.hideAllIfExist();
	}

	protected override void start() {
		int currentDigger = PlayerController.world().diggerSettingsId;

		PlayerDiggerSettings digger = GC.game().getActiveDigger();
		if (digger != null) {
			int mapRangeLevel = digger.getLevelFor(GameIds.Ico_Map_Range);
			// The level comes from the active digger, but the level table is looked up by the
			// world's diggerSettingsId.
			MAP_MAX_DISTANCE = GameData.getInt(GC.diggerData(currentDigger).level_map_range, mapRangeLevel);
		}	

		hideAllUI();
		mapUI.onShow();
		mapUI.onClickedShowPlayer();
		GC.get().stopLoadingScreen();
	}

	protected override void pause() {
		GC.get().saveGame();
	}

	public void onClickedPause() {
		hideAllUI();
		PauseGUI p = PauseGUI.create();
		p.onShow();
		p.setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog) {
			resumeGame();
			mapUI.onShow();
		});
	}

	public static MapSC get() {
		return instance;
	}

	private void Awake() {
		CtrlID = System.Guid.NewGuid().ToString();
		instance = this;
		TORVOROBaseAbstract.d("====== Creating " + GetType ().Name + " instance =====");
		onAwake();
	}
}
