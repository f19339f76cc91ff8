/*
 * Covers the mammoth puzzle bones in a mining run. One helper starts the game with a chosen number
 * of parts already unlocked, and another triggers a bone find and returns the popup it opens. The
 * first test follows that popup from the pause, through the payout on close, to the puzzle tab of
 * the user panel. The second checks how many bones a world hides and that a bone placed after the
 * puzzle is complete becomes plain ground.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests
{
	private static void startGame(int bonesFound = 0)
	{
		// Unlocks parts 0 to bonesFound-1 inside the start callback, so they are in place when the
		// second test counts the world's bones; with the default of 0 the loop never runs.
		MiningRun.startGame(delegate {
			for (int part = 0; part < bonesFound; part++) {
				GC.game().unlockPuzzleAnimalPart(part, PuzzleAnimalType.PuzzleMamut);
			}
		});
	}

	private static FoundPuzzleItemUI findBone(System.Action ended)
	{
		// The first test shows that `ended` runs only after the popup is closed.
		PlayerController.get().unlockNewPuzzleItem(delegate { ended(); });
		return Object.FindObjectOfType<FoundPuzzleItemUI>();
	}

	[Fact]
	public void aFoundBonePausesTheGamePaysWhenClosedAndShowsOnTheMammothInTheUserPanel()
	{
		startGame();
		// Snapshots taken before the find, so the later checks compare against them.
		long diamonds = GC.game().diamonds;
		ulong exp = GC.game().userExp;
		int level = GC.game().getUserLevel();
		bool ended = false;

		FoundPuzzleItemUI found = findBone(() => ended = true);
		Assert.True(found.gameObject.activeSelf);
		Assert.Equal("100", found.lExpToAdd.text);
		Assert.Equal("10", found.lDiamondsToAdd.text);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(GameProgress.PUZZLE_PARTS - 1, GC.game().getNumberOfPuzzleToUnlock(PuzzleAnimalType.PuzzleMamut));
		// Diamonds are still unchanged here because the reward is paid only when the popup is
		// closed.
		Assert.Equal(diamonds, GC.game().diamonds);

		Assert.True(GameRun.runUntil(() => GameRun.tap(found, "btnTapToHide"), 60));
		// A predicate that is always false just advances two frames so the closing work can
		// finish.
		GameRun.runUntil(() => false, 2);
		Assert.True(ended);
		Assert.Equal(1f, Time.timeScale);
		int levelsUp = GC.game().getUserLevel() - level;
		// The 100 exp can raise the level, and each level adds diamondsPerLevel (0 if the key is
		// missing): with 5 per level and one level up, the expected value is diamonds + 10 + 5.
		Assert.Equal(diamonds + 10 + levelsUp * TORVORO.data().getInt("diamondsPerLevel", 0), GC.game().diamonds);
		Assert.Equal(exp + 100UL, GC.game().userExp);
		Assert.Null(Object.FindObjectOfType<FoundPuzzleItemUI>());
		// Level-up panels are closed first so that the user panel button can be reached.
		foreach (NewLevelPanelUI panel in Object.FindObjectsOfType<NewLevelPanelUI>()) {
			Assert.True(GameRun.runUntil(() => GameRun.tap(panel, "btnTapToHide"), 60));
		}

		Assert.True(MiningRun.tap("btnUserPanel"));
		GameRun.runUntil(() => false, 3);
		GameUserUI user = GameUserUI.create();
		PuzzleAnimalGUI puzzle = (PuzzleAnimalGUI)user.getTab(2);
		Assert.True(GameRun.tapTab(user, 2));
		Assert.True(puzzle.gameObject.activeInHierarchy);
		Assert.Equal("1 / " + GameProgress.PUZZLE_PARTS, puzzle.icoNumberOfBones.lValue.text);
		// Single throws unless exactly one part object is active, so exactly one bone must be
		// shown.
		int shown = Enumerable.Range(0, GameProgress.PUZZLE_PARTS).Single(part => puzzle.animalPartsFromObj[part].activeSelf);
		Assert.True(GC.game().isPuzzleAnimalPartUnlocked(shown, PuzzleAnimalType.PuzzleMamut));
		Assert.Equal(0, Engine.exceptionCount);
	}

	[Fact]
	public void aWorldHidesOneBonePerMissingPartAndOnceAllAreFoundABoneTurnsToGround()
	{
		startGame(GameProgress.PUZZLE_PARTS - 1);
		SaveWorld world = PlayerController.world();
		// Collects the index of every Mineral_Special_Treasure_6 byte in the flat world array.
		int[] bones = Enumerable.Range(0, world.worldArray.Length).Where(i => world.worldArray[i] == (byte)MineralType.Mineral_Special_Treasure_6).ToArray();
		Assert.Single(bones);
		// Dividing the index by xSize gives the row, which must be 200 or more.
		Assert.True(bones[0] / world.xSize >= 200);

		FoundPuzzleItemUI found = findBone(() => { });
		Assert.True(GC.game().isPuzzleAnimalPartUnlocked(GameProgress.PUZZLE_PARTS - 1, PuzzleAnimalType.PuzzleMamut));
		Assert.False(GC.game().isAvailablePuzzleToUnlock(PuzzleAnimalType.PuzzleMamut));
		Assert.True(GameRun.runUntil(() => GameRun.tap(found, "btnTapToHide"), 60));

		int x = world.baseBuildings[0].baseTeleportX + 3;
		// The field three to the right of the base teleport is used; a bone placed there must turn
		// into MineralGroundOnly within 30 frames.
		GameWorldHelper.updateWorld(MineralType.Mineral_Special_Treasure_6, x, -1);
		Assert.True(GameRun.runUntil(() => GameWorldHelper.getWorld(x, -1) == MineralType.MineralGroundOnly, 30));
	}
}
