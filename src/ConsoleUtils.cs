/*
 * Routes in-game notifications (treasure, gem and mineral animations, text messages and navigation
 * results) to the in-game animation controller. Each call does nothing unless the UI exists and
 * its game UI is open. The navigation messages also play a sound and show localized text in a
 * fixed colour.
 */
using UnityEngine;

public class ConsoleUtils {
	
	/// <summary>
	/// The null check comes first, so isGameUIOpened is never called on a missing UI controller.
	/// </summary>
	private static bool isGameUIOpen()
	{
		if(UIController.getUI() == null)
			return false;
		if(!UIController.getUI().isGameUIOpened())
			return false;
		
		return true;
	}

	public static void onPlayTreasureFoundAnim(MineralType foundTreasureID)
	{
		if(!isGameUIOpen())
			return;
		
		UIController.getUI().getInGameAnimatioController().playTreasureAnim(foundTreasureID);
	}

	public static void onPlaySpecialFoundAnim(long foundTreasureID)
	{
		if(!isGameUIOpen())
			return;
		
		// The long ID is cast straight to GameIds, with no range check.
		UIController.getUI().getInGameAnimatioController().playGemsAnim((GameIds)foundTreasureID);
	}

	public static void onPlayMineralFoundAnim(long foundMineralID)
	{
		if(!isGameUIOpen())
			return;
		
		UIController.getUI().getInGameAnimatioController().playMineralAnim(foundMineralID);
	}
	
	public static void onPlayText(string text, Color color)
	{
		if(!isGameUIOpen())
			return;
		
		UIController.getUI().getInGameAnimatioController().playTextAnim(text,color);
	}
	
	/// <summary>
	/// Unlike the other calls this skips the open-UI check, so UIController.getUI() must be
	/// non-null here.
	/// </summary>
	public static void clearAll()
	{
		UIController.getUI().getInGameAnimatioController().clearAll();
	}
	
	public static void onPlayTextWithIcon(Sprite iconToShow, string text, Color color)
	{
		if(!isGameUIOpen())
			return;
		
		UIController.getUI().getInGameAnimatioController().playTextAnim(text,color);
	}

	public static void onForcePlayText(string text, Color color)
	{
		if(!isGameUIOpen())
			return;
		
		// Queues and starts the text at normal time scale, then restores the old scale, so a
		// message can start while the game is paused, when the queue is not emptied.
		float myTimeScale = Time.timeScale;
		Time.timeScale = 1;

		UIController.getUI().getInGameAnimatioController().playTextAnim(text,color);
		UIController.getUI().getInGameAnimatioController().forceUpdate();

		Time.timeScale = myTimeScale;
	}

	public static void onPlayNavigationArrived()
	{
		if(!isGameUIOpen())
			return;
		
		FactorySound.factory().playArrivedToDestination();

		UIController.getUI().getInGameAnimatioController().playTextAnim(TORVOROLoc.Get("console_arrived_to_destination"), Color.green);
	}

	public static void onPlayNavigationCantFind()
	{
		if(!isGameUIOpen())
			return;

		FactorySound.factory().playCantFindItem();

		UIController.getUI().getInGameAnimatioController().playTextAnim(TORVOROLoc.Get("console_cant_find_item"),Color.red);
	}
	
	public static void onPlayNavigationSearching()
	{
		if(!isGameUIOpen())
			return;
		
		UIController.getUI().getInGameAnimatioController().playTextAnim(TORVOROLoc.Get("console_searching"),Color.blue);
	}
}
