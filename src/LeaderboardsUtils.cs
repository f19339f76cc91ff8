/*
 * Limits leaderboard submissions to one batch per two-minute window and sends three scores in
 * sequence. update checks and refreshes a minute timestamp kept in PlayerPrefs. It then submits
 * experience, diamonds and found minerals, starting each submission from the previous one's
 * completion callback. The callbacks are also stored in static fields.
 */
using UnityEngine;

public class LeaderboardsUtils
{
	static DelegateOnFinishAction doLBSkiF;
	static DelegateOnFinishAction doDiamondsF;
	static DelegateOnFinishAction doMinF;

	public LeaderboardsUtils ()
	{

	}

	static long getLastLeaderboardsUpdateInMinutes() {
		// The default of 0 makes the first difference equal to the full current minute count, so
		// the first call passes.
		return (long)PlayerPrefs.GetFloat("getLastLeaderboardsUpdateInMinutes", 0f);
	}

	static bool canUpdateLeaderboards() {
		long lastLBUpdateInMinutes = getLastLeaderboardsUpdateInMinutes();
		long curTimeInMinutes = TORVOROUtils.getTimeInMinutes();
		long diff = curTimeInMinutes - lastLBUpdateInMinutes;

		TORVOROBaseAbstract.i("Last leaderboards update time in m: " + diff);

		// Example: last update 1000, now 1002 gives diff 2, so it skips; at 1003 it proceeds. A
		// negative difference also skips.
		if (diff <= 2)
		{
			TORVOROBaseAbstract.i("Skip leaderboards updates");
			return false;
		}

		// The timestamp is saved before any score is sent, so calls inside the window are skipped
		// whether or not the submissions finish.
		PlayerPrefs.SetFloat("getLastLeaderboardsUpdateInMinutes", curTimeInMinutes);
		PlayerPrefs.Save();

		return true;
	}

	public static void update()
	{
		if (!canUpdateLeaderboards())
			return;

		TORVOROBaseAbstract.i("Updating leaderboards...");

        // SKI
        TORVOROBaseAbstract.d("Leaderboards sending " + GameCenter.skiLeaderboardsTable[0] + "...");
        // Tables are sent in index order 0, 2, 1; a later score is sent only if the earlier
        // callback fires.
        GC.get().submitScoreFor(GameCenter.skiLeaderboardsTable[0], GC.game().userExp, 
    			doLBSkiF = (returnData1) => {

            TORVOROBaseAbstract.d("Leaderboards sending " + GameCenter.skiLeaderboardsTable[2] + "...");
            GC.get().submitScoreFor(GameCenter.skiLeaderboardsTable[2], GC.game().diamonds, 
                doDiamondsF = (returnData2) =>
            {
                TORVOROBaseAbstract.d("Leaderboards sending " + GameCenter.skiLeaderboardsTable[1] + "...");
                GC.get().submitScoreFor(GameCenter.skiLeaderboardsTable[1], GC.game().foundMinerals,
                    doMinF = (returnData3) => {
                        TORVOROBaseAbstract.i("Finished sending all leaderboards");
                    } );

            } );


   		} );
	}
}
