/*
 * Holds the sequencer's in-memory model and the SysEx protocol helpers around it. The constructor
 * builds one config item, one bank/FTS item, 384 physical patterns and 96 parts/playlists up
 * front, so HandleRxedSysExPacket only routes each received packet by its type byte into the
 * matching existing item. Static helpers share one packet layout: the manufacturer id, then the
 * type and id bytes, then the data in 7-to-8 encoding, a checksum and the end byte. The checksum
 * is taken over the raw type and id bytes plus the decoded data. The static acknowledge packets
 * are built once on first request and then shared.
 */
using System;
using System.Collections;
using ArrayFuncs = P3Tools.Misc.ArrayFuncs;
using MidiUtilities = P3Tools.Misc.MidiUtilities;

namespace P3Tools.P3
{
	public sealed class P3Seq
	{
        // A set of standard P3 firmware response packets, one for
        // each type of response.  This allows an instance to be compared
        // against a response to see if it is the same, then to avoid creating
        // new ones if we can share a single instance.
        private static Multimedia.Midi.SysExMessage m_GoodDataAck = null; // 00 50 33 10 blah 247
        private static Multimedia.Midi.SysExMessage m_BadDataNak = null; // 00 50 33 1E blah 247
        private static Multimedia.Midi.SysExMessage m_FirmwareAck = null; // F0 33 60 10 blah 247
        private static Multimedia.Midi.SysExMessage m_FirmwareAllOkAck = null;  // F0 33 60 20 blah 247
        private static Multimedia.Midi.SysExMessage m_FirmwareBadDataNak = null; // F0 33 60 1E blah 247
        private static Multimedia.Midi.SysExMessage m_FirmwareBadCsumNak = null; // F0 33 60 2E blah 247
        public const byte TypeAck = 0x10; // Firmware says to carry on with its burst of sysex data
        public const byte TypeAllOK = 0x20; // Firmware says well done, burst succeeded
        public const byte TypeBadData = 0x1E; // Firmware says your data is wrong - usually sending data when it's new to P3
        public const byte TypeBadCsum = 0x2E; // Firmware says Bad Checksum
        private const byte TypeConfig = 0x04; // part type - config unit
        private const byte TypeBankFTS = 0x03; // part type - bank fts unit
        private const byte TypeTrackPartPlaylist = 0x02; // part type - track part/playlist
        private const byte TypeTrackPattern = 0x01; // part type - track pattern
        private P3Config m_ConfigData;
        private P3BankFTS m_BankFTS;
        private P3PatternSet m_P3PatternSet = new P3PatternSet();
        private P3PartsPlaylistsSet m_P3PartsPlaylistsSet = new P3PartsPlaylistsSet();
        //Valid only if FirmwareVersion >= 3.60p
        private int m_MemoryOsVersion = -1;
        /// <summary>
        /// CTor
        /// </summary>
        public P3Seq()
        {
            // The config item is built first because BankMode, NumOfUserBanks and
            // NumOfUserPatternsPerTrack all read it.
            m_ConfigData = new P3Config(this);
            m_BankFTS = new P3BankFTS(this);
            ConstructP3Patterns();
            ConstructP3PartsPlaylists();
        }

