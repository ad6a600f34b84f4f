using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Multimedia.Midi;
using P3Tools.DrumSelection;
using P3Tools.Misc;
using P3Tools.P3;
using SourceGrid2;
using Xunit;

namespace P3Tools.Tests
{
	public class EditorTests
	{
		#region helpers
		private AppDriver m_App;
		private IAsyncResult m_Opened;

		/// <summary>Data(147, p_Seed) with the (offset, value) pairs set, as a packet.</summary>
		private static SysExMessage Packet(byte p_Type, byte[] p_Id, int p_Seed, params int[] p_Set)
		{
			byte[] data = AppDriver.Data(147, p_Seed);
			for (int i = 0; i < p_Set.Length; i += 2)
				data[p_Set[i]] = (byte)p_Set[i + 1];
			return AppDriver.Packet(p_Type, p_Id, data);
		}

		private static SysExMessage Pattern(int p_PBank, int p_Track, int p_Pattern, int p_Seed, params int[] p_Set)
		{
			return Packet(0x01, new byte[] { (byte)((p_PBank << 3) + p_Track), (byte)p_Pattern }, p_Seed, p_Set);
		}

		/// <summary>The program on a Default.sp3 of the name/packet pairs, with the stand-in P3 defined.</summary>
		private AppDriver Start(params object[] p_NameAndPacket)
		{
			return m_App = new AppDriver(p_Dir => AppDriver.WriteSp3(Path.Combine(p_Dir, "Default.sp3"), null, p_NameAndPacket), AppDriver.STANDIN_P3);
		}

		private static T F<T>(object p_Form, string p_Name)
		{
			return (T)AppDriver.Get(p_Form, p_Name);
		}

		private static int Selected(Form p_Form, string p_Combo)
		{
			return ScreenUtilities.GetSelectedComboItemAsInt(F<ComboBox>(p_Form, p_Combo));
		}

		private static void Select(Form p_Form, string p_Combo, int p_Value)
		{
			ScreenUtilities.SelectComboItem(F<ComboBox>(p_Form, p_Combo), p_Value);
		}

		/// <summary>Selects the aux event of that name in an event-mode aux combo.</summary>
		private static void SelectEvent(Form p_Form, string p_Combo, string p_Name)
		{
			ComboBox c = F<ComboBox>(p_Form, p_Combo);
			c.SelectedItem = c.Items.Cast<P3AuxEvent>().First(e => e.Name == p_Name);
		}

		private static CheckBox Box(Form p_Form, string p_Name)
		{
			return F<CheckBox>(p_Form, p_Name);
		}

		/// <summary>Waits for the dialog that p_Opened (a Begin) opens.</summary>
		private Form Open(IAsyncResult p_Opened, Type p_Form)
		{
			Assert.NotNull(m_Opened = p_Opened);
			return AppDriver.WaitForm(p_Form);
		}

		private Form DoubleClick(P3ControlSet p_Set, P3BasicItem p_Item, Type p_Form)
		{
			return Open(m_App.Begin(() => m_App.Click(p_Set, p_Item, MouseButtons.Left, 2)), p_Form);
		}

		/// <summary>Clicks the button and waits for the dialog's opener; an error box fails.</summary>
		private void Press(Form p_Form, string p_Button)
		{
			m_App.Run(() => F<Button>(p_Form, p_Button).PerformClick());
			string box = m_Opened.AsyncWaitHandle.WaitOne(15000) ? null : m_App.CloseMessageBox();
			m_App.End(m_Opened);
			Assert.True(box == null, "an error box: " + box);
		}

		/// <summary>The bytes at the offsets, as hex.</summary>
		private static string Bytes(byte[] p_Data, params int[] p_At)
		{
			return string.Join(" ", p_At.Select(i => p_Data[i].ToString("X2")));
		}
		#endregion

