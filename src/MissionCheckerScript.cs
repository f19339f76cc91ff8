/*
 * Answers the task-checker interface with fixed results: collect-and-achieve and reward checks
 * fail, and unlock checks pass. It also builds task lists by keeping only the available tasks.
 */
using UnityEngine;
using System.Collections;

public class MissionCheckerScript : TORVOROTaskCheckerInterface
{
    bool TORVOROTaskCheckerInterface.checkTaskForCollectAndAchieve (TORVOROTask task, byte taskWhatNeed, short taskHowMuch)
    {
        TORVOROBaseAbstract.w("checkTaskForCollectAndAchieve");
        return false;
    }

    bool TORVOROTaskCheckerInterface.checkTaskForRewards (TORVOROTask task, byte taskWhatNeed)
    {
        TORVOROBaseAbstract.w("checkTaskForRewards");
        return false;
    }

    bool TORVOROTaskCheckerInterface.checkTaskForUnlock (TORVOROTask task, byte taskWhatNeed)
    {
        TORVOROBaseAbstract.w("checkTaskForUnlock");
        return true;
    }

    /// <summary>
    /// The type argument is ignored, and input order is kept. Each entry is cast to TORVOROTask, so
    /// a non-task entry throws InvalidCastException.
    /// </summary>
    ArrayList TORVOROTaskCheckerInterface.getTaskListFor (ArrayList fullTaskList, int type)
    {
        ArrayList res = new ArrayList();

        for (int i = 0; i < fullTaskList.Count; i++) {
            TORVOROTask task = (TORVOROTask)fullTaskList[i];

            if (task.isAvailable() == true)
                res.Add (task);
        }

        return res;
    }
}
