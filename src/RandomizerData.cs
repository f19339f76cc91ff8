using System;
using System.Collections.Generic;

/// <summary>
/// One entry a world part can place on its map: the cell value, its chance in percent and the depth
/// range, bounds excluded, where it may appear.
/// </summary>
public class RandomizerData
{
	public int typeOfDataForMap;
	public bool isMineral;
	public float avabilityPercent;
	public int fromDepth;
	public int toDepth;

	/// <summary>
	/// Parses "type,percent,fromDepth,toDepth|..."; null or empty gives an empty array.
	/// </summary>
	public static RandomizerData[] create(string entries)
	{
		List<RandomizerData> list = new List<RandomizerData>();
		if (String.IsNullOrEmpty(entries))
		{
			return list.ToArray();
		}
		string[] items = entries.Split('|');
		for (int i = 0; i < items.Length; i++)
		{
			string[] parts = items[i].Split(',');
			if (parts.Length < 4)
			{
				continue;
			}
			RandomizerData rd = new RandomizerData();
			rd.typeOfDataForMap = int.Parse(parts[0].Trim());
			rd.isMineral = rd.typeOfDataForMap <= (int)MineralType.Mineral_30;
			rd.avabilityPercent = float.Parse(parts[1].Trim(), System.Globalization.CultureInfo.InvariantCulture);
			rd.fromDepth = int.Parse(parts[2].Trim());
			rd.toDepth = int.Parse(parts[3].Trim());
			list.Add(rd);
		}
		return list.ToArray();
	}
}