		[Fact]
		public void PatternEditorSavesEveryFieldKeepsThemOnCancelAndTransmits()
		{
			// timebase 1, last step 15, aux A event 2, B controller 7, C controller 16, D event 3, direction 2,
			// limits note 5 wrap, velocity 10, aux D 15 wrap; no reset; limit behaviours note 1, velocity 2, aux D 3
			using (AppDriver app = Start("", AppDriver.Config(1), "Kick", Pattern(0, 2, 3, 1, 0x80, 0x1F, 0x81, 0x82, 0x82, 0x07,
				0x83, 0x10, 0x84, 0x83, 0x85, 0x02, 0x86, 0x85, 0x87, 0x0A, 0x88, 0x8F, 0x89, 0xB9),
				"Aux", Pattern(0, 2, 4, 1, 0x81, 0x80, 0x82, 0xB2, 0x83, 0xB4, 0x84, 0x81)))
			{
				P3Pattern p = app.Top.P3.GetPhysicalPattern(P3Seq.GetPatternId(0, 2, 3));
				Type type = typeof(frmEditPatternConfiguration);
				string[] combos = "Timebase Direction Laststep AuxC LimitNote LimitVelocity LimitAuxD LimitBehaveNote LimitBehaveVelocity LimitBehaveAuxD ResultBehaveNote ResultBehaveVelocity ResultBehaveAuxD".Split();
				string[] fields = "Timebase Direction LastStep AuxCValue NoteAccLimit VelocityAccLimit AuxDAccLimit NoteAccLimitBehave VelocityAccLimitBehave AuxDAccLimitBehave NoteAccResultBehave VelocityAccResultBehave AuxDAccResultBehave".Split();
				int[] chosen = { 3, 5, 7, 74, 100, 50, 20, 2, 0, 1, 0, 1, 0 };

				Form f = DoubleClick(app.Top, p, type);
				Assert.Equal(new int[] { 1, 2, 15, 16, 5, 10, 15, 1, 2, 3, 1, 0, 1 }, app.Run(() => combos.Select(c => Selected(f, "cbo" + c)).ToArray()));
				Assert.Equal("Kick;True;False;True;False;False;7", app.Run(() => string.Join(";", F<TextBox>(f, "txtName").Text, Box(f, "chkAuxA").Checked,
					Box(f, "chkAuxB").Checked, Box(f, "chkAuxD").Checked, Box(f, "chkResetOnPatternSelect").Checked, Box(f, "chkAuxDAccDisconnect").Checked,
					Selected(f, "cboAuxB"))));
				// the event lanes list auxevents.txt (sorted by name) with the pattern's event chosen
				Assert.Equal("Channel aftertouch,Gate time,Grab,Note absolute,Note absolute xF,Pitch bend,Program change;2;3", app.Run(() => string.Join(",", F<ComboBox>(f, "cboAuxA").Items.Cast<P3AuxEvent>())
					+ ";" + ((P3AuxEvent)F<ComboBox>(f, "cboAuxA").SelectedItem).Id + ";" + ((P3AuxEvent)F<ComboBox>(f, "cboAuxD").SelectedItem).Id));
				app.Run(() =>
				{
					F<TextBox>(f, "txtName").Text = "Snare";
					for (int i = 0; i < combos.Length; i++)
						Select(f, "cbo" + combos[i], chosen[i]);
					Box(f, "chkResetOnPatternSelect").Checked = Box(f, "chkAuxDAccDisconnect").Checked = Box(f, "chkAuxB").Checked = true;
					SelectEvent(f, "cboAuxA", "Gate time");
					SelectEvent(f, "cboAuxB", "Pitch bend");
					Box(f, "chkAuxD").Checked = false;
					Select(f, "cboAuxD", 10);
				});
				Press(f, "btnSave");
				Assert.Equal(chosen, fields.Select(n => Convert.ToInt32(AppDriver.Get(p, n))).ToArray());
				Assert.Equal("Snare;True;True;True;4;True;1;False;False;10", string.Join(";", p.Name, p.ResetOnPatternSelect, p.AuxDAccDisconnect,
					p.AuxAIsEvent, p.AuxAValue, p.AuxBIsEvent, p.AuxBValue, p.AuxCIsEvent, p.AuxDIsEvent, p.AuxDValue));
				Assert.Contains("Snare", app.Run(() => p.VisualItem.ToString()));

				// Cancel, from the menu, keeps every byte and the name
				string saved = "Snare " + AppDriver.Hex(p.DataSysEx);
				f = Open(app.BeginMenu("mnuEditPatternConfiguration"), type);
				app.Run(() =>
				{
					F<TextBox>(f, "txtName").Text = "Other";
					Select(f, "cboTimebase", 9);
					foreach (string c in "chkAuxA chkAuxB chkAuxC chkAuxD chkResetOnPatternSelect".Split())
						Box(f, c).Checked = !Box(f, c).Checked;
				});
				Press(f, "btnCancel");
				Assert.Equal(saved, p.Name + " " + AppDriver.Hex(p.DataSysEx));

				f = DoubleClick(app.Top, p, type);
				app.Run(() => Select(f, "cboDirection", 6));
				Press(f, "btnSaveAndTx");
				Assert.Equal(6, p.Direction);
				Assert.Contains("COMPLETE", app.Lcd);

				// an unchanged Save keeps each aux event type that the program writes
				P3Pattern aux = app.Top.P3.GetPhysicalPattern(P3Seq.GetPatternId(0, 2, 4));
				Press(DoubleClick(app.Top, aux, type), "btnSave");
				Assert.Equal("80 B2 B4 81", Bytes(aux.DecodedDataBytes, 0x81, 0x82, 0x83, 0x84));
			}
		}

