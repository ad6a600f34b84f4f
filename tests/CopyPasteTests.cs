/*
 * Tests copy, paste, drag-and-drop and naming of patterns, parts/playlists and banks between the
 * program's top and bottom grids, and drives the running form through AppDriver. Each form test
 * loads the same memory through Start, selects an item with Click and fires a menu item by name;
 * Menu returns false where that item is not offered. Packets are compared as hex against Pattern,
 * which builds the expected packet from the target's physical bank, track and pattern and the
 * source's seed. Pat looks slots up in the grid's current bank mode, so its results depend on
 * which mode radio button was set before the call. The last test calls IsPastableIntoThis directly
 * on new P3Seq objects, without a form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using P3Tools.P3;
using SourceGrid2;
using Xunit;

namespace P3Tools.Tests
{
	public class CopyPasteTests
	{
		/// <summary>
		/// Both grids load a memory with the configuration, bank BPMs, patterns (physical bank/track/pattern)
		/// 0/0/0 "Kick", 0/0/1 "Snare", 0/1/0 "Hat", 1/0/4 "Bass" (user bank 4 in 12x4) and part/playlist 0
		/// "Verse". Banks, tracks and patterns below count from 0.
		/// </summary>
		private static AppDriver Start(string p_AppSettings = "")
		{
			// Each seed gives a pattern different data, so a pasted packet shows which source it
			// came from: Kick 2, Snare 3, Hat 4, Bass 7.
			return new AppDriver(p_Dir => AppDriver.WriteSp3(Path.Combine(p_Dir, "Default.sp3"), null,
				"", AppDriver.Config(1), "", AppDriver.BankFTS(6), "Kick", AppDriver.Pattern(0, 0, 0, 2),
				"Snare", AppDriver.Pattern(0, 0, 1, 3), "Hat", AppDriver.Pattern(0, 1, 0, 4),
				"Bass", AppDriver.Pattern(1, 0, 4, 7), "Verse", AppDriver.PartPlaylist(0, 8)), p_AppSettings);
		}

		/// <summary>The pattern of this user bank, track and pattern in the set's current mode.</summary>
		private static P3Pattern Pat(P3ControlSet p_Set, int p_Bank, int p_Track, int p_Pattern)
		{
			foreach (P3Pattern p in p_Set.P3.GetAllUTrackPatterns(p_Bank, p_Track))
				if (p.UPattern == p_Pattern)
					return p;
			// An empty user track still yields its slots, so null here means the pattern number is
			// outside the track in this mode.
			return null;
		}

		private static string Hex(P3BasicItem p_Item)
		{
			return AppDriver.Hex(p_Item.DataSysEx);
		}

		/// <summary>
		/// The expected packet for a paste keeps the source's seed but carries the target's ids, so
		/// a paste that did not rewrite the ids fails this comparison.
		/// </summary>
		private static string Pattern(int p_PBank, int p_Track, int p_Pattern, int p_Seed)
		{
			return AppDriver.Hex(AppDriver.Pattern(p_PBank, p_Track, p_Pattern, p_Seed));
		}

		[Fact]
		public void CopyPasteItemTrackBankAndAllFillMatchingSlotsOfEitherGrid()
		{
			using (AppDriver app = Start())
			{
				P3ControlSet top = app.Top, bottom = app.Bottom;
				// Item: a pattern and a part/playlist into empty slots of the other grid, under their own ids
				app.Click(top, Pat(top, 0, 0, 0));
				Assert.True(app.Menu("mnuCopyItem"));
				app.Click(bottom, Pat(bottom, 2, 5, 7));
				Assert.True(app.Menu("mnuPasteItem"));
				// Kick's seed 2 under the target's ids 2/5/7, with the bottom grid still in its
				// first mode, where user and physical numbers agree.
				Assert.Equal(Pattern(2, 5, 7, 2), Hex(Pat(bottom, 2, 5, 7)));
				Assert.Equal("Kick", app.Run(() => Pat(bottom, 2, 5, 7).VisualItem.ToString()));
				app.Click(top, top.P3.GetUserPartsPlayList(0));
				Assert.True(app.Menu("mnuCopyItem"));
				app.Click(bottom, bottom.P3.GetUserPartsPlayList(1, 3));
				Assert.True(app.Menu("mnuPasteItem"));
				// The part/playlist picked as (1, 3) is read back as number 11, and the packet
				// carries 11 as its id and Verse's seed 8.
				Assert.Equal(AppDriver.Hex(AppDriver.PartPlaylist(11, 8)), Hex(bottom.P3.GetUserPartsPlayList(11)));
				Assert.EndsWith(": Verse", app.Run(() => bottom.P3.GetUserPartsPlayList(11).VisualItem.ToString()));
				// Track: bank 0, track 0 into the empty bank 1, track 3 of the other grid
				app.Click(top, Pat(top, 0, 0, 5));
				Assert.True(app.Menu("mnuCopyTrack"));
				app.Click(bottom, Pat(bottom, 1, 3, 9));
				Assert.True(app.Menu("mnuPasteTrack"));
				Assert.Equal(Pattern(1, 3, 0, 2), Hex(Pat(bottom, 1, 3, 0)));
				Assert.Equal(Pattern(1, 3, 1, 3), Hex(Pat(bottom, 1, 3, 1)));
				Assert.Equal("Snare", Pat(bottom, 1, 3, 1).Name);
				// Pattern 2 of the source track is empty, so the same slot of the target stays
				// without data.
				Assert.Null(Pat(bottom, 1, 3, 2).DataSysEx);
				// Bank, in 12x4: bank 0 into bank 5 (physical bank 2, patterns 4 to 7), parts/playlists too
				app.Run(() => app.Part<RadioButton>("rdo12x4Top").Checked = true);
				app.Click(top, Pat(top, 0, 1, 0));
				Assert.True(app.Menu("mnuCopyBank"));
				app.Click(top, Pat(top, 5, 6, 3));
				Assert.True(app.Menu("mnuPasteBank"));
				// Hat, at user 0/1/0, lands at physical 2/1/4 with seed 4 on the next line.
				Assert.Equal(Pattern(2, 0, 4, 2), Hex(Pat(top, 5, 0, 0)));
				Assert.Equal(Pattern(2, 1, 4, 4), Hex(Pat(top, 5, 1, 0)));
				Assert.Equal("Hat", Pat(top, 5, 1, 0).Name);
				// The assertion expects the bank's part/playlist 0 to arrive as number 40.
				Assert.Equal(AppDriver.Hex(AppDriver.PartPlaylist(40, 8)), Hex(top.P3.GetUserPartsPlayList(40)));
				Assert.Null(Pat(top, 5, 0, 2).DataSysEx);
				// All: every item of the top, in 12x4, into the bottom, in 3x16
				app.Click(top, Pat(top, 1, 1, 1));
				Assert.True(app.Menu("mnuCopyAll"));
				app.Click(bottom, Pat(bottom, 0, 7, 0));
				Assert.True(app.Menu("mnuPasteAll"));
				// Both lists are built and sorted in the same way, so index i pairs the same item
				// of each grid; only items holding data in the top are compared, across the
				// different bank modes.
				ArrayList from = AllItems(top.P3), to = AllItems(bottom.P3);
				for (int i = 0; i < from.Count; i++)
					if (((P3BasicItem)from[i]).DataSysEx != null)
					{
						Assert.Equal(Hex((P3BasicItem)from[i]), Hex((P3BasicItem)to[i]));
						Assert.Equal(((P3BasicItem)from[i]).Name, ((P3BasicItem)to[i]).Name);
					}
			}
		}

		private static ArrayList AllItems(P3Seq p_P3)
		{
			ArrayList items = p_P3.GetAllPatterns();
			items.AddRange(p_P3.GetAllPartsPlaylists(false));
			items.Add(p_P3.GetConfig());
			items.Add(p_P3.GetBankFTS());
			// Patterns, parts/playlists, the configuration and the bank FTS item go into one list,
			// so a single sort gives both grids the same order.
			items.Sort();
			return items;
		}

		[Fact]
		public void PasteBankCopiesTheUserBanksMidiChannels()
		{
			using (AppDriver app = Start())
			{
				P3ControlSet top = app.Top, bottom = app.Bottom;
				// Config(9) gives the bottom grid MIDI channels that differ from the top's
				// Config(1).
				app.Run(() => bottom.P3.GetConfig().DataSysEx = AppDriver.Config(9));
				// 12x4: bank 4 lies in physical bank 1, whose bank 1 channels differ
				app.Run(() => app.Part<RadioButton>("rdo12x4Top").Checked = true);
				app.Click(top, Pat(top, 4, 0, 0));
				Assert.True(app.Menu("mnuCopyBank"));
				app.Click(bottom, Pat(bottom, 1, 5, 5));
				Assert.True(app.Menu("mnuPasteBank"));
				Assert.Equal(Pattern(1, 0, 0, 7), Hex(Pat(bottom, 1, 0, 0)));
				// Bank 4's channels arrive in bank 1 of the bottom grid.
				Assert.Equal(top.P3.GetConfig().GetBanksMidiChannels(4), bottom.P3.GetConfig().GetBanksMidiChannels(1));
				// The channels therefore came from user bank 4, not from physical bank 1, which
				// top bank 1 also uses in 12x4.
				Assert.NotEqual(top.P3.GetConfig().GetBanksMidiChannels(1), bottom.P3.GetConfig().GetBanksMidiChannels(1));
				// 6x8: banks 0 and 3 share physical bank 0, yet are two banks
				app.Run(() => app.Part<RadioButton>("rdo6x8Top").Checked = true);
				app.Click(top, Pat(top, 0, 1, 0));
				Assert.True(app.Menu("mnuCopyBank"));
				app.Click(top, Pat(top, 0, 2, 2));
				// Bank 0 is the copy's own source bank, so paste is refused there even though bank
				// 3 lies in the same physical bank.
				Assert.False(app.Menu("mnuPasteBank"));
				app.Click(top, Pat(top, 3, 2, 2));
				Assert.True(app.Menu("mnuPasteBank"));
				// Hat from bank 0 lands in bank 3, at physical pattern 8 of physical bank 0.
				Assert.Equal(Pattern(0, 1, 8, 4), Hex(Pat(top, 3, 1, 0)));
				Assert.Equal(top.P3.GetConfig().GetBanksMidiChannels(0), top.P3.GetConfig().GetBanksMidiChannels(3));
			}
		}

		[Fact]
		public void PasteIsNotOfferedWhereTheCopyCameFromNorWithNothingSelected()
		{
			using (AppDriver app = Start())
			{
				P3ControlSet top = app.Top;
				app.Run(() => app.Part<RadioButton>("rdo12x4Top").Checked = true);
				P3Pattern bass = Pat(top, 4, 0, 0);
				string[] copies = { "Item", "Track", "Bank", "All" };
				// Each source lies inside the copied unit: the same pattern, track 0 of bank 4,
				// bank 4, and anywhere for All.
				P3Pattern[] sources = { bass, Pat(top, 4, 0, 3), Pat(top, 4, 5, 1), Pat(top, 0, 2, 2) };
				for (int i = 0; i < copies.Length; i++)
				{
					app.Click(top, bass);
					Assert.True(app.Menu("mnuCopy" + copies[i]));
					app.Click(top, sources[i]);
					Assert.False(app.Menu("mnuPaste" + copies[i]));
				}
				// bank 1, track 0 shares bank 4's physical bank and track, yet is another track
				app.Click(top, bass);
				Assert.True(app.Menu("mnuCopyTrack"));
				// In 12x4 user bank 1 uses physical bank 1, patterns 0 to 3, and Bass sits at
				// pattern 4 of that track, so Bass's seed 7 appears at 1/0/0.
				app.Click(top, Pat(top, 1, 0, 2));
				Assert.True(app.Menu("mnuPasteTrack"));
				Assert.Equal(Pattern(1, 0, 0, 7), Hex(Pat(top, 1, 0, 0)));
				// With the selection cleared there is no target, so paste is not offered.
				app.Run(() => top.Grid.Selection.Clear());
				Assert.False(app.Menu("mnuPasteTrack"));
			}
		}

		/// <summary>
		/// Drops p_Item onto p_Target as a mouse drag does: the item waits in m_DraggedItem, where
		/// Scrollable_MouseDown puts it, and the target's panel gets the drop at the cell's screen point.
		/// </summary>
		private static void Drag(AppDriver p_App, P3BasicItem p_Item, P3ControlSet p_To, P3BasicItem p_Target)
		{
			p_App.Run(() =>
			{
				// Stands in for the mouse-down that would otherwise record the dragged item.
				typeof(MainForm).GetField("m_DraggedItem", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(p_App.Form, p_Item);
				GridSubPanel panel = p_To.Grid.ScrollablePanel;
				// The cell is scrolled into view first so that its rectangle lies on the visible
				// panel.
				p_To.Grid.ShowCell(p_Target.VisualItem);
				Rectangle rect = (Rectangle)AppDriver.Invoke(p_To.Grid, "GetCellRectangle", p_Target.VisualItem);
				// The point is at the cell's horizontal middle and no more than 6 pixels below its
				// top, then turned into screen coordinates, which DragEventArgs carries.
				Point at = panel.PointToScreen(new Point(rect.X + rect.Width / 2, rect.Y + Math.Min(rect.Height / 2, 6)));
				AppDriver.Invoke(panel, "OnDragDrop", new DragEventArgs(new DataObject("P3"), 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.Move));
			});
		}

		[Fact]
		public void DroppingADraggedPatternCopiesItIntoTheTargetInEitherGrid()
		{
			using (AppDriver app = Start())
			{
				P3ControlSet top = app.Top, bottom = app.Bottom;
				Drag(app, Pat(top, 0, 0, 0), top, Pat(top, 0, 1, 0));
				Assert.Equal(Pattern(0, 1, 0, 2), Hex(Pat(top, 0, 1, 0)));
				Assert.Equal("Kick", app.Run(() => Pat(top, 0, 1, 0).VisualItem.ToString()));
				Drag(app, Pat(top, 0, 0, 1), bottom, Pat(bottom, 2, 7, 15));
				Assert.Equal(Pattern(2, 7, 15, 3), Hex(Pat(bottom, 2, 7, 15)));
				Assert.Equal("Snare", Pat(bottom, 2, 7, 15).Name);
				// a pattern does not go into a part/playlist
				Drag(app, Pat(top, 0, 0, 1), bottom, bottom.P3.GetUserPartsPlayList(5));
				Assert.Null(bottom.P3.GetUserPartsPlayList(5).DataSysEx);
			}
		}

		private static void EnterName(AppDriver p_App, string p_Menu, Type p_Form, string p_Name)
		{
			// The menu call starts with Begin so that the name dialog can be filled in and closed
			// while the call is still running; End then waits for it to finish.
			IAsyncResult ar = p_App.Begin(() => p_App.Menu(p_Menu));
			Form frm = AppDriver.WaitForm(p_Form);
			p_App.Run(() =>
			{
				((TextBox)AppDriver.Get(frm, "txtName")).Text = p_Name;
				((Button)AppDriver.Get(frm, "btnOK")).PerformClick();
			});
			p_App.End(ar);
		}

		[Fact]
		public void NameItemAndBankShowTheNamesAndSaveSp3KeepsThem()
		{
			// Name > Bank is offered where a P3 is defined.
			using (AppDriver app = Start(AppDriver.STANDIN_P3))
			{
				P3ControlSet bottom = app.Bottom;
				P3Pattern hat = Pat(bottom, 0, 1, 0);
				app.Click(bottom, hat);
				EnterName(app, "mnuNameItem", typeof(frmName), "Open Hat");
				Assert.Equal("Open Hat", app.Run(() => hat.VisualItem.ToString()));
				app.Click(bottom, Pat(bottom, 2, 3, 0));
				EnterName(app, "mnuNameBank", typeof(frmBankName), "Chorus");
				// Row 0 holds one header per track, 8 to a bank after the first column, so columns
				// 17 and 24 are bank 2's tracks 1 and 8.
				Assert.StartsWith("Chorus, T1 ", app.Run(() => bottom.Grid[1 + 2 * 8, 0].Value.ToString()));
				Assert.StartsWith("Chorus, T8 ", app.Run(() => bottom.Grid[3 * 8, 0].Value.ToString()));
				string file = Path.Combine(app.Dir, "Named.sp3");
				app.Call("SaveSP3", file);
				string[] lines = File.ReadAllLines(file);
				// The saved file has the bank names from its second line on, so bank 2's name is
				// on the fourth line.
				Assert.Equal("Chorus", lines[1 + 2]);
				// A pattern's name sits on the line just before its packet, found here through
				// Hat's hex.
				Assert.Equal("Open Hat", lines[Array.IndexOf(lines, Pattern(0, 1, 0, 4)) - 1]);
			}
		}

		[Fact]
		public void IsPastableIntoThisFollowsTheCopyType()
		{
			P3Seq p3 = new P3Seq();
			P3Pattern copied = p3.SetPatternUserValues(0, 1, 2);
			copied.DataSysEx = AppDriver.Pattern(0, 1, 2, 1);
			// same has the copied pattern's user numbers but belongs to a different P3Seq.
			P3Pattern same = new P3Seq().SetPatternUserValues(0, 1, 2);
			P3Pattern otherPattern = p3.SetPatternUserValues(0, 1, 3);
			P3Pattern otherTrack = p3.SetPatternUserValues(0, 4, 2);
			P3Pattern otherBank = p3.SetPatternUserValues(2, 1, 2);
			Func<P3BasicItem, Consts.CopyTypeEnum, bool> ok = (p_Target, p_Type) => p_Target.IsPastableIntoThis(copied, p_Type);
			foreach (Consts.CopyTypeEnum type in new Consts.CopyTypeEnum[] { Consts.CopyTypeEnum.Pattern, Consts.CopyTypeEnum.Track, Consts.CopyTypeEnum.Bank, Consts.CopyTypeEnum.All })
			{
				Assert.True(ok(same, type));
				// In the copy's own P3Seq, a slot that differs only in pattern number is refused
				// for every copy type.
				Assert.False(ok(otherPattern, type));
				Assert.False(ok(p3.GetUserPartsPlayList(0, 1), type));
				// otherBank holds no data, so as a source it gives nothing to paste.
				Assert.False(copied.IsPastableIntoThis(otherBank, type));
			}
			// Item and track copies accept a different track or bank of the same P3Seq.
			Assert.True(ok(otherTrack, Consts.CopyTypeEnum.Pattern) && ok(otherBank, Consts.CopyTypeEnum.Pattern));
			Assert.True(ok(otherTrack, Consts.CopyTypeEnum.Track) && ok(otherBank, Consts.CopyTypeEnum.Track));
			Assert.True(!ok(otherTrack, Consts.CopyTypeEnum.Bank) && ok(otherBank, Consts.CopyTypeEnum.Bank));
			// An All copy is refused anywhere in its own P3Seq, and a bank copy is refused within
			// its own bank.
			Assert.True(!ok(otherTrack, Consts.CopyTypeEnum.All) && !ok(otherBank, Consts.CopyTypeEnum.All));
		}
	}
}
