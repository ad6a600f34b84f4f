using System;
using System.Collections;
using System.IO;
using System.Text;
using Multimedia.Midi;
using P3Tools.P3;
using Xunit;

namespace P3Tools.Tests
{
	public class FileTests
	{
		private static readonly string[] BANKS = { "Intro", "", "Verse" };

		/// <summary>Bank names, then name=packet of every item holding data, in memory order.</summary>
		private static string Memory(AppDriver p_App, P3ControlSet p_Set)
		{
			return p_App.Run(() =>
			{
				P3Seq p3 = p_Set.P3;
				StringBuilder s = new StringBuilder();
				for (int i = 0; i < 12; i++)
					s.Append(p3.GetBankFTS().GetBankName(i)).Append('|');
				ArrayList items = new ArrayList(p3.GetAllPartsPlaylists(false));
				items.AddRange(p3.GetAllPatterns());
				items.Add(p3.GetBankFTS());
				items.Add(p3.GetConfig());
				items.Sort();
				foreach (P3BasicItem item in items)
					if (item.DataSysEx != null)
						s.Append('\n').Append(item.Name).Append('=').Append(AppDriver.Hex(item.DataSysEx));
				return s.ToString();
			});
		}

		private static string Memory(params object[] p_NameAndPacket)
		{
			StringBuilder s = new StringBuilder("Intro||Verse||||||||||");
			for (int i = 0; i < p_NameAndPacket.Length; i += 2)
				s.Append('\n').Append(p_NameAndPacket[i]).Append('=').Append(AppDriver.Hex((SysExMessage)p_NameAndPacket[i + 1]));
			return s.ToString();
		}

		private static P3BasicItem FirstPattern(P3ControlSet p_Set)
		{
			return p_Set.P3.GetPhysicalPattern(P3Seq.GetPatternId(0, 0, 0));
		}

		private static byte[] Bytes(params SysExMessage[] p_Msgs)
		{
			MemoryStream s = new MemoryStream();
			foreach (SysExMessage m in p_Msgs)
			{
				s.WriteByte(0xF0);
				for (int i = 0; i < m.Length; i++)
					s.WriteByte(m[i]);
			}
			return s.ToArray();
		}

		/// <summary>Calls a method of the window, failing rather than hanging if it shows a message box.</summary>
		private static void Call(AppDriver p_App, string p_Method, params object[] p_Args)
		{
			IAsyncResult ar = p_App.Begin(() => p_App.Call(p_Method, p_Args));
			if (!ar.AsyncWaitHandle.WaitOne(10000))
				Assert.Fail(p_Method + " showed a message box: " + p_App.CloseMessageBox());
			p_App.End(ar);
		}

		/// <summary>Both startup names, in any case, are refused by the save menu item: an Error box, and nothing is written.</summary>
		private static void SaveRefusesStartupNames(AppDriver p_App, string p_Menu)
		{
			foreach (string name in new string[] { "reset.SYX", "Reset.sp3" })
			{
				IAsyncResult ar = p_App.Begin(() => p_App.Menu(p_Menu));
				p_App.ChooseFile("sveFileSelect", Path.Combine(p_App.Dir, name));
				Assert.Equal("Error", p_App.CloseMessageBox());
				p_App.End(ar);
				Assert.False(File.Exists(Path.Combine(p_App.Dir, name)));
			}
		}

		[Fact]
		public void Sp3LoadedFromTheGridMenuSavesAndLoadsBackTheSameItemsNamesAndBankNames()
		{
			using (AppDriver app = new AppDriver())
			{
				string src = Path.Combine(app.Dir, "in.sp3"), saved = Path.Combine(app.Dir, "out.sp3");
				AppDriver.WriteSp3(src, BANKS, "Kick", AppDriver.Pattern(1, 2, 3, 1), "", AppDriver.Config(5),
					"Fill", AppDriver.PartPlaylist(9, 3), "", AppDriver.Pattern(0, 7, 15, 2), "", AppDriver.BankFTS(4));
				string expected = Memory("", AppDriver.BankFTS(4), "Fill", AppDriver.PartPlaylist(9, 3),
					"", AppDriver.Pattern(0, 7, 15, 2), "Kick", AppDriver.Pattern(1, 2, 3, 1), "", AppDriver.Config(5));

				app.Click(app.Top, FirstPattern(app.Top));
				IAsyncResult ar = app.Begin(() => app.Menu("mnuLoadSp3"));
				app.ChooseFile("opnFileSelect", src);
				app.End(ar);
				Assert.Contains("COMPLETE", app.Lcd);
				Assert.Equal(expected, Memory(app, app.Top));
				Assert.Equal("", Memory(app, app.Bottom).Trim('|'));

				Call(app, "SaveSP3", saved);
				Assert.Equal("Evvalio P3 Data file,1.01,DO NOT EDIT", File.ReadAllLines(saved)[0]);

				app.Click(app.Bottom, FirstPattern(app.Bottom));
				Call(app, "LoadSP3", saved);
				Assert.Equal(expected, Memory(app, app.Bottom));
				Assert.Contains("Verse", app.Run(() => app.Bottom.Grid[17, 0].ToString()));

				SaveRefusesStartupNames(app, "mnuSaveSp3");
			}
		}

