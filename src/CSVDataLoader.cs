/*
 * Loads game tables from tab-separated text, preferring a decrypted local copy under data/ and
 * otherwise the bundled Resources asset. loadData walks the digger sheet in sections, each opened
 * by a key line (GLOBAL, ACTIONS, DIGGER, REWARDS, DAILY) and closed by a line whose first cell is
 * empty. GLOBAL rows go straight into TORVORO.data(). Rows of other sections collect in tempData
 * and are parsed into GameData lists when their section closes. loadWorldData reads the rows after
 * a WT marker into GameData.worldPartArray.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;
using AvoEx;
using TORVOROInterfaces;

public class CSVDataLoader
{
	/// <summary>
	/// Rows of the open section, one array per line: column 0 is the key, column 1 the type code,
	/// and each column from 2 one item's value.
	/// </summary>
	private List<string[]> tempData;

	/// <summary>
	/// Each failure step (no saved file, a null read, a null decrypt) falls back to the same
	/// Resources text, so the bundled data is used whenever the local copy cannot be read.
	/// </summary>
	protected static string checkAndLoadFileFromLocal(string fileName, byte[] vector)
	{
		if(!TORVOROFilesUtils.ExistSave(fileName, "data/"))
		{
			TextAsset textForUse = (TextAsset)Resources.Load("Data/" + fileName);
			return textForUse.text;
		}
		
		byte[] loadedData = TORVOROFilesUtils.LoadFastBinary(fileName, "data/");
		
		if(loadedData == null)
		{
			TextAsset textForUse = (TextAsset)Resources.Load("Data/" + fileName);
			return textForUse.text;
		}

		loadedData = AvoEx.AesEncryptor.DecryptIV(loadedData, vector);

		if(loadedData == null)
		{
			TextAsset textForUse = (TextAsset)Resources.Load("Data/" + fileName);
			return textForUse.text;
		}

		return System.Text.Encoding.UTF8.GetString(loadedData);
	}

	public static void loadCSVData(byte[] vector)
	{
		CSVDataLoader loader = new CSVDataLoader();
		loader.loadData(checkAndLoadFileFromLocal("Digger2 - Diggers", vector));
		loader.loadWorldData(checkAndLoadFileFromLocal("Digger2 - World0", vector));
	}
	
	public void loadData(string loadedAsset)
	{		
		if(loadedAsset == null)
            return;
		
		long beginTime = TORVOROUtils.getTimeInMiliseconds();
		
		CSVData loadingData = CSVData.None;
		
		// Splits on CRLF first; if that gives one line or an empty first line, the text is split
		// again on LF alone.
		string[] lines = loadedAsset.Split(new string[]{"\r\n"}, System.StringSplitOptions.None);
		
		if(lines == null || lines.Length <= 1 || lines[0].Length == 0)
			lines = loadedAsset.Split(new string[]{"\n"}, System.StringSplitOptions.None);
			
		for(int lineIndex = 0; lineIndex < lines.Length; ++lineIndex)
		{
			string[] cells = lines[lineIndex].Split('\t');
			
			int keySize = cells[0].Length;
			// An empty key cell closes the open section and runs its parser; DAILY rows are
			// collected but then dropped.
			if(keySize == 0 && loadingData != CSVData.None)
			{
				switch(loadingData)
				{
					case CSVData.Actions:
						parseActions();
						break;
					
					case CSVData.Diggers:
						parseDiggers();
						break;
						
					case CSVData.Rewards:
						parseRewards();
						break;

					case CSVData.Daily:
						this.tempData = null;
						break;
				}
				
				loadingData = CSVData.None;
			}
			else if(keySize >= 1)
			{
				if(loadingData == CSVData.None)
				{
					string key = cells[0];

					if(key == "GLOBAL")
						loadingData = CSVData.Global;
					else if(key == "ACTIONS")
						loadingData = CSVData.Actions;
					else if(key == "DIGGER")
						loadingData = CSVData.Diggers;
					else if(key == "REWARDS")
						loadingData = CSVData.Rewards;
					else if(key == "DAILY")
						loadingData = CSVData.Daily;
                }
				else if(loadingData == CSVData.Global)
				{
					// Global rows are laid out as key, type, value, hence cells[2] goes in as the
					// value and cells[1] as the type.
					parseGlobalData(cells[0], cells[2],cells[1]);
				}
				else
				{
					addToTemp(cells);
				}
			}
		}
		
		long endTime = TORVOROUtils.getTimeInMiliseconds();
		TORVOROBaseAbstract.i("Digger parsing time: " + (endTime - beginTime));
	}

	/// <summary>
	/// Uses only the first two collected rows: row 0 holds diamonds and row 1 golds, and each
	/// column from 2 on is a comma list of at least 18 ints. Each column becomes 18 RewardData
	/// entries for days 1 to 18.
	/// </summary>
	private void parseRewards ()
	{
		int dataSize = this.tempData[0].Length;

		for(int i = 2; i < dataSize; ++i)
		{
			if(i > 1 && this.tempData[0][i].Length == 0)
				break;
			
			List<RewardData> listOfData = new List<RewardData>();

			string keyDiamond = tempData[0][0];
			int[] dataDiamonds = toInt(tempData[0][i]);

			string keyGolds = tempData[1][0];
			int[] dataGolds = toInt(tempData[1][i]);

			for(int k = 0; k < 18; ++k)
			{
				RewardData newData = new RewardData();
				newData.addInt("day", k+1);
				newData.addInt(keyDiamond, dataDiamonds[k]);
				newData.addInt(keyGolds, dataGolds[k]);
				listOfData.Add(newData);
			}
			
			GameData.rewardsArray.Add(listOfData);
		}
		
		this.tempData.Clear();
	}
	
	private void parseDiggers()
	{
		int dataSize = this.tempData[0].Length;
		
		for(int i = 2; i < dataSize; ++i)
		{
			DiggerData data = new DiggerData();

			// Each column from 2 on is one item. An empty first-row cell ends the scan, and a
			// first-row value of "0" skips that column.
			if(this.tempData[0][i].Length == 0)
				break;

			if(this.tempData[0][i] == "0")
				continue;

			// Row 0 serves only as the presence flag above; fields come from row 1 onward.
			for(int k = 1; k < this.tempData.Count; ++k)
			{
				string key = this.tempData[k][0];
				string type = this.tempData[k][1];
				string value = this.tempData[k][i];

				addFromCSV(key, value, type, data);
			}

			GameData.diggersArray.Add(data);
		}

		this.tempData.Clear();
	}
	
	private void addToTemp(string[] value)
	{
		if(this.tempData == null)
			this.tempData = new List<string[]>();
		
		this.tempData.Add(value);
	}
	
	private void parseActions()
	{
		int dataSize = this.tempData[0].Length;

		for(int i = 2; i < dataSize; ++i)
		{
			ActionData data = new ActionData();

			if(this.tempData[0][i].Length == 0)
				break;

			if(this.tempData[0][i] == "0")
				continue;

			for(int k = 1; k < this.tempData.Count; ++k)
			{
				string key = this.tempData[k][0];
				string type = this.tempData[k][1];
				string value = this.tempData[k][i];
				
				addFromCSV(key, value, type, data);
			}

			// For example, ID 3 becomes GameIds 203.
			data.type = (GameIds)(data.ID + 200);//SET id(wich is a int) to data.type
			GameData.actionsArray.Add(data);
		}
		
		this.tempData.Clear();
	}
	
	/// <summary>
	/// An empty value is skipped with a warning, leaving the item without that key, and an unknown
	/// type code is logged as an error and skipped. Floats parse with the invariant culture, so
	/// "1.5" reads the same on any device.
	/// </summary>
	private void addFromCSV(string key, string value, string type,TORVOROInterfaceData whereAdd)
	{
		if(value.Length == 0)
		{
			TORVOROBaseAbstract.w("Skiping specyfic: " + key + " is empty");
			return;
		}
		if(type == "a" || type == "ai")
		{
			whereAdd.addIArray(key, toInt(value));
		}
		else if(type == "af")
		{
			whereAdd.addFArray(key, toFloat(value));
		}
		else if(type == "i")
		{
			whereAdd.addInt(key, int.Parse(value));
		}
		else if(type == "f")
		{
			whereAdd.addFloat(key, float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
		}
		else if(type == "s")
		{
			whereAdd.addString(key, value);
		}
		else
		{
			TORVOROBaseAbstract.e("Unsuported type: " + type + " withKey " + key);
        }
    }
    
    /// <summary>
    /// Same type codes as addFromCSV, but the values go to the shared TORVORO.data() store rather
    /// than to an item.
    /// </summary>
    private void parseGlobalData(string key, string value, string type)
	{
		if(value.Length == 0)
		{
			TORVOROBaseAbstract.w("Skiping global: " + key + " is empty");
			return;
		}
		if(type == "a" || type == "ai")
		{
            TORVORO.data().addIArray(key, toInt(value));
		}
		else if(type == "i")
		{
			TORVORO.data().addInt(key, int.Parse(value));
		}
		else if(type == "f")
		{
			TORVORO.data().addFloat(key, float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
		}
		else if(type == "af")
		{
			TORVORO.data().addFArray(key, toFloat(value));
		}
		else if(type == "s")
		{
			TORVORO.data().addString(key, value);
		}
		else
		{
			TORVOROBaseAbstract.e("Unsuported global type: " + type + " withKey " + key);
        }
    }

	public void loadWorldData(string loadedAsset)
	{
		if(loadedAsset == null)
			return;
		
		// The list is replaced on every call, so world rows from an earlier load are dropped.
		GameData.worldPartArray = new List<WorldData>();
		
		long beginTime = TORVOROUtils.getTimeInMiliseconds();
		CSVData loadingData = CSVData.None;
		
		
		string[] lines = loadedAsset.Split(new string[]{"\r\n"}, System.StringSplitOptions.None);
		if(lines == null || lines.Length <= 1 || lines[0].Length == 0)
			lines = loadedAsset.Split(new string[]{"\n"}, System.StringSplitOptions.None);
		
		for(int lineIndex = 0; lineIndex < lines.Length; ++lineIndex)
		{
			string[] cells = lines[lineIndex].Split('\t');

			if(cells[0].Length == 0)
				continue;
			
			// Only WT switches into world rows, and no later marker switches back out.
			if(cells[2].Length == 0 && cells[3].Length == 0)//IF only first data is gone that means empty becouse we start at 0 from diger code
			{
				if(cells[0] == "WT")//And that mean a flag has change
				{
					loadingData = CSVData.WorldTypes;
				}
				continue;
			}
			else if(loadingData == CSVData.WorldTypes)
			{
				// Columns 0 to 4 are required; columns 5 to 7 are passed as null when the row is
				// shorter.
				WorldData data = new WorldData(int.Parse(cells[0]) ,cells[1],cells[2],cells[3],
				                               cells[4],
				                               cells.Length >= 6 ? cells[5] : null,
				                               cells.Length >= 7 ? cells[6] : null,
				                               cells.Length >= 8 ? cells[7] : null);

				if(data != null)
					GameData.worldPartArray.Add(data);				
			}
		}
		
		long endTime = TORVOROUtils.getTimeInMiliseconds();
		TORVOROBaseAbstract.i("World time: " + (endTime - beginTime));
	}

	private int[] toInt(string dataInput)
	{
		// For example "1,2,3" gives {1,2,3}; an empty or non-numeric item makes int.Parse throw.
		string[] split = dataInput.Split(',');
		int[] values = new int[split.Length];
		
		for(int i = 0; i < split.Length; ++i)
		{
			values[i] = int.Parse(split[i]);
		}
		
		return values;
	}
	
	private bool[] toBool(string dataInput)
	{
		string[] split = dataInput.Split(',');
		bool[] values = new bool[split.Length];
		
		for(int i = 0; i < split.Length; ++i)
		{
			// Only an exact "1" is true; "true" or " 1" give false.
			if(split[i] == "1")
				values[i] = true;
			else
				values[i] = false;
		}
		
		return values;
	}
	
	private long[] toLong(string dataInput)
	{
		string[] split = dataInput.Split(',');
		long[] values = new long[split.Length];
		
		for(int i = 0; i < split.Length; ++i)
		{
			values[i] = long.Parse(split[i]);
		}
		
		return values;
	}
	
	private float[] toFloat(string dataInput)
	{
		string[] split = dataInput.Split(',');
		float[] values = new float[split.Length];
		
		for(int i = 0; i < split.Length; ++i)
		{
			// A trailing "f" is removed, so "1.5f" parses as 1.5. Parsing takes the dot as the
			// decimal separator whatever the device's culture.
			values[i] = float.Parse(split[i].Replace("f",string.Empty), System.Globalization.CultureInfo.InvariantCulture);
		}
		
		return values;
	}
}
