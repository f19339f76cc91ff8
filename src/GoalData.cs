/*
 * Parses a pipe-separated list of "type,value" goals into GoalData objects, one per well-formed
 * entry. Each goal's ID is the index of its segment in the split input, so skipped segments leave
 * gaps. For example, "7,10||9,4" yields IDs 0 and 2.
 */
using System;
using System.Collections;

public class GoalData
{
    public int ID;
    public GameIds type;
    public long needValue;
    public long experience;

    private GoalData(int ID, int type, long needValue)
    {
        this.ID = ID;
        this.type = (GameIds)type;
        this.needValue = needValue;
        // Every goal gets this same fixed experience value; it is not taken from the input.
        experience = 534;
    }

    public static GoalData[] create(String availableGoalsString)
    {
        String[] goals = availableGoalsString.Split('|');
        ArrayList goalList = new ArrayList();
        for (int i = 0; i < goals.Length; i++)
        {
            String[] subStirng = goals[i].Split(',');
            // Segments with fewer than two comma parts, such as the empty one left by a trailing
            // "|", are skipped. Non-numeric parts make Parse throw.
            if (subStirng == null || subStirng.Length <= 1)
            {
                continue;
            }
            GoalData goalData = new GoalData(i,
                                             Int32.Parse(subStirng[0].Trim()),
                                             Int64.Parse(subStirng[1].Trim()));
            goalList.Add(goalData);

        }

        return goalList.ToArray(typeof(GoalData)) as GoalData[];
    }


    public int getGoalValueAsID()
    {
        // Maps a type back to a plain ID by subtracting 100, so an enum value of 105 returns 5.
        return (int) type - 100;
    }
}
