using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

public class ConfigTablesTest
{
	static int Rows(string file)
	{
		// Counts data rows under the header. Trim drops a trailing newline first, so "h\na\nb\n"
		// gives 2.
		return File.ReadAllText("Assets/csv/" + file + ".csv").Trim().Split('\n').Length - 1;
	}

	[Fact]
	public void CSVDataWakesWithTheRowsOfItsFiles()
	{
		Game.Start();
		CSVData d = Singleton<CSVData>.Instance;
		Assert.Equal(Rows("level"), d.levelData.Length);
		Assert.Equal(50, d.levelData.Length);
		Assert.Equal(Rows("teammember"), d.teamMemberData.Length);
		Assert.Equal(Rows("playerlevel"), d.playerLevelData.Length);
		Assert.Equal(Rows("quest-weekly"), d.questWeeklyData.Length);
		Assert.Equal(Rows("equip_car"), d.carItemData.Length);
		Assert.Equal(File.ReadAllLines("Assets/csv/chapter.csv")[1].Split(',')[0], d.chapterData[0].title);

		// a phone set to a language that writes decimals with a comma reads the same numbers
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Assert.Equal(0.9f, ChapterData.LoadData()[0].color_r); }
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void CSVReaderCellRules()
	{
		Assert.Equal(new[] { "a", "1,2", "" , "say \"hi\"", "b" },
			CSVReader.AddNewDataLine("a,\"1,2\",,\"say \"\"hi\"\"\",b"));
		Assert.Equal(new[] { 1, 2 }, CSVReader.StringToInts("1,2"));
		// An unclosed quote throws.
		Assert.Throws<System.Exception>(() => CSVReader.AddNewDataLine("a,\"open,b"));

		// a row with more cells than its header keeps the cells that have a column
		string file = Path.Combine(Path.GetTempPath(), "carsoccer-" + System.Guid.NewGuid().ToString("N") + ".csv");
		// Two header columns and three cells: the empty third cell has no column.
		File.WriteAllText(file, "title,gold\nRookie Road,3,\n");
		ChapterData row = (ChapterData)CSVReader.GetObects(typeof(ChapterData), file).GetValue(0);
		Assert.Equal(3, row.gold);
	}
}