		[Fact]
		public void PartPlaylistEditorSavesEveryFieldKeepsThemOnCancelAndTransmits()
		{
			// bar length 16, chain repeat 3 + 1, scale 1 (Major), flats with root 2, transpose 0x7D = -3
			using (AppDriver app = Start("", AppDriver.Config(1), "Verse", Packet(0x02, new byte[] { 9 }, 2, 0, 16, 1, 3, 3, 1, 4, 0x82, 141, 0x7D)))
			{
				P3PartsPlaylists pp = app.Top.P3.GetUserPartsPlayList(9);
				Type type = typeof(frmEditPartPlaylistConfiguration);
				app.Click(app.Top, pp);
				Form f = Open(app.BeginMenu("mnuEditPartPlaylistsConfiguration"), type);
				Assert.Equal("Verse;True;2;1;16;4;-3", app.Run(() => string.Join(";", F<TextBox>(f, "txtName").Text, Box(f, "chkDisplayFlats").Checked,
					Selected(f, "cboFtsNote"), Selected(f, "cboFtsScale"), F<TrackBar>(f, "trkGbarLength").Value, F<TrackBar>(f, "trkChainRepeatCount").Value,
					F<TrackBar>(f, "trkTranspose").Value)));
				app.Run(() =>
				{
					F<TextBox>(f, "txtName").Text = "Chorus";
					Box(f, "chkDisplayFlats").Checked = false;
					Select(f, "cboFtsNote", 7);
					Select(f, "cboFtsScale", 5);
					F<TrackBar>(f, "trkGbarLength").Value = 256;
					F<TrackBar>(f, "trkChainRepeatCount").Value = 128;
					F<TrackBar>(f, "trkTranspose").Value = -64;
				});
				Press(f, "btnSave");
				// bar length 256 is stored as 0, chain repeat as count - 1, flats in bit 7 of the root, transpose in 7 bits
				Assert.Equal("Chorus 00 7F 07 05 40", pp.Name + " " + Bytes(pp.DecodedDataBytes, 0, 1, 4, 3, 141));

				string saved = "Chorus " + AppDriver.Hex(pp.DataSysEx);
				f = DoubleClick(app.Top, pp, type);
				app.Run(() =>
				{
					F<TextBox>(f, "txtName").Text = "Other";
					Box(f, "chkDisplayFlats").Checked = true;
					F<TrackBar>(f, "trkTranspose").Value = 5;
				});
				Press(f, "btnCancel");
				Assert.Equal(saved, pp.Name + " " + AppDriver.Hex(pp.DataSysEx));

				f = Open(app.BeginMenu("mnuEditPartPlaylistsConfiguration"), type);
				app.Run(() => F<TrackBar>(f, "trkTranspose").Value = 5);
				Press(f, "btnSaveAndTx");
				Assert.Equal(5, pp.Transpose);
				Assert.Contains("COMPLETE", app.Lcd);
			}
		}

