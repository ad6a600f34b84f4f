/*
 * Converts between raw byte streams, SysExMessage objects, byte arrays and hex strings.
 * SplitSysExStream cuts a stream into messages at 0xF0 and 0xF7 and returns them in order in a
 * Queue. SysExAsBytes adds a leading status byte and BytesAsSysEx takes it off. The string pair
 * goes through these two, so a message survives SysExAsString followed by StringAsSysEx.
 */
using System;
using System.Collections;

using Multimedia.Midi;

namespace P3Tools.Misc {
	
	/// <summary>
	/// Description of MidiUtilities.
	/// </summary>
	public class MidiUtilities {
		public MidiUtilities()
		{
		}

		/* ########################################################################## */
		/* ### STATIC FUNCTIONS ##################################################### */
		/* ########################################################################## */

		public static Queue SplitSysExStream(byte[] p_Firmware)
		{
			bool inSysEx = false;

			Queue sysExQ = new Queue();
			ArrayList stream = new ArrayList(); ;
			for (int idx = 0; idx < p_Firmware.Length; idx++) {

				// Check for start of system exclusive.
				if (p_Firmware[idx] == (byte) SysExType.Start) {
					// The 0xF0 byte itself is not kept, so each message holds the bytes after it
					// up to and including 0xF7.
					stream.Clear();
					inSysEx = true;

				// Check for end of system exclusive.
				} else if (p_Firmware[idx] == (byte) SysExType.End) {
					stream.Add(p_Firmware[idx]);

					byte[] temp = (byte[]) stream.ToArray(typeof(byte));

					// Building a SysExMessage as "current" sysex.
					SysExMessage sysEx = new SysExMessage(SysExType.Start, temp);
					// Bytes after a 0xF7 and before the next 0xF0 go into stream but are dropped
					// by the next Clear. Bytes after the last 0xF7 never become a message.
					sysExQ.Enqueue(sysEx);
					
				// All other bytes.
				} else {

					// When the stream starts with a sysex start, every data byte is kept.
					if (p_Firmware[0] == 0xf0) {
						stream.Add(p_Firmware[idx]);
						
						// Otherwise a status byte and the byte following it are skipped.
					} else if ((p_Firmware[idx] & 0x80) == 0x80) {
						inSysEx = true;
					} else if (inSysEx) {
						inSysEx = false;
					} else {
						stream.Add(p_Firmware[idx]);
					}
				}
			}


			return sysExQ;
		}

		public static bool SysExAreEqual(SysExMessage p_SysEx1, SysExMessage p_SysEx2)
		{
			bool isEqual = true;

			if (p_SysEx1.Type != p_SysEx2.Type) {
				isEqual = false;
			} else if (p_SysEx1.Length != p_SysEx2.Length) {
				isEqual = false;
			} else {
				// The loop stops before the last byte, so messages that differ only there compare
				// equal.
				for (int byteIdx = 0; byteIdx < p_SysEx1.Length - 1; byteIdx++) {
					if (p_SysEx1[byteIdx] != p_SysEx2[byteIdx]) {
						isEqual = false;
						break;
					}
				}
			}

			return isEqual;
		}

		public static byte[] SysExAsBytes(SysExMessage p_SysEx)
		{
			byte[] temp = new byte[p_SysEx.Length + 1];

			switch(p_SysEx.Type) {
				case SysExType.Start:
					// A type other than Start or End leaves the first byte as 0.
					temp[0] = 0xF0;
					break;

				case SysExType.End:
					temp[0] = 0xF7;
					break;

				default:
					break;
			}

			for (int byteIdx = 0; byteIdx < p_SysEx.Length; byteIdx++ ) { 
				temp[byteIdx + 1] = p_SysEx[byteIdx];
			}

			return temp;
		}

		public static SysExMessage BytesAsSysEx(byte[] p_Bytes)
		{
			byte[] temp;
			SysExType sysexType = SysExType.Start;

			switch(p_Bytes[0]) {
				case 0xF0:
					sysexType = SysExType.Start;
					break;
					
				case 0xF7:
					sysexType = SysExType.End;
					break;

				default:
					break;
			}

			// An empty p_Bytes throws at the index above. A first byte other than 0xF0 or 0xF7 is
			// still dropped, and the type stays Start.
			temp = ArrayFuncs.DuplicateArrayBytes(p_Bytes, 1, p_Bytes.Length - 1);

			SysExMessage sysEx = new SysExMessage(sysexType, temp);

			return sysEx;
		}

		public static string SysExAsString(SysExMessage p_SysEx)
		{
			string tempStr = "";

			byte[] temp = SysExAsBytes(p_SysEx);
			
			foreach (byte curByte in temp)
				tempStr += curByte.ToString("X2");

			return tempStr;

		}

		public static SysExMessage StringAsSysEx(string p_SysExStr)
		{
			// An odd-length string loses its last character, and a non-hex pair makes
			// Convert.ToByte throw FormatException. For "F04310", the bytes F0 43 10 become a
			// Start message holding 43 10.
			byte[] tempBytes = new byte[p_SysExStr.Length / 2];

			string tempStr = p_SysExStr;

			for (int byteIdx = 0; byteIdx < tempBytes.Length; byteIdx++) {
				string byteStr = tempStr.Substring(0, 2);
				tempStr = tempStr.Remove(0, 2);

				tempBytes[byteIdx] = Convert.ToByte(byteStr, 16);
			}

			return BytesAsSysEx(tempBytes);
		}
	}
}