        //Valid only if FirmwareVersion >= 3.60p
        public int MemoryOsVersion
        {
            // Stays -1 until HandleRxedSysExPacket has stored a config packet flagged as coming
            // from the device.
            get { return m_MemoryOsVersion; }
        }
        public P3Config.BankMode BankMode
        {
            get { return m_ConfigData.P3BankMode; }
            set { m_ConfigData.P3BankMode = value; }
        }
        public int NumOfUserBanks
        {
            // Each mode gives 48 user patterns per track (12x4, 6x8, 3x16), which is what lets
            // SetPatternUserValues spread them over 3 physical banks of 16 patterns. Any mode
            // outside the three cases counts as 3 banks.
            get
            {
                int NumBanks = 0;
                switch (BankMode)
                {
                    case P3Config.BankMode.Mode12x4:	// 12 bank x 4 track x 4 pattern
                        NumBanks = 12;
                        break;
                    case P3Config.BankMode.Mode6x8:		// 6 bank x 8 track x 8 pattern
                        NumBanks = 6;
                        break;
                    case P3Config.BankMode.Mode3x16:	// 3 bank x 8 track x 16 pattern
                    default:
                        NumBanks = 3;
                        break;
                }

                return NumBanks;
            }
        }
        public int NumOfUserTracks
        {
            get { return 8; }	// (Track01...Track08) 
        }
        public int NumOfUserPatternsPerTrack
        {
            // Reads the same config value as BankMode. Any mode outside the three cases gives 16
            // patterns per track.
            get
            {
                int NumPatns = 0;
                switch (m_ConfigData.P3BankMode)
                {
                    case P3Config.BankMode.Mode12x4:	// 12 bank x 4 track x 4 pattern
                        NumPatns = 4;
                        break;
                    case P3Config.BankMode.Mode6x8:		// 6 bank x 8 track x 8 pattern
                        NumPatns = 8;
                        break;
                    case P3Config.BankMode.Mode3x16:	// 3 bank x 8 track x 16 pattern
                    default:
                        NumPatns = 16;
                        break;
                }

                return NumPatns;
            }
        }
        /// <summary>
        /// Each call overwrites the packet held by a preconstructed item and returns that same
        /// shared instance, so callers get the same object each time a given slot is received. A
        /// type outside the four known ones returns null and changes nothing.
        /// </summary>
        public P3BasicItem HandleRxedSysExPacket(Multimedia.Midi.SysExMessage p_SysEx, bool FromP3)
        {
            P3BasicItem RxedItem = null;
            int ThisType = p_SysEx[6]; // each packet has a type, each type implies a length
            switch (ThisType)
            {
                case TypeConfig:
                    RxedItem = StoreRxedConfig(p_SysEx);
                    //This is present from 3.60p, first version to include UserPremium
                    if (FromP3)
                    {
                        // The cast cannot fail, because StoreRxedConfig always returns
                        // m_ConfigData.
                        P3Config maybeP3Config = (P3Config)RxedItem;
                        m_MemoryOsVersion = maybeP3Config.MemoryOsVersion;
                    }
                    break;
                case TypeBankFTS:
                    RxedItem = StoreRxedBankFTS(p_SysEx);
                    break;
                case TypeTrackPartPlaylist:
                    RxedItem = StoreRxedPartPlaylist(p_SysEx);
                    break;
                case TypeTrackPattern:
                    RxedItem = StoreRxedPattern(p_SysEx);
                    break;
                default:
                    RxedItem = null; // on the way out
                    RxedItem = null;
                    break;
            }
            return RxedItem;
        }
        private P3BasicItem StoreRxedConfig(Multimedia.Midi.SysExMessage p_SysEx)
        {
            // there are no identifying bytes in a config packet
            // just store immediately
            m_ConfigData.DataSysEx = p_SysEx;
            return m_ConfigData;

        }
        private P3BasicItem StoreRxedBankFTS(Multimedia.Midi.SysExMessage p_SysEx)
        {
            // there are no identifying bytes in a BankFTS packet
            // just store immediately
            m_BankFTS.DataSysEx = p_SysEx;
            return m_BankFTS;

        }
        private P3BasicItem StoreRxedPartPlaylist(Multimedia.Midi.SysExMessage p_SysEx)
        {
            // Byte 7 is used directly as the set key, so it must equal the id that
            // P3PartsPlaylists.GetPartsPlayListId gave when the set was built.
            int thisChannel;
            thisChannel = p_SysEx[7];

            // store packet in relevant Part/Playlist			
            P3PartsPlaylists ppl = m_P3PartsPlaylistsSet[thisChannel];
            ppl.DataSysEx = p_SysEx;
            ppl.VisualItem.Refresh();
            return ppl;
        }
        private P3BasicItem StoreRxedPattern(Multimedia.Midi.SysExMessage p_SysEx)
        {
            int thisPBank;
            int thisTrack;
            int thisPattern;
            // Byte 7 packs the bank above the low three track bits. For example, 0x13 (19) gives
            // bank 19 >> 3 = 2 and track 19 & 7 = 3.
            thisPBank = p_SysEx[7] >> 3;
            thisTrack = p_SysEx[7] & 7;
            thisPattern = p_SysEx[8];

            // store packet in relevant pattern			
            int patternId = GetPatternId(thisPBank, thisTrack, thisPattern);
            P3Pattern xPattern = m_P3PatternSet[patternId];
            xPattern.DataSysEx = p_SysEx;
            xPattern.VisualItem.Refresh();
            return xPattern;
        }

