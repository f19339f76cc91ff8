/*
 * Splits a pipe-separated list of "type,value[,desc]" entries into TypeValueData objects, with one
 * array slot for each segment. Unlike GoalData.create, nothing is skipped: a segment without a
 * second comma part makes the parse throw. For example, "3,10,gold|4,2" gives two entries, and the
 * second one has an empty desc.
 */
using System;

public class TypeValueData
{
    public	GameIds	type;
    public	long	needValue;
    public  String  desc;

    private TypeValueData(int type, long needValue, String desc = "")
    {
        this.desc = desc;
        this.type = (GameIds) type;
        this.needValue = needValue;
    }


    public static TypeValueData[] create(String requirementsOrMissionsOrRewards)
    {
        String[] reqs = requirementsOrMissionsOrRewards.Split('|');
        if (reqs == null)
        {
            return null;
        }

        TypeValueData[] typeValues = new TypeValueData[reqs.Length];
        for (int i = 0; i < reqs.Length; i++)
        {
            String[] subStirng = reqs[i].Split(',');
            // Any parts after the third are ignored, and a missing third part leaves desc as
            // String.Empty.
            if (subStirng.Length >= 3)
            {
                typeValues[i] = new TypeValueData(Int32.Parse(subStirng[0]), Int64.Parse(subStirng[1]), subStirng[2]);
            }
            else
            {
                typeValues[i] = new TypeValueData(Int32.Parse(subStirng[0]), Int64.Parse(subStirng[1]), String.Empty);
            }
        }

        return typeValues;
    }
}
