/*
 * Daily reward variant that draws all three rewards from its own standard array, with no 4 in 100
 * roll for the full array.
 */
using UnityEngine;

public class GlobalDailyRewardGUI : DailyRewardGUI {

	/// <summary>
	/// This static array belongs to this class and is separate from the base class's array of the
	/// same name. Of its 11 entries, five are Ico_Coins and four are Ico_Exp.
	/// </summary>
	static GameIds[]						rewardsTypesStandardArray 	= {GameIds.Ico_Coins, GameIds.Ico_Diamonds, GameIds.Ico_Wood, GameIds.Ico_Coins, GameIds.Ico_Exp, GameIds.Ico_Coins, GameIds.Ico_Coins, GameIds.Ico_Exp, GameIds.Ico_Coins, GameIds.Ico_Exp, GameIds.Ico_Exp};
	
	protected override void randomRewards() {
		rewardsTypes 			= new GameIds[3];
		rewardsTypes[0] 		= rewardsTypesStandardArray[Random.Range(0, rewardsTypesStandardArray.Length)];
		rewardsTypes[1] 		= rewardsTypesStandardArray[Random.Range(0, rewardsTypesStandardArray.Length)];
		rewardsTypes[2] 		= rewardsTypesStandardArray[Random.Range(0, rewardsTypesStandardArray.Length)];
	}
}
