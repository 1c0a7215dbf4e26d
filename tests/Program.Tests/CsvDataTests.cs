/*
 * Builds two CSV tables one after the other, then reads cells from each by row id and column name.
 */
using Xunit;

public class CsvDataTests
{
	[Fact]
	public void ARowOfAnEarlierTableReadsItsOwnColumns()
	{
		CSVData games = new CSVData("Games", true, "title\ncomment\nid,name,lines\n3211,Pirate,25\n");
		CSVData odds = new CSVData("Odds", true, "title\ncomment\nid,x3,x4,x5\n1,5,20,100\n");

		// The first table is read only after the second is built, so it must still answer with its
		// own columns.
		Assert.Equal(("Pirate", "25"), (games["3211"]["name"], games["3211"]["lines"]));
		Assert.Equal("100", odds["1"]["x5"]);
	}
}