		[Fact]
		public void SyxLoadCountsBadPacketsAsErrorsAndSaveWritesOnlyTheLoadedPackets()
		{
			using (AppDriver app = new AppDriver())
			{
				string src = Path.Combine(app.Dir, "in.syx"), saved = Path.Combine(app.Dir, "out.syx");
				SysExMessage badCsum = AppDriver.Pattern(0, 1, 0, 3), badHeader = AppDriver.Pattern(0, 2, 0, 4);
				badCsum[badCsum.Length - 2] ^= 1;
				badHeader[4] = 0x51;
				File.WriteAllBytes(src, Bytes(AppDriver.Pattern(2, 0, 5, 1), badCsum, AppDriver.PartPlaylist(3, 2), badHeader, AppDriver.BankFTS(4)));
				File.WriteAllText(saved, "an older file, longer than the packets written over it" + new string('x', 1000));

				app.Click(app.Top, FirstPattern(app.Top));
				Call(app, "LoadSyx", src);
				Assert.Equal(2, app.Run(() => app.Part<int>("m_ErrorsCount")));
				Assert.Contains("COMPLETE with 2 errors", app.Lcd);
				Assert.Null(app.Top.P3.GetPhysicalPattern(P3Seq.GetPatternId(0, 1, 0)).DataSysEx);
				Assert.Null(app.Top.P3.GetPhysicalPattern(P3Seq.GetPatternId(0, 2, 0)).DataSysEx);

				Call(app, "SaveSyx", saved);
				Assert.Equal(Bytes(AppDriver.BankFTS(4), AppDriver.PartPlaylist(3, 2), AppDriver.Pattern(2, 0, 5, 1)), File.ReadAllBytes(saved));
				Assert.Contains("COMPLETE", app.Lcd);

				SaveRefusesStartupNames(app, "mnuSaveSyx");
			}
		}

		[Fact]
		public void StartLoadsResetSp3AsSp3IntoBothGridsAfterDefaultSyx()
		{
			using (AppDriver app = new AppDriver(p_Dir => AppDriver.WriteSp3(Path.Combine(p_Dir, "Reset.sp3"), BANKS, "Kick", AppDriver.Pattern(1, 2, 3, 1))))
			{
				Assert.Equal(Memory("Kick", AppDriver.Pattern(1, 2, 3, 1)), Memory(app, app.Top));
				Assert.Equal(Memory("Kick", AppDriver.Pattern(1, 2, 3, 1)), Memory(app, app.Bottom));
			}
			// Default.syx comes before Reset.sp3.
			using (AppDriver app = new AppDriver(p_Dir =>
			{
				AppDriver.WriteSp3(Path.Combine(p_Dir, "Reset.sp3"), BANKS, "Kick", AppDriver.Pattern(1, 2, 3, 1));
				File.WriteAllBytes(Path.Combine(p_Dir, "Default.syx"), Bytes(AppDriver.PartPlaylist(4, 2)));
			}))
				foreach (P3ControlSet set in new P3ControlSet[] { app.Top, app.Bottom })
					Assert.Equal("\n=" + AppDriver.Hex(AppDriver.PartPlaylist(4, 2)), Memory(app, set).Replace("|", ""));
		}

		[Fact]
		public void Sp3OfAnUnknownVersionLoadsNothingAndFails()
		{
			using (AppDriver app = new AppDriver())
			{
				string src = Path.Combine(app.Dir, "new.sp3");
				// Items as version 1.00 lays them out (no bank names), under another version.
				File.WriteAllLines(src, new string[] { "Evvalio P3 Data file,1.02,DO NOT EDIT", "Kick", AppDriver.Hex(AppDriver.Pattern(1, 2, 3, 1)) });

				app.Click(app.Top, FirstPattern(app.Top));
				IAsyncResult ar = app.Begin(() => app.Call("LoadSP3", src));
				Assert.Equal("Error Reading Firmware", app.CloseMessageBox());
				app.End(ar);
				Assert.Contains("FAILED", app.Lcd);
				Assert.Equal("", Memory(app, app.Top).Trim('|'));
			}
		}
	}
}
