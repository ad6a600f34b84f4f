/*
 * Checks how the window redraws its grids for the 6x8 and 12x4 mode radios and for the compressed
 * part/playlist view, how the width slider sets column widths, that Exit writes the width to the
 * config file, and how the P3 definition and MIDI device dialogs behave. StartWithKick starts each
 * test with bank name "Intro" and a pattern named Kick at physical bank 1, track 2, pattern 11.
 * Control reads and writes go through app.Run, and ConfigValue reads back what the program wrote
 * to AppDriver.ConfigFile.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using P3Tools.P3;
using SourceGrid2;
using Button = System.Windows.Forms.Button;
using Xunit;

namespace P3Tools.Tests
{
	public class ViewsAndDevicesTests
	{
		/// <summary>
		/// p_AppSettings holds extra add elements for the appSettings section, as in the P3
		/// definitions test.
		/// </summary>
		private static AppDriver StartWithKick(string p_AppSettings = "")
		{
			return new AppDriver(p_Dir => AppDriver.WriteSp3(Path.Combine(p_Dir, "Default.sp3"),
				new string[] { "Intro" }, "Kick", AppDriver.Pattern(1, 2, 11, 1), "", AppDriver.BankFTS(3)), p_AppSettings);
		}

		/// <summary>
		/// Returns null when p_Section has no add element with the key; the same key in another
		/// section is read only by naming that section.
		/// </summary>
		private static string ConfigValue(string p_Key, string p_Section = "appSettings")
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(AppDriver.ConfigFile);
			XmlNode node = doc.SelectSingleNode("//" + p_Section + "/add[@key='" + p_Key + "']");
			return node == null ? null : node.Attributes["value"].Value;
		}

		[Fact]
		public void ModeRadiosRedrawTheGridWithThatManyBanksAndPatterns()
		{
			using (AppDriver app = StartWithKick())
			{
				Grid grid = app.Top.Grid;
				P3Pattern kick = app.Top.P3.GetPhysicalPattern(P3Seq.GetPatternId(1, 2, 11));
				// physical bank 1, track 2, pattern 11 is user bank 4 pattern 3 in 6x8 and user bank 7 pattern 3 in 12x4
				foreach (object[] mode in new object[][] { new object[] { "rdo6x8Top", 6, 8, 4 }, new object[] { "rdo12x4Top", 12, 4, 7 } })
				{
					app.Run(() => app.Part<RadioButton>((string)mode[0]).PerformClick());
					int banks = (int)mode[1], patterns = (int)mode[2], bank = (int)mode[3];
					// In 6x8 this gives 1 + 6 * 8 = 49 rows and 1 + 8 + 8 = 17 columns; in 12x4 it
					// gives 97 rows and 13 columns.
					Assert.Equal(banks, app.Top.P3.NumOfUserBanks);
					Assert.Equal(1 + banks * 8, app.Run(() => grid.RowsCount));
					Assert.Equal(1 + 8 + patterns, app.Run(() => grid.ColumnsCount));
					// Column 0 is the title and columns 1 to 8 hold the parts, so the last pattern
					// column is 8 + patterns.
					Assert.Equal("Pattern " + patterns, app.Run(() => grid[0, 8 + patterns].ToString()));
					// Row 1 + bank * 8 + track 2 and column 9 + pattern 3: row 35 in 6x8 and row
					// 59 in 12x4, both in column 12.
					Assert.Same(kick.VisualItem, app.Run(() => grid[1 + bank * 8 + 2, 9 + 3]));
					Assert.Contains("Kick", app.Run(() => kick.VisualItem.ToString()));
					// Row 8 is the last track row of bank 0, whose label begins with the bank
					// name.
					Assert.StartsWith("Intro, T8", app.Run(() => grid[8, 0].ToString()));
				}
				// The Top radios leave the bottom grid in 3x16.
				Assert.Equal(25, app.Run(() => app.Bottom.Grid.RowsCount));
			}
		}

		[Fact]
		public void PartPlaylistViewShowsOneRowPerBankAndOnlyPartColumns()
		{
			using (AppDriver app = StartWithKick())
			{
				CheckBox check = app.Part<CheckBox>("chkCompressed");
				try
				{
					app.Run(() => check.Checked = true);
					foreach (P3ControlSet set in new P3ControlSet[] { app.Top, app.Bottom })
					{
						// One header row plus one row per bank of the 3x16 layout, and the title
						// column plus the 8 part columns.
						Assert.Equal(1 + 3, app.Run(() => set.Grid.RowsCount));
						Assert.Equal(1 + 8, app.Run(() => set.Grid.ColumnsCount));
						Assert.StartsWith("Intro   [", app.Run(() => set.Grid[1, 0].ToString()));
						P3VisualItem part = set.P3.GetUserPartsPlayList(2, 5).VisualItem;
						// User bank 2, part 5 sits at row 1 + 2 and column 1 + 5 and spans a
						// single row.
						Assert.Same(part, app.Run(() => set.Grid[3, 6]));
						Assert.Equal(1, part.RowSpan);
					}
					app.Run(() => check.Checked = false);
					// Unchecking restores 1 + 3 * 8 rows and 1 + 8 + 16 columns, and parts span
					// all 8 track rows again.
					Assert.Equal(25, app.Run(() => app.Top.Grid.RowsCount));
					Assert.Equal(25, app.Run(() => app.Top.Grid.ColumnsCount));
					Assert.Equal(8, app.Top.P3.GetUserPartsPlayList(2, 5).VisualItem.RowSpan);
				}
				finally
				{
					// Unchecks the box again even when an assertion fails.
					app.Run(() => check.Checked = false);
				}
			}
		}

		[Fact]
		public void WidthSliderSetsItemColumnWidthsOfItsGridAlsoAfterRedraw()
		{
			using (AppDriver app = StartWithKick())
			{
				TrackBar slider = app.Part<TrackBar>("trkWidthTop");
				Grid top = app.Top.Grid;
				int title = app.Run(() => top.Columns[0].Width);
				int before = app.Run(() => app.Bottom.Grid.Columns[1].Width);
				// The assignment returns the value it sets, so width is the slider's maximum.
				int width = app.Run(() => slider.Value = slider.Maximum);
				// The maximum must differ from the current width, or the checks below could pass
				// unchanged.
				Assert.NotEqual(before, width);
				for (int i = 1; i < 25; i++)
					Assert.Equal(width, app.Run(() => top.Columns[i].Width));
				// The title column keeps its width, and the bottom grid keeps its width.
				Assert.Equal(title, app.Run(() => top.Columns[0].Width));
				Assert.Equal(before, app.Run(() => app.Bottom.Grid.Columns[1].Width));
				app.Run(() => app.Part<RadioButton>("rdo6x8Top").PerformClick());
				// Column 16 is a pattern column of the redrawn 6x8 grid, which keeps the slider's
				// width.
				Assert.Equal(width, app.Run(() => top.Columns[16].Width));
			}
		}

		[Fact]
		public void ExitClosesTheWindowAndWritesTheItemWidth()
		{
			using (AppDriver app = StartWithKick())
			{
				// a Width key in a section before appSettings is not the one written
				File.WriteAllText(AppDriver.ConfigFile, "<configuration><configSections><section name=\"defaults\" type=\"System.Configuration.NameValueSectionHandler\" />"
					+ "</configSections><defaults><add key=\"Width\" value=\"1\" /></defaults><appSettings /></configuration>");
				int width = app.Run(() => app.Part<TrackBar>("trkWidthTop").Value = app.Part<TrackBar>("trkWidthTop").Maximum);
				app.Run(() => app.Part<Button>("btnExit").PerformClick());
				// Polls for up to 100 * 50 ms = 5 seconds until the window has closed.
				for (int i = 0; i < 100 && !app.Form.IsDisposed; i++)
					System.Threading.Thread.Sleep(50);
				Assert.True(app.Form.IsDisposed);
				Assert.Equal(width.ToString(), ConfigValue("Width"));
				// The Width key in defaults keeps its 1, so only the appSettings key was written.
				Assert.Equal("1", ConfigValue("Width", "defaults"));
			}
		}

		[Fact]
		public void DefineP3sAddsKeepsListsAndRemovesADefinition()
		{
			// a kept definition on a port that no longer exists is reported and dropped
			using (AppDriver app = StartWithKick("<add key=\"NumOfP3s\" value=\"1\" /><add key=\"P3Name0\" value=\"Gone\" /><add key=\"P3In0\" value=\"5\" /><add key=\"P3Out0\" value=\"0\" />"))
			{
				// Opening the dialog reports the kept definition whose input port 5 no longer
				// exists.
				IAsyncResult ar = app.Begin(() => app.Call("DefineP3sDialog"));
				Assert.Equal("P3 Tools Error", app.CloseMessageBox());
				// the dialog's Load goes on once the message box's loop has ended
				while (app.Run(() => P3DefList.Instance.Contains("Gone")))
					System.Threading.Thread.Sleep(50);
				// Dropping the definition also rewrites the count in the config file.
				Assert.Equal("0", ConfigValue("NumOfP3s"));
				Form dlg = AppDriver.WaitForm(typeof(frmDefineP3s));
				// Finds a control of the dialog by its name.
				Func<string, Control> part = p_Name => (Control)AppDriver.Get(dlg, p_Name);
				Grid defs = (Grid)part("grdDefs");
				app.Run(() =>
				{
					// One port of each kind is listed, which is why port 5 was missing.
					Assert.Equal(new string[] { "P3 Stand-in In" }, Texts((ComboBox)part("cboInDevices")));
					Assert.Equal(new string[] { "P3 Stand-in Out" }, Texts((ComboBox)part("cboOutDevices")));
					Assert.Equal(1, defs.RowsCount);
					((ComboBox)part("cboInDevices")).SelectedIndex = 0;
					((ComboBox)part("cboOutDevices")).SelectedIndex = 0;
					// A name of only spaces keeps Add disabled.
					part("txtP3Name").Text = "  ";
					Assert.False(part("btnAdd").Enabled);
					part("txtP3Name").Text = "Studio";
					((Button)part("btnAdd")).PerformClick();
					Assert.Equal(2, defs.RowsCount);
					// A name equal to Studio once trimmed and ignoring case keeps Add disabled.
					part("txtP3Name").Text = " studio ";
					Assert.False(part("btnAdd").Enabled);
				});
				// Add writes the definition to the config file at once.
				Assert.Equal("1", ConfigValue("NumOfP3s"));
				Assert.Equal(new string[] { "Studio", "0", "0" }, new string[] { ConfigValue("P3Name0"), ConfigValue("P3In0"), ConfigValue("P3Out0") });
				app.Run(() => ((Button)part("btnExit")).PerformClick());
				app.End(ar);
				foreach (string combo in new string[] { "cboP3Top", "cboP3Bottom" })
					Assert.Equal(new string[] { "Studio" }, app.Run(() => Texts(app.Part<ComboBox>(combo))));
				// Reading the definitions again finds Studio alone, so Gone does not come back.
				app.Run(() => P3DefList.Instance.ReadDefinitions());
				Assert.Equal(0, P3DefList.Instance["Studio"].InDevice);
				Assert.Single(P3DefList.Instance.Keys);

				// opened again it lists the kept definition; remove deletes it
				ar = app.Begin(() => app.Call("DefineP3sDialog"));
				dlg = AppDriver.WaitForm(typeof(frmDefineP3s));
				defs = (Grid)part("grdDefs");
				app.Run(() =>
				{
					Assert.Equal("Studio", defs[1, 0].ToString());
					// Remove stays disabled until a definition row is clicked.
					Assert.False(part("btnRemove").Enabled);
					AppDriver.ClickNow(defs, defs[1, 1]);
					((Button)part("btnRemove")).PerformClick();
					// Only the header row is left.
					Assert.Equal(1, defs.RowsCount);
					((Button)part("btnExit")).PerformClick();
				});
				app.End(ar);
				Assert.Equal("0", ConfigValue("NumOfP3s"));
				Assert.Empty(app.Run(() => Texts(app.Part<ComboBox>("cboP3Top"))));

				// a remove that the config file, held open by another, can't take is reported
				ar = app.Begin(() => app.Call("DefineP3sDialog"));
				dlg = AppDriver.WaitForm(typeof(frmDefineP3s));
				defs = (Grid)part("grdDefs");
				app.Run(() =>
				{
					((ComboBox)part("cboInDevices")).SelectedIndex = ((ComboBox)part("cboOutDevices")).SelectedIndex = 0;
					part("txtP3Name").Text = "Studio";
					((Button)part("btnAdd")).PerformClick();
					AppDriver.ClickNow(defs, defs[1, 1]);
				});
				// With the config file held open for reading only, Remove cannot write it; the
				// click runs through Begin because the error box blocks it.
				using (new FileStream(AppDriver.ConfigFile, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					app.Begin(() => ((Button)part("btnRemove")).PerformClick());
					Assert.Equal("P3 Tools Error", app.CloseMessageBox());
				}
				app.Run(() => ((Button)part("btnExit")).PerformClick());
				app.End(ar);
			}
		}

		/// <summary>
		/// Turns the combo's items into strings, so that a whole list can be compared as an array.
		/// </summary>
		private static string[] Texts(ComboBox p_Combo)
		{
			string[] texts = new string[p_Combo.Items.Count];
			for (int i = 0; i < texts.Length; i++)
				texts[i] = p_Combo.Items[i].ToString();
			return texts;
		}

		[Fact]
		public void MidiDeviceDialogListsThePortsAndGivesTheChosenIds()
		{
			using (AppDriver app = StartWithKick())
			{
				app.Run(() =>
				{
					// Input id 1 and output id -1 are each out of range with one port of each
					// kind.
					Assert.Throws<ArgumentOutOfRangeException>(() => new MidiDeviceDialog(1, 0));
					Assert.Throws<ArgumentOutOfRangeException>(() => new MidiDeviceDialog(0, -1));
				});
				MidiDeviceDialog dlg = null;
				DialogResult result = DialogResult.None;
				// ShowDialog blocks, so the dialog runs through Begin, and WaitForm waits until it
				// is shown.
				IAsyncResult ar = app.Begin(() => { dlg = new MidiDeviceDialog(0, 0); result = dlg.ShowDialog(); });
				AppDriver.WaitForm(typeof(MidiDeviceDialog));
				app.Run(() =>
				{
					ComboBox inPorts = (ComboBox)AppDriver.Get(dlg, "cboInDevices"), outPorts = (ComboBox)AppDriver.Get(dlg, "cboOutDevices");
					Assert.Equal(new string[] { "P3 Stand-in In" }, Texts(inPorts));
					Assert.Equal(new string[] { "P3 Stand-in Out" }, Texts(outPorts));
					// The input port of id 0, given to the constructor, is preselected.
					Assert.Equal(0, inPorts.SelectedIndex);
					((Button)AppDriver.Get(dlg, "btnOK")).PerformClick();
				});
				app.End(ar);
				Assert.Equal(DialogResult.OK, result);
				Assert.Equal(0, dlg.InputDeviceId);
				Assert.Equal(0, dlg.OutputDeviceId);
			}
		}
	}
}
