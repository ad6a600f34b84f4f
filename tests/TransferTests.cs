/*
 * Drives transfers between the window's two grids and the P3 set up by AppDriver.STANDIN_P3:
 * transmit, bank, item and configuration requests, a timeout, a cancel, a firmware upload, reply
 * matching and a missing port. Most tests click an item first, so that the menu command acts on
 * that item's grid, then run the menu and read the outcome from the LCD through Lcd. Row 1 of the
 * LCD holds the progress as "done of total. retries" and row 2 holds the result, so most
 * assertions compare those rows.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Multimedia.Midi;
using P3Tools.P3;
using Xunit;

namespace P3Tools.Tests
{
	/// <summary>
	/// Request, transmit, firmware upload and cancel against the stand-in P3. Its memory lives as
	/// long as the test process, so each test uses slots and seeds of its own: bank 0 for the round
	/// trip, track 7 of physical bank 2 for requests the stand-in never answers.
	/// </summary>
	public class TransferTests
	{
		/// <summary>
		/// Trims each LCD row, so that rows can be compared without their padding.
		/// </summary>
		private static string[] Lcd(AppDriver p_App)
		{
			string[] rows = p_App.Lcd.Split('\n');
			for (int i = 0; i < rows.Length; i++)
				rows[i] = rows[i].Trim();
			return rows;
		}

		/// <summary>Loads p_File into the grid of p_Item through Load > SP3.</summary>
		private static void LoadSp3(AppDriver p_App, P3ControlSet p_Set, P3BasicItem p_Item, string p_File)
		{
			// The click picks the grid and the item the load menu acts on.
			p_App.Click(p_Set, p_Item);
			// The menu blocks on a file dialog, so it runs through Begin while ChooseFile answers
			// the dialog, and End waits for it to finish.
			IAsyncResult ar = p_App.Begin(() => p_App.Menu("mnuLoadSp3"));
			p_App.ChooseFile("opnFileSelect", p_File);
			p_App.End(ar);
		}

		/// <summary>
		/// Sorting puts the items of either P3Seq in the same order, so that two lists can be
		/// compared index by index.
		/// </summary>
		private static ArrayList Bank0(P3Seq p_Seq)
		{
			ArrayList items = p_Seq.GetAllUBankPartsPlaylists(0);
			items.AddRange(p_Seq.GetAllUBankPatterns(0));
			items.Sort();
			return items;
		}

		[Fact]
		public void TransmitAllIsAcknowledgedAndRequestsGiveItBackInTheOtherGrid()
		{
			// configuration, bank names/BPMs, then user bank 0: 8 parts/playlists and 8 x 16 patterns
			ArrayList items = new ArrayList(new object[] { "", AppDriver.Config(41), "", AppDriver.BankFTS(42) });
			for (int i = 0; i < 8; i++)
				items.AddRange(new object[] { "Part" + i, AppDriver.PartPlaylist(i, 50 + i) });
			// i runs over 128 patterns: i / 16 gives the track and i % 16 the pattern, so i = 127
			// gives track 7, pattern 15.
			for (int i = 0; i < 128; i++)
				items.AddRange(new object[] { "Pat" + i, AppDriver.Pattern(0, i / 16, i % 16, 60 + i) });
			// Null bank names write the file without them; the second argument selects the P3 the
			// transfers go to.
			using (AppDriver app = new AppDriver(p_Dir => AppDriver.WriteSp3(Path.Combine(p_Dir, "Bank0.sp3"), null, items.ToArray()), AppDriver.STANDIN_P3))
			{
				P3Seq top = app.Top.P3, bottom = app.Bottom.P3;
				LoadSp3(app, app.Top, top.GetUserPartsPlayList(0), Path.Combine(app.Dir, "Bank0.sp3"));
				// The last pattern loaded shows that the whole bank arrived, not just the first
				// items.
				Assert.NotNull(top.GetPhysicalPattern(P3Seq.GetPatternId(0, 7, 15)).DataSysEx);

				Assert.True(app.Menu("mnuTransmitAll"));
				// 138 packets: the configuration, the bank names/BPMs, 8 parts/playlists and 128
				// patterns.
				Assert.Equal(new string[] { "P3 Data Load ...", "0138 of 0138. 0000 retries", "COMPLETE" }, Lcd(app));

				// Bank 0 and the configuration come back from the stand-in into the empty bottom grid.
				app.Click(app.Bottom, bottom.GetPhysicalPattern(P3Seq.GetPatternId(0, 3, 4)));
				Assert.True(app.Menu("mnuRequestBank"));
				// 136 = 8 + 128: a bank request brings back parts/playlists and patterns but
				// neither the configuration nor the bank names.
				Assert.Equal(new string[] { "P3 Data Request ...", "0136 of 0136. 0000 retries", "COMPLETE" }, Lcd(app));
				ArrayList sent = Bank0(top), back = Bank0(bottom);
				Assert.Equal(136, back.Count);
				for (int i = 0; i < sent.Count; i++)
					Assert.Equal(AppDriver.Hex(((P3BasicItem)sent[i]).DataSysEx), AppDriver.Hex(((P3BasicItem)back[i]).DataSysEx));
				// The configuration stays empty after the bank request and is only filled by its
				// own request below.
				Assert.Null(bottom.GetConfig().DataSysEx);
				Assert.True(app.Menu("mnuRequestConfig"));
				Assert.Equal("0001 of 0001. 0000 retries", Lcd(app)[1]);
				Assert.Equal(AppDriver.Hex(AppDriver.Config(41)), AppDriver.Hex(bottom.GetConfig().DataSysEx));
			}
		}

		[Fact]
		public void RequestOfASlotTheP3DoesNotHoldFailsAfterTheTimeout()
		{
			using (AppDriver app = new AppDriver(null, AppDriver.STANDIN_P3))
			{
				P3Pattern pattern = app.Top.P3.GetPhysicalPattern(P3Seq.GetPatternId(2, 7, 15));
				app.Click(app.Top, pattern);
				// The elapsed time shows that the request waited for the timeout, which the range
				// puts between 5 and 8 seconds.
				DateTime start = DateTime.Now;
				Assert.True(app.Menu("mnuRequestItem"));
				Assert.InRange((DateTime.Now - start).TotalSeconds, 5, 8);
				string[] lcd = Lcd(app);
				Assert.Equal("P3 Data Request ...", lcd[0]);
				// Only the start of the row is checked, since the retry count after the timeout is
				// not fixed.
				Assert.StartsWith("0000 of 0001.", lcd[1]);
				Assert.Equal("FAILED", lcd[2]);
				// A failed request leaves the slot empty.
				Assert.Null(pattern.DataSysEx);
			}
		}

		[Fact]
		public void CancelXferStopsAWaitingRequest()
		{
			using (AppDriver app = new AppDriver(null, AppDriver.STANDIN_P3))
			{
				// A slot next to the one in the timeout test, which is also never answered.
				app.Click(app.Top, app.Top.P3.GetPhysicalPattern(P3Seq.GetPatternId(2, 7, 14)));
				DateTime start = DateTime.Now;
				// The request runs through Begin so that this thread can press cancel while the
				// request waits.
				IAsyncResult ar = app.Begin(() => app.Menu("mnuRequestItem"));
				// After a second the request is still waiting, and the cancel button is enabled.
				Thread.Sleep(1000);
				Button cancel = app.Part<Button>("btnCancelXfer");
				Assert.True(app.Run(() => cancel.Enabled));
				app.Run(() => cancel.PerformClick());
				app.End(ar);
				// Ending within 1 to 4 seconds, below the 5 second minimum of the timeout test,
				// shows that the cancel ended the wait.
				Assert.InRange((DateTime.Now - start).TotalSeconds, 1, 4);
				Assert.Equal("CANCELLED", Lcd(app)[2]);
				// Cancel is disabled again once no transfer runs.
				Assert.False(app.Run(() => cancel.Enabled));
			}
		}

		[Fact]
		public void FirmwareUploadSendsEverySysExBlockOfASyxOrMidFile()
		{
			// fw.syx: 3 blocks back to back; fw.mid: a standard MIDI file whose one track holds the
			// first 2 as F0 events (delta time, F0, length, the bytes after F0), then its end
			MemoryStream syx = new MemoryStream(), mid = new MemoryStream();
			// The track length is 2 * 42 + 4 = 88: two events of 3 header bytes plus 39 block
			// bytes each, then the 4-byte end event.
			mid.Write(new byte[] { 0x4D, 0x54, 0x68, 0x64, 0, 0, 0, 6, 0, 0, 0, 1, 0, 0x60, 0x4D, 0x54, 0x72, 0x6B, 0, 0, 0, 2 * 42 + 4 }, 0, 22);
			for (int i = 0; i < 3; i++)
			{
				byte[] block = new byte[40];
				// Byte 0 (F0) and byte 39 (F7) frame each 40-byte block, and the data after the id
				// fills positions 5 to 38; 90 + i makes the three blocks differ.
				block[0] = 0xF0;
				AppDriver.MANUFACTURER_ID.CopyTo(block, 1);
				AppDriver.Data(34, 90 + i).CopyTo(block, 5);
				block[39] = 0xF7;
				syx.Write(block, 0, 40);
				if (i < 2)
				{
					// Delta time 0, F0, then length 39: the block without its F0, up to and
					// including its F7.
					mid.Write(new byte[] { 0, 0xF0, 39 }, 0, 3);
					mid.Write(block, 1, 39);
				}
			}
			// The closing event whose 4 bytes the track length counts.
			mid.Write(new byte[] { 0, 0xFF, 0x2F, 0 }, 0, 4);
			using (AppDriver app = new AppDriver(p_Dir =>
			{
				File.WriteAllBytes(Path.Combine(p_Dir, "fw.syx"), syx.ToArray());
				File.WriteAllBytes(Path.Combine(p_Dir, "fw.mid"), mid.ToArray());
			}, AppDriver.STANDIN_P3))
			{
				app.Click(app.Top, app.Top.P3.GetUserPartsPlayList(0));
				foreach (string file in new string[] { "fw.syx", "fw.mid" })
				{
					IAsyncResult ar = app.Begin(() => app.Menu("mnuFirmwareUpload"));
					app.ChooseFile("opnFileSelect", Path.Combine(app.Dir, file));
					app.End(ar);
					// The .syx file holds all 3 blocks, the .mid file only the first 2.
					string count = file == "fw.syx" ? "0003" : "0002";
					Assert.Equal(new string[] { "Firmware upload ...", count + " of " + count + ". 0000 retries", "COMPLETE" }, Lcd(app));
				}
			}
		}

		[Fact]
		public void RepliesMatchARequestOnlyWithItsTypeIdBytesAndChecksum()
		{
			// inside a running program: requests carry the manufacturer id read from its config
			using (new AppDriver())
			{
				// A P3Seq outside either grid, used only to build request packets.
				P3Seq seq = new P3Seq();
				SysExMessage rqst = seq.GetPhysicalPattern(P3Seq.GetPatternId(1, 2, 3)).RqstSysEx;
				// A reply matches even though its contents (5) differ, since only the type, id
				// bytes and checksum are compared.
				Assert.True(P3Seq.IsMatchingResponse(rqst, AppDriver.Pattern(1, 2, 3, 5)));
				// A different pattern number, then a different track, each fail the match.
				Assert.False(P3Seq.IsMatchingResponse(rqst, AppDriver.Pattern(1, 2, 4, 5)));
				Assert.False(P3Seq.IsMatchingResponse(rqst, AppDriver.Pattern(1, 3, 3, 5)));
				// A packet of another type fails the match even though it has the same number of
				// id bytes.
				Assert.False(P3Seq.IsMatchingResponse(rqst, AppDriver.PartPlaylist(10, 5)));
				Assert.False(P3Seq.IsMatchingResponse(seq.GetUserPartsPlayList(1, 2).RqstSysEx, AppDriver.PartPlaylist(11, 5)));
				SysExMessage bad = AppDriver.Pattern(1, 2, 3, 5);
				// Flipping one bit of the checksum byte is enough to reject an otherwise identical
				// reply.
				bad[bad.Length - 2] ^= 1;
				Assert.False(P3Seq.IsMatchingResponse(rqst, bad));
				// the configuration has no id bytes: any packet of its type matches
				Assert.True(P3Seq.IsMatchingResponse(seq.GetConfig().RqstSysEx, AppDriver.Config(6)));
			}
		}

		[Fact]
		public void P3OnAMissingPortShowsMidiPortErrorWithoutATransfer()
		{
			// Setting the definition's input to port 5 points it at a port that does not exist,
			// since only one input port is listed.
			using (AppDriver app = new AppDriver(null, AppDriver.STANDIN_P3.Replace("\"P3In0\" value=\"0\"", "\"P3In0\" value=\"5\"")))
			{
				app.Click(app.Top, app.Top.P3.GetUserPartsPlayList(0));
				IAsyncResult ar = app.Begin(() => app.Menu("mnuRequestItem"));
				Assert.Equal("P3 Tools Error", app.CloseMessageBox());
				// Once the box is closed, the menu must return within 5 seconds instead of waiting
				// out a transfer timeout.
				Assert.True(ar.AsyncWaitHandle.WaitOne(5000));
				app.End(ar);
				// 0000 of 0000 shows that no packet was counted before the port error.
				Assert.Equal(new string[] { "P3 Data Request ...", "0000 of 0000. 0000 retries", "Midi Port Error" }, Lcd(app));
				Assert.False(app.Run(() => app.Part<Button>("btnCancelXfer").Enabled));
			}
		}
	}
}