		[Fact]
		public void ConfigurationEditorSavesEverySettingAndMidiChannel()
		{
			// seed 0: bytes 1, 2, 3, 5, 6 and 115, which hold the 24 boxes' bits, are 07 0E 15 23 2A 25
			// (TX MIDI clock, bit 0x01 of byte 3, on while bit 0x02 is off)
			using (AppDriver app = Start("", AppDriver.Config(0)))
			{
				P3Config conf = app.Top.P3.GetConfig();
				Type type = typeof(frmEditP3Configuration);
				string[] checks = type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.Where(x => x.FieldType == typeof(CheckBox)).Select(x => x.Name).ToArray();
				Action<Form> flip = p_Form => Array.ForEach(checks, c => Box(p_Form, c).Checked = !Box(p_Form, c).Checked);
				Assert.Equal(24, checks.Length);

				app.Click(app.Top, app.Top.P3.GetPhysicalPattern(0));
				Form f = Open(app.BeginMenu("mnuEditP3Configuration"), type);
				Grid grid = F<Grid>(f, "grdMidiChnls");
				Assert.Equal(string.Join(";", conf.ThruChannel, conf.RecordChannel, conf.RandomizerNoteBase + conf.RandomizerNoteRange, conf.BaseNote8),
					app.Run(() => string.Join(";", Selected(f, "cboThruChnl"), Selected(f, "cboRecordChnl"), Selected(f, "cboLkrrHigh"), Selected(f, "cboBaseNote8"))));
				for (int r = 0; r < 12; r++)
					for (int c = 0; c < 9; c++)
						Assert.Equal(conf.GetMidiChannel(r, c) + 1, app.Run(() => Convert.ToInt32(grid[r + 1, c + 1].Value)));
				Assert.EndsWith("Memory Version 0", app.Run(() => f.Text));
				app.Run(() =>
				{
					flip(f);
					string[] combos = "ThruChnl RecordChnl LkrrLow LkrrHigh UkrrLow UkrrHigh".Split();
					int[] chosen = { 16, 0, 30, 50, 5, 105 };
					for (int i = 0; i < combos.Length; i++)
						Select(f, "cbo" + combos[i], chosen[i]);
					for (int i = 1; i <= 8; i++)
					{
						Select(f, "cboBaseNote" + i, 20 + i);
						Select(f, "cboRange" + i, 40 + 2 * i);
					}
					// track 1 of bank 1 typed into the cell's in-place editor; bank 12's PGM channel set as a value
					AppDriver.ClickNow(grid, grid[1, 1], MouseButtons.Left);
					TextBox box = F<TextBox>(grid.ScrollablePanel, "m_EditBox");
					box.Text = "9";
					AppDriver.Invoke(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
					grid[12, 9].Value = 16;
				});
				Press(f, "btnSave");
				// each box flips its bit: user config 1 and 2 all, MIDI clock 0x01, record options 0xF4, arp 0x02, safe stop 0x01
				Assert.Equal("F8 F1 14 D7 28 24", Bytes(conf.DecodedDataBytes, 1, 2, 3, 5, 6, 115));
				Assert.Equal("16;0;30;20;5;100;8;15", string.Join(";", conf.ThruChannel, conf.RecordChannel, conf.RandomizerNoteBase, conf.RandomizerNoteRange,
					conf.RandomizerCtrlBase, conf.RandomizerCtrlRange, conf.GetMidiChannel(0, 0), conf.GetMidiChannel(11, 8)));
				for (int i = 1; i <= 8; i++)
					Assert.Equal(string.Format("{0};{0}", 20 + i), AppDriver.Get(conf, "BaseNote" + i) + ";" + AppDriver.Get(conf, "NoteRange" + i));

				string saved = AppDriver.Hex(conf.DataSysEx);
				f = Open(app.BeginMenu("mnuEditP3Configuration"), type);
				app.Run(() =>
				{
					flip(f);
					Select(f, "cboBaseNote3", 0);
					F<Grid>(f, "grdMidiChnls")[2, 2].Value = 3;
				});
				Press(f, "btnCancel");
				Assert.Equal(saved, AppDriver.Hex(conf.DataSysEx));

				bool safeStop = !conf.SafeStop;
				f = Open(app.BeginMenu("mnuEditP3Configuration"), type);
				app.Run(() => Box(f, "chkSafeStop").Checked = safeStop);
				Press(f, "btnSaveAndTx");
				Assert.Equal(safeStop, conf.SafeStop);
				Assert.Contains("COMPLETE", app.Lcd);
			}
		}

		[Fact]
		public void DrumSelectorSetsTheTracksPatternsWithDataToOneDrum()
		{
			// track 2 of bank 1 holds patterns 0 and 5 (with ties), its others are empty; track 3 holds pattern 0
			using (AppDriver app = Start("", AppDriver.Config(1), "A", Pattern(0, 2, 0, 1, 0x30, 0x40, 0x3F, 0xC0), "B", Pattern(0, 2, 5, 2, 0x31, 0x41),
				"C", Pattern(0, 3, 0, 3, 0x30, 0x40)))
			{
				P3Seq seq = app.Top.P3;
				P3Pattern other = seq.GetPhysicalPattern(P3Seq.GetPatternId(0, 3, 0));
				string otherHex = AppDriver.Hex(other.DataSysEx);
				app.Click(app.Top, seq.GetPhysicalPattern(P3Seq.GetPatternId(0, 2, 0)));
				Form f = Open(app.BeginMenu("mnuDrumSelect"), typeof(frmDrumSelect));
				Grid kits = F<Grid>(f, "grdKits");
				Assert.Equal("Basic Four,General MIDI", app.Run(() => kits[0, 0] + "," + kits[0, 1]));
				DrumDefinition drum = app.Run(() => (DrumDefinition)kits[2, 1].Value);
				app.Run(() =>
				{
					AppDriver.ClickNow(kits, kits[2, 1], MouseButtons.Left);
					Select(f, "cboDrumVelocity", 99);
				});
				Press(f, "btnSaveAndTx");

				for (int i = 0; i < 16; i++)
				{
					byte[] b = seq.GetPhysicalPattern(P3Seq.GetPatternId(0, 2, i)).DecodedDataBytes;
					if (i != 0 && i != 5)
						Assert.Null(b);
					else
						for (int s = 0; s < 16; s++)
							Assert.Equal(drum.MidiNote + ",99,0", (b[s] & 0x7F) + "," + (b[0x10 + s] & 0x7F) + "," + (b[0x30 + s] & 0x40));
				}
				Assert.Equal(otherHex, AppDriver.Hex(other.DataSysEx));
				Assert.Contains("COMPLETE", app.Lcd);
			}
		}

		[Fact]
		public void ConvertAuxBelowTheP3sMemoryVersionTranslatesAuxLanes()
		{
			// aux A grab-and-swap type 0x8F, aux B note-absolute type 0xB2, aux C a plain controller,
			// aux D type 0x97; event steps carry bit 0x80
			using (AppDriver app = Start("", AppDriver.Config(1), "", Pattern(1, 3, 5, 4, 0x81, 0x8F, 0x40, 0xB0, 0x41, 0x35, 0x82, 0xB2,
				0x50, 0xD0, 0x51, 0x7F, 0x83, 0x05, 0x60, 0xB0, 0x84, 0x97, 0x70, 0xF0)))
			{
				P3Pattern p = app.Top.P3.GetPhysicalPattern(P3Seq.GetPatternId(1, 3, 5));
				// a P3 with memory version 2: its configuration sent to the stand-in from the bottom grid
				app.Run(() => app.Bottom.P3.GetConfig().MemoryOsVersion = 2);
				app.Click(app.Bottom, app.Bottom.P3.GetPhysicalPattern(0));
				Assert.True(app.Menu("mnuTransmitConfig"));
				app.Click(app.Top, p);
				Assert.False(app.Menu("mnuConvertAux"));
				// requested into the top grid, the P3's version is known; then the old file is loaded again
				Assert.True(app.Menu("mnuRequestConfig"));
				Assert.Equal("2 2", app.Top.P3.MemoryOsVersion + " " + app.Top.P3.GetConfig().MemoryOsVersion);
				app.Call("LoadSP3", "Default.sp3");
				Assert.Equal(0, app.Top.P3.GetConfig().MemoryOsVersion);

				Assert.True(app.Menu("mnuConvertAux"));
				Assert.Equal("81 8B 35 B2 C0 7F 05 B0 81 EF", Bytes(p.DecodedDataBytes, 0x81, 0x40, 0x41, 0x82, 0x50, 0x51, 0x83, 0x60, 0x84, 0x70));
				Assert.Equal(2, app.Top.P3.GetConfig().MemoryOsVersion);
				Assert.False(app.Menu("mnuConvertAux"));
			}
		}

		[Fact]
		public void PatternFieldsKeepToTheirBitsInBothAccumulatorLayouts()
		{
			// old accumulator layout only: note limit 0x5A split over 0x28/0x29, limit behaviours note 2 and
			// velocity 3 in 0x2F, aux D 1 in 0x2E with disconnect and reset (bit 0x80 clear)
			P3Seq seq = new P3Seq();
			P3Pattern p = (P3Pattern)seq.HandleRxedSysExPacket(Pattern(0, 1, 2, 3, 0x28, 0x50, 0x29, 0xA0, 0x2F, 0xE0, 0x2E, 0x50,
				0x80, 0x35, 0x81, 0x85, 0x86, 0, 0x87, 0, 0x88, 0, 0x89, 0), false);
			Assert.Equal("90;ReverseToZero;ReverseBiPolar;Clip;True;True;Clip", string.Join(";", p.NoteAccLimit, p.NoteAccLimitBehave,
				p.VelocityAccLimitBehave, p.AuxDAccLimitBehave, p.ResetOnPatternSelect, p.AuxDAccDisconnect, p.NoteAccResultBehave));
			// read once, the new layout holds the same: 0x86 limit, 0x89 behaviours and flags
			Assert.Equal("5A 5E", Bytes(p.DecodedDataBytes, 0x86, 0x89));
			p.NoteAccLimit = 0x27;
			p.NoteAccResultBehave = P3Pattern.ResultBehaviour.Wrap;
			p.VelocityAccLimitBehave = P3Pattern.LimitBehaviour.Clip;
			p.LastStep = 9;
			p.AuxAValue = 6;
			Assert.Equal("39;Wrap;ReverseToZero;Clip;3;9;True;6", string.Join(";", p.NoteAccLimit, p.NoteAccResultBehave, p.NoteAccLimitBehave,
				p.VelocityAccLimitBehave, p.Timebase, p.LastStep, p.AuxAIsEvent, p.AuxAValue));
			// the old layout is kept in step: limit 0x27 as 2 in 0x28 bits 4-6 (wrap in bit 7) and 7 in 0x29 bits 4-7
			Assert.Equal("A0 70 60", Bytes(p.DecodedDataBytes, 0x28, 0x29, 0x2F));
		}

		[Fact]
		public void UserBanksMapOntoPhysicalPatternsIn6x8And12x4()
		{
			P3Seq seq = new P3Seq();
			Func<int, int, int, string> map = (b, t, n) =>
			{
				P3Pattern p = seq.SetPatternUserValues(b, t, n);
				return string.Join(",", p.PBank, p.PTrack, p.PPattern, p.UBank, p.UTrack, p.UPattern);
			};
			Assert.Equal("2,5,15,2,5,15", map(2, 5, 15));
			seq.BankMode = P3Config.BankMode.Mode6x8;
			Assert.Equal("1,2,3,1,2,3 1,2,11,4,2,3 2,7,15,5,7,7", map(1, 2, 3) + " " + map(4, 2, 3) + " " + map(5, 7, 7));
			seq.BankMode = P3Config.BankMode.Mode12x4;
			Assert.Equal("2,0,0,2,0,0 1,1,6,4,1,2 1,1,10,7,1,2 2,0,15,11,0,3", map(2, 0, 0) + " " + map(4, 1, 2) + " " + map(7, 1, 2) + " " + map(11, 0, 3));
		}

		[Fact]
		public void PacketDataSurvivesEncodingAndChecksumCatchesChanges()
		{
			byte[] data = { 0x80, 0x01, 0xFF, 0x7F, 0x00, 0x81, 0x40, 0xC3, 0x05 };
			byte[] enc = P3Seq.EncodeP3Data(data);
			Assert.Equal(16, enc.Length);
			Assert.All(enc, e => Assert.True(e < 0x80));
			// the first byte's top bit goes to bit 6 of the block's eighth byte, the seventh's to bit 0
			Assert.Equal("52 40", Bytes(enc, 7, 15));
			Assert.Equal(data.Concat(new byte[5]).ToArray(), P3Seq.DecodeP3Data(enc));

			Assert.Equal(1, P3Seq.CalcP3Csum(new byte[] { 0x7F }, new byte[] { 0x02 }));
			SysExMessage msg = AppDriver.Pattern(1, 2, 3, 7);
			Assert.True(P3Seq.P3CsumIsOK(msg));
			msg[12] ^= 0x01;
			Assert.False(P3Seq.P3CsumIsOK(msg));
			msg[12] ^= 0x01;
			msg[8] ^= 0x01;
			Assert.False(P3Seq.P3CsumIsOK(msg));
		}
	}
}
