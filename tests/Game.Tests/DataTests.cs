/*
 * Builds a tab-separated data table and saves it encrypted with the vector read from
 * ZalveTixServices' private encryptVector field. It then reloads the table through CSVDataLoader
 * to check how the loader treats sections, types and cells. Each row is a key, a type code, then
 * one value per column. The checks show that an empty cell leaves its key absent, that unknown
 * types are logged as errors, that a DAILY section's keys do not reach the actions, and that
 * decimals are read with a dot even under a comma locale.
 */
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using AvoEx;
using Xunit;

public class DataTests
{
	[Fact]
	public void aSavedTableIsParsedByTheLoadersRules()
	{
		GameRun.startCity();
		string table = string.Join("\n",
			"GLOBAL",
			"testGlobal\ti\t7",
			"testEmptyGlobal\ti\t",
			"testOddGlobal\tx\t1",
			"",
			"ACTIONS",
			"name\ts\tA\t0\tB\t\tC",
			"actions_id\ti\t0\t99\t4\t\t77",
			"actions_cost_in_game\ti\t150\t1\t\t\t1",
			"\ti\t5",
			"DIGGER",
			"name\ts\tD0\t0\tD1",
			"digger_id\ti\t0\t9\t1",
			"digger_stars_number\ti\t2\t9\t",
			"weird\tq\t1\t1\t1",
			"",
			"");
		TORVOROFilesUtils.SaveFastBinary("Digger2 - Diggers", AesEncryptor.EncryptIV(Encoding.UTF8.GetBytes(table), vector()), "data/");
		TORVOROFilesUtils.SaveFastBinary("Digger2 - World0", new byte[] { 1, 2, 3, 4, 5 }, "data/");
		// The tables are cleared first, so the counts below come only from this table.
		GameData.diggersArray.Clear();
		GameData.actionsArray.Clear();

		CSVDataLoader.loadCSVData(vector());

		Assert.Equal(7, TORVORO.data().getInt("testGlobal", 0));
		// The empty global cell leaves the key unset, so the default -1 comes back.
		Assert.Equal(-1, TORVORO.data().getInt("testEmptyGlobal", -1));
		// Of the action columns with ids 0, 99, 4, empty and 77, only two actions are kept, and
		// ids 99 and 77 are not found.
		Assert.Equal(2, GameData.actionsArray.Count);
		Assert.Null(GameData.getActionFor(99));
		Assert.Null(GameData.getActionFor(77));
		Assert.Equal((GameIds)204, GameData.getActionFor(4).type);
		// Action 4's empty cost cell leaves that key unset.
		Assert.Equal(-1, GameData.getActionFor(4).getInt("actions_cost_in_game", -1));
		Assert.Equal(2, GameData.getAllDiggersCount());
		Assert.Equal(1, GameData.getDiggerFor(1).ID);
		Assert.Equal(2, GameData.getDiggerFor(0).digger_stars_number);
		// Digger 1's empty stars cell likewise falls back to the default.
		Assert.Equal(-1, GameData.getDiggerFor(1).getInt("digger_stars_number", -1));
		Assert.Equal(11, GameData.worldPartArray.Count);
		string log = File.ReadAllText(TORVOROConst.gameSavePath + TORVOROFilesUtils.LOG_FILE);
		// Both unknown type codes, x and q, are logged with their keys, in the log's own spelling.
		Assert.Contains("E: Unsuported global type: x withKey testOddGlobal", log);
		Assert.Contains("E: Unsuported type: q withKey weird", log);
	}

	[Fact]
	public void aDailySectionIsLeftOutAndDecimalsReadWithADotOnACommaLocale()
	{
		GameRun.startCity();
		string table = string.Join("\n",
			"GLOBAL",
			"testFloatGlobal\tf\t2.5",
			"testFloatsGlobal\taf\t1.5,0.25f",
			"",
			"DAILY",
			"daily_money\tai\t10,20,30",
			"daily_diamonds\tai\t1,2,3",
			"",
			"ACTIONS",
			"name\ts\tA\tB",
			"actions_id\ti\t4\t5",
			"actions_speed\tf\t1.5\t2.25",
			"",
			"");
		TORVOROFilesUtils.SaveFastBinary("Digger2 - Diggers", AesEncryptor.EncryptIV(Encoding.UTF8.GetBytes(table), vector()), "data/");
		TORVOROFilesUtils.SaveFastBinary("Digger2 - World0", new byte[] { 1, 2, 3, 4, 5 }, "data/");
		GameData.actionsArray.Clear();

		CultureInfo culture = CultureInfo.CurrentCulture;
		// A comma-decimal culture is active only while loading and is restored in finally, even if
		// the load throws.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			CSVDataLoader.loadCSVData(vector());
		} finally {
			CultureInfo.CurrentCulture = culture;
		}

		Assert.Equal(2.5f, TORVORO.data().getFloat("testFloatGlobal", 0f));
		Assert.Equal(new float[] { 1.5f, 0.25f }, TORVORO.data().getFArray("testFloatsGlobal"));
		Assert.Equal(2, GameData.actionsArray.Count);
		Assert.Equal(2.25f, GameData.getActionFor(5).getFloat("actions_speed", 0f));
		// Keys from the DAILY section are not found on an action.
		Assert.Null(GameData.getActionFor(5).getIArray("daily_diamonds"));
	}

	private static byte[] vector()
	{
		return (byte[])typeof(ZalveTixServices).GetField("encryptVector", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}
}