        /// <summary>
        /// Adds every byte of all given arrays and keeps the sum mod 128, so the result always fits
        /// in seven bits. For example, 0x7F and 0x02 sum to 129, which gives 1. Empty input gives
        /// 0.
        /// </summary>
        public static byte CalcP3Csum(params byte[][]p_Data)
        {
			byte[] allData = ArrayFuncs.ConcatByteArrays(p_Data);

            // calc checksum
            int CC = 0;
            foreach (byte thisByte in allData)
            {
                CC += thisByte;
            }
            CC %= 128 ;
            byte CCbyte = (byte)CC;
            return CCbyte;
        }

		public static bool P3CsumIsOK(byte p_ExpectedChecksum, params byte[][] p_Data)
		{
			// Any exception while summing is reported as a mismatch rather than thrown.
			try
			{
				bool ChecksumIsGood = false;

				byte csum = CalcP3Csum(p_Data);

				// compare calculated checksum with supplied checksum
				if (csum == p_ExpectedChecksum)
					ChecksumIsGood = true;

				return ChecksumIsGood;
			}
			catch
			{
				return false;
			}
		}
		public static bool P3CsumIsOK(Multimedia.Midi.SysExMessage p_SysEx)
		{
			try
			{
				// This works on the byte form, so the type byte is read at index 7 and the
				// checksum is read as the second-to-last byte.
				byte[] SysEx = MidiUtilities.SysExAsBytes(p_SysEx);

				// get key packet indicators
				int ThisType = SysEx[7];
				// The header count includes the bytes before the type byte. Config and bank/FTS
				// packets have no id bytes after the type, a part/playlist has one and a pattern
				// has two. An unknown type is treated like config.
				int NumHdrBytes = 8;
				switch (ThisType)
				{
					case TypeConfig:
						NumHdrBytes = 8;
						break;
					case TypeBankFTS:
						NumHdrBytes = 8;
						break;
					case TypeTrackPartPlaylist:
						NumHdrBytes = 9;
						break;
					case TypeTrackPattern:
						NumHdrBytes = 10;
						break;
				}

				// segregate name, data bytes and checksum byte
				int NumEncData = SysEx.Length - 2 - NumHdrBytes;
				int ChecksumIdx = SysEx.Length - 2;

				// copy out segregated bytes
				byte[] EncDataToDecode = ArrayFuncs.DuplicateArrayBytes(SysEx, 7, NumHdrBytes - 7);
				// If the encoded length is not a multiple of 8, DecodeP3Data drops the trailing
				// partial block, so those bytes never reach the checksum.
				byte[] DataToDecode = DecodeP3Data(SysEx, NumHdrBytes, NumEncData);
				byte ExpectedChecksum = SysEx[ChecksumIdx];

				byte[][] AllData = new byte[2][];
				AllData[0] = EncDataToDecode;
				AllData[1] = DataToDecode;

				// The checksum is compared against raw type and id bytes plus decoded data. This
				// matches what the DataSysEx getter in P3BasicItem writes, so both sides must keep
				// the same rule.
				return P3CsumIsOK(ExpectedChecksum, AllData);
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Turns 8-bit data into 7-bit-safe blocks. Each group of 7 input bytes becomes its 7
		/// low-seven-bit values followed by one byte that gathers their top bits, with the first
		/// byte's top bit in bit 6. For example, 10 input bytes pad to 2 blocks, which is 14 bytes
		/// of data and 16 of output.
		/// </summary>
		public static byte[] EncodeP3Data(byte[] p_BytesToEncode)
		{
			// pad the data out to whole blocks of 7 bytes
			int NumBlocks = (p_BytesToEncode.Length + 6) / 7;
			byte[] UnencData = new byte[NumBlocks * 7];
			// The zero fill makes any padding in the last block encode and decode as zero bytes.
			ArrayFuncs.FillArrayWithByte(ref UnencData, 0);

			// copy in the data bytes we read
			ArrayFuncs.CopyArrayBytes(p_BytesToEncode, ref UnencData);
			// The parameter variable is pointed at a new output buffer, so the caller's array is
			// not written to.
			p_BytesToEncode = new byte[NumBlocks * 8];

			int DataIdx = 0;
			int SysexIdx = 0;
			int ByteNum = 0;
			byte HiBits = 0;
			for (int i = 0; i < NumBlocks; i++)
			{
				for (ByteNum = 0; ByteNum < 7; ByteNum++)
				{
					// handle sysex idx and bytes
					p_BytesToEncode[SysexIdx++] = (byte)(UnencData[DataIdx] & 0x7F);

					// calc top upper nibble
					HiBits = (byte)((HiBits << 1) | ((UnencData[DataIdx] >> 7) & 0x01));
					DataIdx++;
				}

				p_BytesToEncode[SysexIdx++] = (byte)HiBits;
				HiBits = 0;
			}

			return p_BytesToEncode;
		}

		public static byte[] DecodeP3Data(byte[] p_BytesToDecode)
		{
			return DecodeP3Data( p_BytesToDecode, 0, p_BytesToDecode.Length );
		}

		/// <summary>
		/// Reverses EncodeP3Data starting at p_StartIdx. Only whole 8-byte blocks are decoded, so
		/// the output length is always a multiple of 7 and any padding added by the encoder stays
		/// as trailing zeros.
		/// </summary>
		public static byte[] DecodeP3Data(byte[] p_BytesToDecode, int p_StartIdx, int p_Length)
		{
			// calc number of encoded bytes
			int NumBlocks = p_Length / 8;
			int NumDataBytes = NumBlocks * 7;
			byte[] outByte = new byte[NumDataBytes];

			int ThisDataIdx = p_StartIdx;
			int OutByteIdx = 0;
			int k = 0;
			int iCount = 0;
			byte HiBit = 0;
			int hVal = 0;
			int Val1 = 0;
			int lVal = 0;
			for (k = 0; k < NumBlocks; k++)
			{
				// The eighth byte of each block holds the top bits, so it is read before the seven
				// data bytes it belongs to.
				hVal = (p_BytesToDecode[ThisDataIdx + 7]);
				for (iCount = 0; iCount < 7; iCount++)
				{
					// get the low 7 bits
					lVal = (p_BytesToDecode[ThisDataIdx]);

					// shift the high bit val to its place
					hVal = hVal << 1;

					// mask off the remaining bits
					HiBit = (byte)(hVal & 0x80);

					// Shifting left and then masking 0x80 takes the top bits in the order the
					// encoder stored them. A high-bits byte of 0x40 gives 0x80 for the first byte
					// and 0 for the rest.
					Val1 = lVal + HiBit;
					outByte[OutByteIdx++] = (byte)Val1;

					// handle increments
					ThisDataIdx++;
				}

				// Steps past the high-bits byte to the start of the next block.
				ThisDataIdx++;
			}

			return outByte;
		}
        public static Multimedia.Midi.SysExMessage FirmwareAck()
        {
            // Built once and cached in a static field, so every caller shares the same message
            // object.
            if (m_FirmwareAck == null)
            {
                byte[] SysEx = new byte[5];
                SysEx[0] = Consts.Instance.ManufacturerId[0];
                SysEx[1] = Consts.Instance.ManufacturerId[1];
                SysEx[2] = Consts.Instance.ManufacturerId[2];
                SysEx[3] = 0x10;
                SysEx[4] = 0xF7;
                m_FirmwareAck = new Multimedia.Midi.SysExMessage(Multimedia.Midi.SysExType.Start, SysEx);
            }

            return m_FirmwareAck;
        }
        public static bool IsFirmwareAck(Multimedia.Midi.SysExMessage p_SysEx)
        {
            try
            {
                // Indexes 0 to 2 hold the manufacturer id, so the short firmware replies carry
                // their type at 3 and the end byte at 4.
                if (P3Seq.IsEvvalioSysExPacket(p_SysEx) &&
                    p_SysEx[3] == 0x10 && 
                    p_SysEx[4] == 0xF7)
                    return true;

                return false;
            }
            catch
            {
                return false;
            }
        }
        public static Multimedia.Midi.SysExMessage FirmwareAllOkAck()
        {
            if (m_FirmwareAllOkAck == null)
            {
                byte[] SysEx = new byte[5];
                SysEx[0] = Consts.Instance.ManufacturerId[0];
                SysEx[1] = Consts.Instance.ManufacturerId[1];
                SysEx[2] = Consts.Instance.ManufacturerId[2];
                SysEx[3] = 0x20;
                SysEx[4] = 0xF7;
                m_FirmwareAllOkAck = new Multimedia.Midi.SysExMessage(Multimedia.Midi.SysExType.Start, SysEx);
            }

            return m_FirmwareAllOkAck;
        }
        public static bool IsFirmwareAllOkAck(Multimedia.Midi.SysExMessage p_SysEx)
        {
            try
            {
                if (P3Seq.IsEvvalioSysExPacket(p_SysEx) &&
                    p_SysEx[3] == 0x20 &&
                    p_SysEx[4] == 0xF7)
                    return true;

                return false;
            }
            catch
            {
                return false;
            }
        }
        public static Multimedia.Midi.SysExMessage FirmwareBadDataNak()
        {
            if (m_FirmwareBadDataNak == null)
            {
                byte[] SysEx = new byte[5];
                SysEx[0] = Consts.Instance.ManufacturerId[0];
                SysEx[1] = Consts.Instance.ManufacturerId[1];
                SysEx[2] = Consts.Instance.ManufacturerId[2];
                SysEx[3] = 0x1E;
                SysEx[4] = 0xF7;
                m_FirmwareBadDataNak = new Multimedia.Midi.SysExMessage(Multimedia.Midi.SysExType.Start, SysEx);
            }

            return m_FirmwareBadDataNak;
        }
        public static bool IsFirmwareBadDataNak(Multimedia.Midi.SysExMessage p_SysEx)
        {
            try
            {
                if (P3Seq.IsEvvalioSysExPacket(p_SysEx) &&
                    p_SysEx[3] == 0x1E &&
                    p_SysEx[4] == 0xF7)
                    return true;

                return false;
            }
            catch
            {
                return false;
            }
        }
        public static Multimedia.Midi.SysExMessage FirmwareBadCsumNak()
        {
            if (m_FirmwareBadCsumNak == null)
            {
                byte[] SysEx = new byte[5];
                SysEx[0] = Consts.Instance.ManufacturerId[0];
                SysEx[1] = Consts.Instance.ManufacturerId[1];
                SysEx[2] = Consts.Instance.ManufacturerId[2];
                SysEx[3] = 0x2E;
                SysEx[4] = 0xF7;
                m_FirmwareBadCsumNak = new Multimedia.Midi.SysExMessage(Multimedia.Midi.SysExType.Start, SysEx);
            }

            return m_FirmwareBadCsumNak;
        }
        public static bool IsFirmwareBadCsumNak(Multimedia.Midi.SysExMessage p_SysEx)
        {
            try
            {
                if (P3Seq.IsEvvalioSysExPacket(p_SysEx) &&
                    p_SysEx[3] == 0x2E &&
                    p_SysEx[4] == 0xF7)
                    return true;

                return false;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Unlike the firmware replies, this one carries the 00 50 33 prefix after the manufacturer
        /// id, so its type sits at 6 and its end byte at 7.
        /// </summary>
        public static Multimedia.Midi.SysExMessage GoodDataAck()
        {
            if (m_GoodDataAck == null)
            {
                byte[] SysEx = new byte[8];
                SysEx[0] = Consts.Instance.ManufacturerId[0];
                SysEx[1] = Consts.Instance.ManufacturerId[1];
                SysEx[2] = Consts.Instance.ManufacturerId[2];
                SysEx[3] = 0;
                SysEx[4] = 0x50;
                SysEx[5] = 0x33;
                SysEx[6] = 0x10;
                SysEx[7] = 0xF7;
                m_GoodDataAck = new Multimedia.Midi.SysExMessage(Multimedia.Midi.SysExType.Start, SysEx);
            }

            return m_GoodDataAck;
        }
        public static bool IsGoodDataAck(Multimedia.Midi.SysExMessage p_SysEx)
        {
            try
            {
                // IsP3SysExPacket checks the same prefix, so an ack only counts when it has the
                // long form.
                if (P3Seq.IsP3SysExPacket(p_SysEx) &&
                    p_SysEx[6] == 0x10 &&
                    p_SysEx[7] == 0xF7)
                    return true;

                return false;
            }
            catch
            {
                return false;
            }
        }

        public static Multimedia.Midi.SysExMessage BadDataNak()
        {
            if (m_BadDataNak == null)
            {
                byte[] SysEx = new byte[8];
				SysEx[0] = Consts.Instance.ManufacturerId[0];
				SysEx[1] = Consts.Instance.ManufacturerId[1];
				SysEx[2] = Consts.Instance.ManufacturerId[2];
                SysEx[3] = 0;
                SysEx[4] = 0x50;
                SysEx[5] = 0x33;
                SysEx[6] = 0x1E;
                SysEx[7] = 0xF7;
                m_BadDataNak = new Multimedia.Midi.SysExMessage(Multimedia.Midi.SysExType.Start, SysEx);
            }

            return m_BadDataNak;
        }

        public static bool IsBadDataNak(Multimedia.Midi.SysExMessage p_SysEx)
        {
            try
            {
                if (P3Seq.IsP3SysExPacket(p_SysEx) &&
                    p_SysEx[6] == 0x1E &&
                    p_SysEx[7] == 0xF7)
                    return true;

                return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Two other three-byte ids are also accepted. When one of them matches, its bytes are
        /// overwritten in place with the configured id, so the caller's message is changed and
        /// later checks see the standard id.
        /// </summary>
        public static bool IsEvvalioSysExPacket(Multimedia.Midi.SysExMessage p_SysEx)
        {
            try
            {
                // evvalio packets have manufac ID of Evvalio
                if (p_SysEx[0] == Consts.Instance.ManufacturerId[0] &&
                    p_SysEx[1] == Consts.Instance.ManufacturerId[1] &&
                    p_SysEx[2] == Consts.Instance.ManufacturerId[2])
                    return true;

                // OR the JUNO's manufact ID 
                if (p_SysEx[0] == 0 && p_SysEx[1] == 32 && p_SysEx[2] == 95)
                {
                    // convert overtly to evvalio packet
                    p_SysEx[0] = Consts.Instance.ManufacturerId[0];
                    p_SysEx[1] = Consts.Instance.ManufacturerId[1];
                    p_SysEx[2] = Consts.Instance.ManufacturerId[2];

                    return true;
                }

                // OR the DrumQ's manufact ID 
                if (p_SysEx[0] == 67 && p_SysEx[1] == 74 && p_SysEx[2] == 70)
				{
					// convert overtly to evvalio packet
					p_SysEx[0] = Consts.Instance.ManufacturerId[0];
					p_SysEx[1] = Consts.Instance.ManufacturerId[1];
					p_SysEx[2] = Consts.Instance.ManufacturerId[2];

					return true;
				}

                return false;
            }
            catch
            {
                return false;
            }
        }
        public static bool IsP3SysExPacket(Multimedia.Midi.SysExMessage p_SysEx)
        {
            try
            {
                // Besides the manufacturer check, this also needs the three-byte prefix 00 50 33
                // at indexes 3 to 5.
                if (P3Seq.IsEvvalioSysExPacket(p_SysEx) &&
                    p_SysEx[3] == 0x00 && 
                    p_SysEx[4] == 0x50 &&
                    p_SysEx[5] == 0x33)
                    return true;

                return false;
            }
            catch
            {
                return false;
            }
        }
        public static bool IsMatchingResponse(Multimedia.Midi.SysExMessage p_SysExTxed, Multimedia.Midi.SysExMessage p_SysExRxed)
        {
            bool Match = false;
            if (P3Seq.IsP3SysExPacket(p_SysExRxed))
            {
                byte[] TxedSysEx = MidiUtilities.SysExAsBytes(p_SysExTxed);
                byte[] RxedSysEx = MidiUtilities.SysExAsBytes(p_SysExRxed);

                // get key packet indicators
                int TxedType = TxedSysEx[7];
                int RxedType = RxedSysEx[7];
                // Gives how many bytes from index 8 of the sent request must reappear in the
                // reply. Zero means any reply of the paired type is accepted. A type outside the
                // four cases also compares nothing.
                int NumHdrBytesOfDataToMatch = 0;
                switch (TxedType)
                {
                    case 0x24: // track
                        NumHdrBytesOfDataToMatch = 0; // cannot guarantee that RxedData is for same track
                        break;
                    case 0x23: // track part/playlist
                        NumHdrBytesOfDataToMatch = 0; // cannot guarantee that RxedData is for same track
                        break;
                    case 0x22: // track pattern
                        NumHdrBytesOfDataToMatch = 1; // skip first header byte which contains iPBank/iTrack
                        break;
                    case 0x21: // bank/FTS
                        NumHdrBytesOfDataToMatch = 2; // check for SSTmode and SyncImage status
                        break;
                }

                // is the Txed Type paired with the Rxed Type
                if (TxedType == RxedType + 32) //only downloads match such a pair
                {
                    // if so, does the data match or does it not need to match (i.e. Track-Sync-Waiting type situation)
                    Match = NumHdrBytesOfDataToMatch == 0 || ArrayFuncs.ArrayBytesAreEqual(TxedSysEx, RxedSysEx, 8, NumHdrBytesOfDataToMatch);
					// A header match alone is not enough. The reply must also pass the checksum
					// test, and a bad checksum makes the reply not match.
					if (Match)
						Match = P3CsumIsOK(p_SysExRxed);
                }
            }
            return Match;
        }

		/// <summary>
		/// Builds all 12 user banks by 8 tracks whatever the current bank mode.
		/// GetAllPartsPlaylists trims this to the mode only when asked.
		/// </summary>
		private void ConstructP3PartsPlaylists()
		{
			// populate Parts/Playlists
			for (int UBank = 0; UBank < 12; UBank++)
			{
				for (int UTrack = 0; UTrack < 8; UTrack++)
				{
					// construct part/playlist
					P3PartsPlaylists LoPartPlaylist = new P3PartsPlaylists(this, UBank, UTrack);

					// add to part/playlist set
					int channelId = P3PartsPlaylists.GetPartsPlayListId(UBank, UTrack);
					m_P3PartsPlaylistsSet.Add(channelId, LoPartPlaylist);
				}
			}
		}

        /// <summary>
        /// Builds every physical slot, 3 banks by 8 tracks by 16 patterns, each keyed by
        /// GetPatternId, so StoreRxedPattern and SetPatternUserValues can look any slot up
        /// directly.
        /// </summary>
        private void ConstructP3Patterns()
        {
            // populate Patterns
            for (int PBank = 0; PBank < 3; PBank++)
            {
                for (int Track = 0; Track < 8; Track++)
                {
                    for (int Pattern = 0; Pattern < 16; Pattern++)
                    {
                        // construct pattern
                        P3Pattern LoPatn = new P3Pattern(this, PBank, Track, Pattern);

                        // add to pattern array
                        int PatternID = GetPatternId(PBank, Track, Pattern);
                        m_P3PatternSet.Add(PatternID, LoPatn);
                    }
                }
            }
        }

		public P3Config GetConfig()
		{
			return m_ConfigData;
		}
		public P3BankFTS GetBankFTS()
		{
			return m_BankFTS;
		}

        public P3PartsPlaylists GetUserPartsPlayList(int p_PartsPlayListId)
        {
            P3PartsPlaylists PPL = (P3PartsPlaylists)m_P3PartsPlaylistsSet[p_PartsPlayListId];
            return PPL;
        }
        public P3PartsPlaylists GetUserPartsPlayList(int p_UserBank, int p_UserId)
        {
            int thisPartsPlayListId = P3PartsPlaylists.GetPartsPlayListId(p_UserBank, p_UserId);
            return GetUserPartsPlayList(thisPartsPlayListId);
        }

        public ArrayList GetAllPartsPlaylists(bool p_BankModeRestricted)
        {
            // construct array list
            ArrayList allPartPlayLists;
            ArrayList allPartPlayListsFromP3Set = new ArrayList(m_P3PartsPlaylistsSet.Values);
            // When restricted, keeps only playlists whose user bank is below the bank count of the
            // current mode. A mode outside the three cases adds nothing.
            if (p_BankModeRestricted)
            {
                allPartPlayLists = new ArrayList();
                foreach (P3BasicItem aPPL in allPartPlayListsFromP3Set)
                {
                    switch (BankMode)
                    {
                        case P3Config.BankMode.Mode3x16:
                            if (aPPL.UBank < 3)
                                allPartPlayLists.Add(aPPL);
                            break;
                        case P3Config.BankMode.Mode6x8:
                            if (aPPL.UBank < 6)
                                allPartPlayLists.Add(aPPL);
                            break;
                        case P3Config.BankMode.Mode12x4:
                            if (aPPL.UBank < 12)
                                allPartPlayLists.Add(aPPL);
                            break;
                    }
                }
            }
            else
            {
                // Unrestricted, this returns the new ArrayList copied from the set's values, so
                // changes to the list do not reach the set.
                allPartPlayLists = allPartPlayListsFromP3Set;
            }
            return allPartPlayLists;
        }
        public ArrayList GetAllUBankPartsPlaylists(int p_UBank)
        {
            ArrayList thesePPLs = new ArrayList();
            ArrayList allPPLs = GetAllPartsPlaylists(false);
            foreach (P3BasicItem aPPL in allPPLs)
			    if (aPPL.UBank == p_UBank)
				    thesePPLs.Add(aPPL);
            return thesePPLs;
        }
        public ArrayList GetAllPatterns()
        {
            // construct array list
            ArrayList allPatterns = new ArrayList(m_P3PatternSet.Values);
            return allPatterns;
        }
        public ArrayList GetAllUBankPatterns(int p_UBank)
        {
            ArrayList thesePatns = new ArrayList();
            ArrayList allPatns = GetAllPatterns();
            foreach (P3BasicItem aPatn in allPatns)
			    if (aPatn.UBank == p_UBank)
				    thesePatns.Add(aPatn);
            return thesePatns;
        }
        public ArrayList GetAllUTrackPatterns(int p_UBank, int p_UTrack)
        {
            ArrayList thesePatns = new ArrayList();
            ArrayList allPatns = GetAllPatterns();
            // Matches on the user bank and track each pattern currently reports. Those values come
            // from the last SetPatternUserValues call on that pattern.
            foreach (P3BasicItem aPatn in allPatns)
                if (aPatn.UBank == p_UBank)
                    if (aPatn.UTrack == p_UTrack)
                        thesePatns.Add(aPatn);
            return thesePatns;
        }

        public static int GetPatternId(int p_PBank, int p_Track, int p_Pattern)
        {
            // Packs bank, track and pattern into separate byte fields. For example, bank 2, track
            // 5, pattern 9 gives 131072 + 1280 + 9 = 132361. Each part must stay below 256 for ids
            // to stay distinct.
            int PatternId = (p_PBank << 16) + (p_Track << 8) + p_Pattern;
            return PatternId;
        }

        public P3Pattern GetPhysicalPattern(int p_PatternId)
        {
            // requested pattern
            P3Pattern thisPhysPattern = (P3Pattern)m_P3PatternSet[p_PatternId];
            return thisPhysPattern;
        }

		/// <summary>
		/// Maps a user bank, track and pattern to one of the preconstructed physical patterns, then
		/// stamps the user coordinates on it so the filter methods can find it by them.
		/// </summary>
		public P3Pattern SetPatternUserValues(int p_UserBank, int p_UserTrack, int p_UserPattern)
        {
			int PBank = 0;
			int PatternOffset = 0;
			// User banks cycle through the 3 physical banks: banks 0, 3, 6 and 9 all map to
			// physical bank 0, and the pattern offset tells them apart.
			PBank = p_UserBank % 3; // 3 banks internally
			switch (m_ConfigData.P3BankMode)
			{
				case P3Config.BankMode.Mode12x4:
					// b1-b3 are 0-3, b4-b6 are 4-7, b7-b9 are 8-11, b10-b12 are 12-15
					PatternOffset = ((p_UserBank / 3) << 2) & 12;
					break;
				case P3Config.BankMode.Mode6x8:
					// b1-b3 are 0-7, b4-b6 are 8-15
					PatternOffset = ((p_UserBank / 3) << 3) & 8;
					break;
                case P3Config.BankMode.Mode3x16:
				default:
					PatternOffset = 0;
					break;
			}
            
            int PatternId = GetPatternId(PBank, p_UserTrack, p_UserPattern + PatternOffset);

			// requested pattern
			P3Pattern thisPhysPattern = (P3Pattern)m_P3PatternSet[PatternId];
            // The setters on P3BasicItem do nothing, so these three assignments only keep the
            // values when the P3Pattern overrides them.
            thisPhysPattern.UBank = p_UserBank;
            thisPhysPattern.UTrack = p_UserTrack;
            thisPhysPattern.UPattern = p_UserPattern;
            return thisPhysPattern;
		}
	}
}
