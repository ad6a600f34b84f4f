/*
 * Starts the program with a Default.sp3 holding one bank name, one pattern and one part/playlist,
 * then checks the LCD title and that both grids hold the same loaded items, drawn in the 3x16
 * layout.
 */
using System.IO;
using P3Tools.P3;
using SourceGrid2;
using Xunit;

namespace P3Tools.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartLoadsDefaultSp3IntoBothGridsDrawnFor3x16()
		{
			using (AppDriver app = new AppDriver(p_Dir => AppDriver.WriteSp3(Path.Combine(p_Dir, "Default.sp3"),
				new string[] { "Intro" }, "Kick", AppDriver.Pattern(1, 2, 3, 1), "", AppDriver.PartPlaylist(5, 2))))
			{
				Assert.StartsWith("P3Tools - P3 Sequencer Toolkit 1.08f", app.Lcd.Trim());
				foreach (P3ControlSet set in new P3ControlSet[] { app.Top, app.Bottom })
				{
					Grid grid = set.Grid;
					// 25 rows are one header row plus 3 banks of 8 tracks.
					Assert.Equal(25, app.Run(() => grid.RowsCount));
					// One title column, 8 part columns and 16 pattern columns.
					Assert.Equal(1 + 8 + 16, app.Run(() => grid.ColumnsCount));
					P3Pattern pattern = set.P3.GetPhysicalPattern(P3Seq.GetPatternId(1, 2, 3));
					Assert.Equal("Kick", pattern.Name);
					Assert.Equal(AppDriver.Hex(AppDriver.Pattern(1, 2, 3, 1)), AppDriver.Hex(pattern.DataSysEx));
					Assert.NotNull(set.P3.GetUserPartsPlayList(5).DataSysEx);
					Assert.Equal("Intro", set.P3.GetBankFTS().GetBankName(0));
					Assert.Contains("Kick", app.Run(() => pattern.VisualItem.ToString()));
				}
			}
		}
	}
}
