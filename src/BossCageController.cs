/*
 * Runs the boss fight on maps whose world part has a boss-beating goal, and on any other map
 * removes itself in Awake. Awake publishes the static instance, places the boss platform at the
 * cage position, and loads the boss prefab and six falling stones; Start then resets the boss
 * once. Each customUpdate compares the player's field Y with startDeepY. Going below it clears the
 * restart hole, switches the music and starts the boss. Going back above it restarts the boss and
 * refills the hole. The flags isPlayerInCage and isBossAlreadyReset stop each of these changes
 * from repeating while the player stays on one side.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Special mode have additional abilities like animations, special
/// text above blocks and specjal action on some events like enter/exit.
/// </summary>
public class BossCageController : TORVOROCustomTimeRefreshScript
{
	/// <summary>
	/// Assigned only in Awake after the map check passes, so on other maps get, isBossMode and
	/// getBossController see null.
	/// </summary>
	protected static BossCageController instance = null;
	private bool isPlayerInCage;
	private Player playerRef;
	private BossController bossCtrl;

	public Transform bossStartPos;
	public Transform fallingStoneStartPos;

	public GameObject bossPlatform;

	/// <summary>
	/// Guards resetBoss so it runs once per exit; playBoss clears it. It starts false, so the call
	/// from Start always performs the first reset.
	/// </summary>
	private bool isBossAlreadyReset;

	/// <summary>
	/// Set to -98 in Awake; a player field Y below it counts as inside the cage.
	/// </summary>
	private int startDeepY;

	/// <summary>
	/// Holds the BossFallingStone components in creation order; index 0 is the stone dropped
	/// straight at the target column.
	/// </summary>
	private ArrayList fallingStone = new ArrayList();

	public void setAsInCadeMode()
	{
		// With the flag already set, the next in-cage tick returns before the music change and
		// playBoss.
		isPlayerInCage = true;
	}

	// -----------------------------------------------
	// Update cage controller
	// -----------------------------------------------
	public override void customUpdate()
	{
		// If Start found no player, this tick only fetches it and clears the flag; the cage check
		// waits for the next tick.
		if (playerRef == null)
		{
			playerRef = InGameController.getPlayer();
			isPlayerInCage = false;
			return;
		}

		// Player dug into the cage
		if (playerRef.getPlayerFieldY() < startDeepY)
		{
			// One column right of the digger restart X, at row -diggerRestartY - 1; resetBoss's
			// delayed step writes this same cell.
			int x = PlayerController.boss().diggerRestartX + 1;
			int y = -PlayerController.boss().diggerRestartY - 1;

			// Clear just hole only when it is needed
			MineralType cellType = GameWorldHelper.getWorld(x, y);
			// Checked on every in-cage tick, but the cell is written only when it is neither
			// digging nor empty.
			if (cellType != MineralType.MineralDigging && cellType != MineralType.MineralEmpty)
			{
				GameWorldHelper.updateWorld(MineralType.MineralEmpty, x, y);
			}

			// Start "boss cage music"
			if (isPlayerInCage)
			{
				// Music and boss start happen once per entry; later ticks inside only keep the
				// hole open.
				return;
			}

			isPlayerInCage = true;
			// Load normal boss music
			FactorySound.factory().playMusic(-10);

			// Play boss
			playBoss();
		}
		else
		{
			// Runs on every tick outside the cage; resetBoss returns early after the first exit.
			isPlayerInCage = false;
			resetBoss();
			// Load normal world music
			FactorySound.factory().playMusic(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		}
	}

	private void resetBoss()
	{
		if (isBossAlreadyReset)
		{
			return;
		}

		TORVOROBaseAbstract.i("Outside boss cage");
		isBossAlreadyReset = true;
		// The boss restarts at once, while the cell change waits for the delayed callback.
		bossCtrl.restartBoss(bossStartPos);

		// Put immortal or just ground on the main view
		TORVOROThread.onPostStart(GC.get(), 150, delegate ()
		{
			// If the player went back into the cage before the delay ran, the cell is left open.
			if (isBossMode())
			{
				return;
			}

			int wX = PlayerController.boss().diggerRestartX + 1;
			int wY = -PlayerController.boss().diggerRestartY - 1;

			if (PlayerController.world().getBossData().wasBossKilled)
			{
				GameWorldHelper.updateWorld(MineralType.MineralImmortal_Base, wX, wY);
			}
			else
			{
				GameWorldHelper.updateWorld(MineralType.MineralGroundOnly, wX, wY);
			}

		});
	}

	private void playBoss()
	{
		// Clearing the guard lets the next exit run resetBoss again.
		isBossAlreadyReset = false;
		// Boss in GC make all things for boss to starting
		bossCtrl.startBoss();
	}

	// -----------------------------------------------
	// Init
	// -----------------------------------------------
	public static BossCageController get()
	{
		return instance;
	}

	private void Awake()
	{
		// Check if active map is boss
		if (!checkIfThisIsCorrectMap())
		{
			// Returning before instance is assigned keeps isBossMode false and getBossController
			// null.
			Destroy(gameObject);
			return;
		}

		// Init members
		instance = this;

		TORVOROBaseAbstract.d("====== Creating " + this.GetType().Name + " instance =====");
		startDeepY = -98;
		updateNumberPerSecond = 1.0f;

		Vector2 cagePos = WorldRandomizerUtils.getBossCagePosition();
		cagePos = GameWorld.getRecountedFieldPos((int)cagePos.x, (int)cagePos.y);
		// The platform sits 5 units left of the recounted cage position; e.g. a recounted (40,
		// -100) puts it at (35, -100).
		bossPlatform.transform.position = new Vector3(cagePos.x - 5, cagePos.y);
		bossPlatform.SetActive(true);

		// Both loaders catch their own exceptions and only log them, so Awake completes even when
		// a prefab fails to load.
		createBossFromResources();
		createFallingFields();
	}

	void Start()
	{
		playerRef = InGameController.getPlayer();
		resetBoss();
	}

	private bool checkIfThisIsCorrectMap()
	{
		// Check for goal killer
		WorldData worldData = GameData.getWorldPartFor(PlayerController.world().worldPart);
		if (worldData == null || worldData.availableGoals == null)
		{
			return false;
		}

		// The first goal of type Goal_Beat_Boss is enough to return true.
		for (int i = 0; i < worldData.availableGoals.Length; i++)
		{
			if (worldData.getGoalFor(i).type == GameIds.Goal_Beat_Boss)
			{
				return true;
			}
		}

		return false;
	}

	private void createBossFromResources()
	{
		try
		{
			// The path ends with the world number, e.g. world 3 loads Bosses/boss_world_3.
			GameObject newBoss = Instantiate(Resources.Load("Bosses/boss_world_" + PlayerController.world().world, typeof(GameObject))) as GameObject;
			newBoss.transform.SetParent(transform);
			newBoss.transform.localScale = new Vector3(1, 1, 1);
			newBoss.transform.localPosition = bossStartPos.position;
			newBoss.SetActive(true);
			newBoss.name = "Boss";

			bossCtrl = newBoss.GetComponent<BossController>();
			bossCtrl.setParentController(this);
		}
		catch
		{
			TORVOROBaseAbstract.e("createBossFromResources - Boss doesn't exist! - " + PlayerController.world().world);
		}
	}

	private void createFallingFields()
	{
		try
		{
			// Six stones: showRandomFallingFields drops the first at the target column and
			// scatters the other five around it.
			for (int i = 0; i < 6; i++)
			{
				GameObject newStone = Instantiate(Resources.Load("Bosses/fallingStone", typeof(GameObject))) as GameObject;
				newStone.transform.SetParent(fallingStoneStartPos);
				newStone.transform.localScale = new Vector3(1, 1, 1);
				newStone.transform.localPosition = new Vector3(10, 0, 1);
				newStone.SetActive(true);
				BossFallingStone newObjStone = newStone.GetComponent<BossFallingStone>();
				fallingStone.Add(newObjStone);
			}
		}
		catch
		{
			TORVOROBaseAbstract.e("createFallingFields - wrong path to falling stone resources");
		}
	}

	public void restartFallingFields()
	{
		// Each stone goes back to the start transform's origin with z order equal to its index
		// plus one, e.g. the third stone gets 3.
		for (int i = 0; i < fallingStone.Count; i++)
		{
			BossFallingStone stone = (BossFallingStone)fallingStone[i];
			stone.transform.localPosition = new Vector3(0, 0, 1);
			stone.setZOrder(i + 1);
			stone.destroyStone();
		}
	}


	#region falling stone

	public void showRandomFallingFields(int pX)
	{
		// Needs at least one stone in the list; the first falls at once at pX.
		BossFallingStone firstStone = (BossFallingStone)fallingStone[0];
		firstStone.transform.localPosition = new Vector3(pX, 0, 1);
		firstStone.go();
		for (int i = 1; i < fallingStone.Count; i++)
		{
			BossFallingStone bfStone = (BossFallingStone)fallingStone[i];
			// Integer Random.Range excludes the upper bound, so with pX 20 a stone lands between
			// 14 and 25.
			int leftX = UnityEngine.Random.Range(pX - 6, pX + 6);
			bfStone.transform.localPosition = new Vector3(leftX, 0, 1);

			// Stone i starts after 10 + 10 * i, so stones 1 to 5 start at 20, 30, 40, 50 and 60.
			TORVOROSyncThread.onPostStart(10 + (10 * i), delegate ()
			{
				bfStone.go();
			});
		}
	}
	#endregion

	// ----------------------------------------------
	// Getter
	// ----------------------------------------------

	/// <summary>
	/// Determines whether this instance is in cage mode.
	/// </summary>
	/// <returns><c>true</c> if this instance is in cage mode; otherwise, <c>false</c>.</returns>
	public static bool isBossMode()
	{
		if (instance == null)
		{
			return false;
		}

		return instance.isPlayerInCage;
	}

	/// <summary>
	/// Gets the boss controller.
	/// </summary>
	/// <returns>The boss controller.</returns>
	public static BossController getBossController()
	{
		if (instance == null)
		{
			return null;
		}

		return instance.bossCtrl;
	}
}
