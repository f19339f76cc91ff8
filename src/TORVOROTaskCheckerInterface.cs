using System.Collections;

/// <summary>
/// The game's rules for its missions, handed to TORVORO through taskCheckerInterface().
/// </summary>
public interface TORVOROTaskCheckerInterface
{
	bool checkTaskForCollectAndAchieve(TORVOROTask task, byte taskWhatNeed, short taskHowMuch);
	bool checkTaskForRewards(TORVOROTask task, byte taskWhatNeed);
	bool checkTaskForUnlock(TORVOROTask task, byte taskWhatNeed);
	ArrayList getTaskListFor(ArrayList fullTaskList, int type);
}
