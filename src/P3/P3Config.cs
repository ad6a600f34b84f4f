/*
 * Wraps the P3 system dataset held in the inherited DecodedDataBytes buffer, turning fixed byte
 * offsets into typed properties for bank mode, MIDI channels, option flags, note ranges and
 * randomizer limits. Flag properties go through the bit helpers in Utilities, which read and
 * rewrite a single bit of a shared option byte so the neighbouring bits keep their values. Numeric
 * fields are masked with DLOS_NOTE_RANGE_6, whose value works out to 116 + 11 = 127, so it keeps
 * the low seven bits. Channel fields are masked with 0x1F and capped at 17. Most accessors index
 * DecodedDataBytes directly, so it must be filled before they are used; P3BankMode, and the getter
 * of MemoryOsVersion, instead fall back to an offline value or to -1 when the buffer is null.
 * RqstSysEx builds the message that asks for this dataset and caches it in the base class.
 */
using System.Windows.Forms;
using SourceLibrary;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Printing;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Drawing2D;
using Multimedia.Midi;

using P3Tools.Misc;

namespace P3Tools.P3
{
	/// <summary>
	/// One instance maps onto one decoded system dataset; every property reads or writes the base
	/// class's DecodedDataBytes in place, so changes are held there until the base class turns them
	/// back into sysex.
	/// </summary>
	public class P3Config : P3BasicItem
	{
		public const byte DataType = 0x04; // P3 Sequencer
		/// <summary>
		/// The request code is the data type plus 0x20 (0x04 + 0x20 = 0x24), and it is written into
		/// byte 6 of the request message built by RqstSysEx.
		/// </summary>
		public const byte DataTypeRqst = 0x24; // 0x24 is offset from ID to request that data be download from P3

		/// <summary>
		/// Passed to the base constructor as this item's type byte; 40 fits in a byte, so the cast
		/// loses nothing.
		/// </summary>
		private const byte INTERNAL_ITEM_TYPE = 40;

		// Offsets give information into sysex data matching the P3 System Dataset.

		private const int DLOS_BANK_MODE = 0x0;

		/// <summary>
		/// Both user config bytes are used as eight independent flags; each of the bits 0x01
		/// through 0x80 has its own property below.
		/// </summary>
		private const int DLOS_USER_CONFIG1 = 0x1;
		private const int DLOS_USER_CONFIG2 = 0x2;

		private const int DLOS_MIDI_CLOCK = 0x3;
		private const int DLOS_MIDI_THRU_CHNL = 0x4;
		private const int DLOS_RECORD_MODE_OPTIONS = 0x5;
		private const int DLOS_ARP_MODE_OPTIONS = 0x6;

		/// <summary>
		/// Track channel bytes run from offset 7 to 7 + 96 - 1 = 102, stored bank by bank, so track
		/// t of zero-based bank b lives at 7 + b * 8 + t.
		/// </summary>
		private const int DLOS_TRACK_MIDI_CHANNELS = 7;  // 12 banks of 8 bytes, one per track
		/// <summary>
		/// Works out to 7 + 96 = 103, so the twelve program channel bytes occupy offsets 103 to
		/// 114.
		/// </summary>
		private const int DLOS_PGM_MIDI_CHANNELS = DLOS_TRACK_MIDI_CHANNELS + 12 * 8; // 12 bytes, one program channel per bank

		/// <summary>
		/// Works out to 103 + 12 = 115, the byte directly before the base note table at 116, so the
		/// layout has no gap here.
		/// </summary>
		private const int DLOS_SAFE_STOP_STATUS = DLOS_PGM_MIDI_CHANNELS + 12;

		private const int DLOS_BASE_NOTE_AND_RANGE = 116;  // 16 bytes

		/// <summary>
		/// Eight base note and range pairs fill offsets 116 to 131; pair n starts at 116 + 2 * (n -
		/// 1) and holds its range in the following byte.
		/// </summary>
		private const int DLOS_BASE_NOTE_1 = DLOS_BASE_NOTE_AND_RANGE; // each setting takes 2 bytes
		private const int DLOS_NOTE_RANGE_1 = DLOS_BASE_NOTE_AND_RANGE +1;

		private const int DLOS_BASE_NOTE_2 = DLOS_BASE_NOTE_1 + 2;
		/// <summary>
		/// Written relative to BASE_NOTE_1 rather than BASE_NOTE_2, which gives the same result:
		/// 116 + 3 = 119 = 118 + 1.
		/// </summary>
		private const int DLOS_NOTE_RANGE_2 = DLOS_BASE_NOTE_1 + 3;
	
		private const int DLOS_BASE_NOTE_3 = DLOS_BASE_NOTE_1 + 4;
		private const int DLOS_NOTE_RANGE_3 = DLOS_BASE_NOTE_1 + 5;
	
		private const int DLOS_BASE_NOTE_4 = DLOS_BASE_NOTE_1 + 6;
		private const int DLOS_NOTE_RANGE_4 = DLOS_BASE_NOTE_1 + 7;
	
		private const int DLOS_BASE_NOTE_5 = DLOS_BASE_NOTE_1 + 8;
		private const int DLOS_NOTE_RANGE_5 = DLOS_BASE_NOTE_1 + 9;
	
		private const int DLOS_BASE_NOTE_6 = DLOS_BASE_NOTE_1 + 10;
		private const int DLOS_NOTE_RANGE_6 = DLOS_BASE_NOTE_1 + 11;
	
		private const int DLOS_BASE_NOTE_7 = DLOS_BASE_NOTE_1 + 12;
		private const int DLOS_NOTE_RANGE_7 = DLOS_BASE_NOTE_1 + 13;
	
		private const int DLOS_BASE_NOTE_8 = DLOS_BASE_NOTE_1 + 14;
		private const int DLOS_NOTE_RANGE_8 = DLOS_BASE_NOTE_1 + 15;

		/// <summary>
		/// Randomizer fields follow the note table: note base 132, note range 133, controller base
		/// 134, controller range 135.
		/// </summary>
		private const int DLOS_RANDOMIZER_NOTE_BASE = DLOS_BASE_NOTE_AND_RANGE + 16;	
		private const int DLOS_RANDOMIZER_NOTE_RANGE = DLOS_BASE_NOTE_AND_RANGE + 17;	

		private const int DLOS_RANDOMIZER_CTRL_BASE = DLOS_BASE_NOTE_AND_RANGE + 18;	
		private const int DLOS_RANDOMIZER_CTRL_RANGE = DLOS_BASE_NOTE_AND_RANGE + 19;	

		/// <summary>
		/// Works out to 116 + 20 = 136; offsets 137 and 138 follow, and the OS version at 139 is
		/// the last offset this class touches.
		/// </summary>
		private const int DLOS_MIDI_RECORD_CHNL = DLOS_BASE_NOTE_AND_RANGE + 20;

		private const int DLOS_UNUSED1 = 137; // 1 byte
		private const int DLOS_UNUSED2 = 138; // 1 byte

		private const int DLOS_MEMORY_OS_VERSION = 139; // flash version number

		// bank mode as displayed on P3 System Data
		public enum BankMode : int
		{
			/// <summary>
			/// Each member's number is the value stored in dataset byte 0, so the getter and setter
			/// of P3BankMode cast straight between the byte and the enum.
			/// </summary>
			Mode3x16 = 3,
			Mode6x8 = 6,
			Mode12x4 = 12
		}

		// For offline use
		BankMode m_OfflineMode = BankMode.Mode3x16;

		/// <summary>
		/// Passes the owning sequencer and this class's item type to the base; no dataset bytes
		/// exist at this point, so P3BankMode works on m_OfflineMode until DecodedDataBytes is
		/// filled.
		/// </summary>
		public P3Config(P3Seq p_P3Seq)
			:base(p_P3Seq, (byte)INTERNAL_ITEM_TYPE)
		{
		}

		/// <summary>return the Req Sysex msg for P3 Control Data</summary>
		public override SysExMessage RqstSysEx
		{
			get
			{
				// Builds the request once; later reads return the same instance from the base
				// class for as long as it is not reset to null there.
				if (base.RqstSysEx == null) {
					// Eight bytes: three manufacturer id bytes, a zero, the two characters P and
					// 3, the request code, and the terminator.
					byte[] bufForParams = new byte[8];

					bufForParams[0] = Consts.Instance.ManufacturerId[0];
					bufForParams[1] = Consts.Instance.ManufacturerId[1];
					bufForParams[2] = Consts.Instance.ManufacturerId[2];
					bufForParams[3] = 0;
					bufForParams[4] = (byte) 'P';
					bufForParams[5] = (byte) '3';
					bufForParams[6] = DataTypeRqst;
					// 0xF7 is the MIDI end-of-exclusive byte, which closes the sysex message.
					bufForParams[7] = 0xF7;

					base.RqstSysEx = new SysExMessage(SysExType.Start, bufForParams);
				}
				return base.RqstSysEx;
			}
		}


		/// <summary>
		/// Get/Set P3 Current Bank Mode
		/// </summary>
		public BankMode P3BankMode
		{
			get
			{
				// With a loaded dataset the mode comes from byte 0, so a byte outside 3, 6 or 12
				// is returned as an unnamed enum value; without one, the offline field answers
				// instead.
				if( null != DecodedDataBytes ) {
					byte cm = DecodedDataBytes[0];
					return (BankMode)cm;
					}
				else {
					return m_OfflineMode;
					}
			}
			set
			{
				// Mirrors the getter, so a mode chosen before any data arrives is kept only in
				// m_OfflineMode and is not copied into the buffer once it is loaded.
				if( null != DecodedDataBytes ) {
					DecodedDataBytes[0] = (byte)value;
					}
				else {
					m_OfflineMode = value;
					}
			}
		}

		/// <summary>get P3 MIDI Channels for banks 1 to 8, Pgm</summary>
		public byte[] GetBanksMidiChannels(int p_Bank)
		{
			// Indexes 0 to 7 hold the eight track channels of the bank and index 8 holds its
			// program channel, the same layout SetBanksMidiChannels expects.
			byte[] channels = new byte[9];

			int p3_bank = 0;

			// channels 1-8
			p3_bank = DLOS_TRACK_MIDI_CHANNELS;
			// p_Bank is zero-based; for bank 2 the tracks are read from 7 + 16 = 23 through 30.
			// Only values 0 to 11 stay within the twelve bank blocks.
			p3_bank += p_Bank * 8;
			for( int c = 0; c < 8; c++ )
				channels[c] = (byte)(DecodedDataBytes[p3_bank + c] & DLOS_NOTE_RANGE_6);

			// ninth channel for program view
			p3_bank = DLOS_PGM_MIDI_CHANNELS;
			// For bank 2 the program channel comes from 103 + 2 = 105.
			p3_bank += p_Bank;
			channels[8] = (byte)(DecodedDataBytes[p3_bank] & DLOS_NOTE_RANGE_6);

			return channels;
		}


		/// <summary>get P3 MIDI Channels for a particular bank, track id 8 is program channel for bank</summary>
		public byte GetMidiChannel(int p_Bank, int p_TrackId)
		{
			byte midiChannel = 0;
			int p3_bank = 0;

			// channels 1-8 (tracks)
			if (p_TrackId<8) 
			{
				p3_bank = DLOS_TRACK_MIDI_CHANNELS;
				// Example: bank 1, track 3 gives 7 + 8 + 3 = 18.
				p3_bank += p_Bank * 8 + p_TrackId;
			}
			else
			{
				// ninth channel for program view
				p3_bank = DLOS_PGM_MIDI_CHANNELS;
				p3_bank += p_Bank;
			}

			// The read is masked with DLOS_NOTE_RANGE_6, so only the low seven bits of the stored
			// byte are returned.
			midiChannel = (byte)(DecodedDataBytes[p3_bank] & DLOS_NOTE_RANGE_6);
			return midiChannel;
		}

		/// <summary>Set P3 MIDI Channels for banks 1 to 8, Pgm</summary>
		public void SetBanksMidiChannels(int p_Bank, byte[] p_MidiChannels)
		{
			// p_MidiChannels must hold at least nine entries, because index 8 is read for the
			// program channel; values are masked to seven bits before they are stored.
			int p3_bank = 0;

			// Channels 1-8
			p3_bank = DLOS_TRACK_MIDI_CHANNELS;
			p3_bank += p_Bank * 8;
			for( int c = 0; c < 8; c++ )
				DecodedDataBytes[p3_bank + c] = (byte)(p_MidiChannels[c] & DLOS_NOTE_RANGE_6);

			// Ninth channel for program view
			p3_bank = DLOS_PGM_MIDI_CHANNELS;
			p3_bank += p_Bank;
			DecodedDataBytes[p3_bank] = (byte)(p_MidiChannels[8] & DLOS_NOTE_RANGE_6);
		}

		/// <summary>Set P3 MIDI Channel for a particular bank, track id 8 is program channel for bank</summary>
		public void SetMidiChannel(int p_Bank, int p_TrackId, byte p_MidiChannel)
		{
			int p3_bank = 0;

			// channels 1-8 (tracks)
			if (p_TrackId<8) 
			{
				p3_bank = DLOS_TRACK_MIDI_CHANNELS;
				// Uses the same offset formula as GetMidiChannel, so a value written here is read
				// back by that method for the same bank and track.
				p3_bank += p_Bank * 8 + p_TrackId;
			}
			else
			{
				// ninth channel for program view
				p3_bank = DLOS_PGM_MIDI_CHANNELS;
				p3_bank += p_Bank;
			}

			DecodedDataBytes[p3_bank] = (byte)(p_MidiChannel & DLOS_NOTE_RANGE_6);
		}

		public bool SafeStop
		{
			// Only bit 0x01 of byte 115 is used here; the other bits of that byte are left as they
			// are by the setter.
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[DLOS_SAFE_STOP_STATUS], 0x01); }
			set
			{
				// Rewrites just the chosen bit of the byte; the other bits are carried over from
				// the current byte value.
				if( value == true )
					DecodedDataBytes[DLOS_SAFE_STOP_STATUS] = Utilities.SetBitsInByte(DecodedDataBytes[DLOS_SAFE_STOP_STATUS], 0x01);
				else
					DecodedDataBytes[DLOS_SAFE_STOP_STATUS] = Utilities.ClearBitsInByte(DecodedDataBytes[DLOS_SAFE_STOP_STATUS], 0x01);
			}
		}

		public bool TxMidiClock
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[DLOS_MIDI_CLOCK], 0x01); }
			set
			{
				if( value == true )
					DecodedDataBytes[DLOS_MIDI_CLOCK] = Utilities.SetBitsInByte(DecodedDataBytes[DLOS_MIDI_CLOCK], 0x01);
				else
					DecodedDataBytes[DLOS_MIDI_CLOCK] = Utilities.ClearBitsInByte(DecodedDataBytes[DLOS_MIDI_CLOCK], 0x01);
			}
		}

		public byte ThruChannel
		{
			get
			{
				// Masking with 0x1F leaves 0 to 31, and the cap then folds 18 to 31 down to 17;
				// for example a stored 0x25 reads as 5, while 20 reads as 17.
				byte theChannel = (byte)(DecodedDataBytes[DLOS_MIDI_THRU_CHNL] & 0x1F);
				if (theChannel > 17) theChannel = 17;

				return theChannel;
			}
			set
			{
				byte theChannel = (byte)(value & 0x1F);
				// The same mask and cap are applied on write, so any stored byte is at most 17 and
				// the upper three bits are always written as zero.
				if (theChannel > 17) theChannel = 17;

				DecodedDataBytes[DLOS_MIDI_THRU_CHNL] = theChannel;
			}
		}

		/// <summary>
		/// Bit 0x01 of user config byte 2; the eight flags of this byte share the byte through
		/// read-modify-write, so setting one never alters another.
		/// </summary>
		public bool ApplyFtsToThruNotes
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x01); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x01);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x01);
			}
		}

		public bool AutoSaveEdits
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x02); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x02);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x02);
			}
		}

		public bool TxRemoteCtrl
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x10); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x10);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x10);
			}
		}

		public bool RxRemoteCtrl
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x20); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x20);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x20);
			}
		}

		public bool DisableAllNotesOff
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x40); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x40);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x40);
			}
		}

		public bool StickKeys
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x80); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x80);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x80);
			}
		}

		public bool EnableMixer
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x04); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x04);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x04);
			}
		}

		public bool NoteNumbers
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x08); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x08);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG2 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG2 ], 0x08);
			}
		}

		/// <summary>
		/// Bit 0x01 of user config byte 1; as with config byte 2, all eight bits of this byte are
		/// claimed by the flags that follow.
		/// </summary>
		public bool QuickPatternSelect
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x01); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x01);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x01);
			}
		}

		public bool HoldChainMute
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x02); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x02);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x02);
			}
		}

		public bool AuxEditSetsOn
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x04); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x04);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x04);
			}
		}

		public bool SendBpgmOnRun
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x08); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x08);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x08);
			}
		}

		public bool LockBtempo
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x10); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x10);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x10);
			}
		}

		public bool StartOnContinueMsg
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x20); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x20);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x20);
			}
		}

		public bool RedirCCsToRec
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x40); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x40);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x40);
			}
		}

		public bool MidiChansPerBank
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x80); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x80);
				else
					DecodedDataBytes[ DLOS_USER_CONFIG1 ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_USER_CONFIG1 ], 0x80);
			}
		}

		public byte RandomizerNoteBase
		{
			// Masked to seven bits, so the base is 0 to 127; RandomizerNoteRange depends on this
			// value when it clamps.
			get { return (byte)(DecodedDataBytes[ DLOS_RANDOMIZER_NOTE_BASE ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes [ DLOS_RANDOMIZER_NOTE_BASE ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte RandomizerNoteRange
		{
			get
			{
				// The range is limited by the current base so that base plus range never goes
				// above 127.
				byte theBase = RandomizerNoteBase;
				byte theRange = (byte)(DecodedDataBytes[ DLOS_RANDOMIZER_NOTE_RANGE ] & DLOS_NOTE_RANGE_6);

				// Example: base 100 with a stored range of 50 gives 127 - 100 = 27, so 27 is
				// returned.
				if (theRange > (DLOS_NOTE_RANGE_6 - theBase))
					theRange = (byte)(DLOS_NOTE_RANGE_6 - theBase);
				
				return theRange;
			}
			set
			{
				// The clamp uses the base that is already stored, so set RandomizerNoteBase before
				// this property; if the base is raised later, the stored range is not rewritten
				// but the getter clamps it again.
				byte theBase = RandomizerNoteBase;
				byte theRange = (byte)(value & DLOS_NOTE_RANGE_6);

				// Because the base is at most 127 and is a byte, 127 minus the base is 0 to 127,
				// so the cast back to byte cannot wrap.
				if (theRange > (DLOS_NOTE_RANGE_6 - theBase))
					theRange = (byte)(DLOS_NOTE_RANGE_6 - theBase);
				
				DecodedDataBytes[ DLOS_RANDOMIZER_NOTE_RANGE ] = theRange;
			}
		}

		/// <summary>
		/// The controller randomizer follows the same base and range rules as the note randomizer,
		/// using offsets 134 and 135.
		/// </summary>
		public byte RandomizerCtrlBase
		{
			get { return (byte)(DecodedDataBytes[ DLOS_RANDOMIZER_CTRL_BASE ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes [ DLOS_RANDOMIZER_CTRL_BASE ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		/// <summary>
		/// Example: a stored base of 120 with a requested range of 20 stores 127 - 120 = 7.
		/// </summary>
		public byte RandomizerCtrlRange
		{
			get
			{
				byte theBase = RandomizerCtrlBase;
				byte theRange = (byte)(DecodedDataBytes[ DLOS_RANDOMIZER_CTRL_RANGE ] & DLOS_NOTE_RANGE_6);

				if (theRange > (DLOS_NOTE_RANGE_6 - theBase))
					theRange = (byte)(DLOS_NOTE_RANGE_6 - theBase);
				
				return theRange;
			}
			set
			{
				byte theBase = RandomizerCtrlBase;
				byte theRange = (byte)(value & DLOS_NOTE_RANGE_6);

				if (theRange > (DLOS_NOTE_RANGE_6 - theBase))
					theRange = (byte)(DLOS_NOTE_RANGE_6 - theBase);
				
				DecodedDataBytes[ DLOS_RANDOMIZER_CTRL_RANGE ] = theRange;
			}
		}

		public bool ResetOnNewGroup
		{
			// Only bit 0x02 of the arp options byte is used by this class.
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_ARP_MODE_OPTIONS ], 0x2); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_ARP_MODE_OPTIONS ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_ARP_MODE_OPTIONS ], 0x2);
				else
					DecodedDataBytes[ DLOS_ARP_MODE_OPTIONS ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_ARP_MODE_OPTIONS ], 0x2);
			}
		}

		public bool PlayModeRecMidiThru
		{
			// The record options byte is shared by five flags here, using bits 0x80, 0x40, 0x20,
			// 0x10 and 0x04.
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x80); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x80);
				else
					DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x80);
			}
		}

		public bool PatternEditRecMidiThru
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x40); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x40);
				else
					DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x40);
			}
		}

		public bool RecTieOverlapNotes
		{
			// This flag is inverted: a set bit 0x10 means false, so a clear bit reads as true.
			get { return !Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x10); }
			set
			{
				// Storing false sets the bit and storing true clears it, to match the inverted
				// getter.
				if( value == false )
					DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x10);
				else
					DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x10);
			}
		}

		public bool RecApplyFtsToThruNotes
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x20); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x20);
				else
					DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x20);
			}
		}

		public bool RecNoteOverdub
		{
			get { return Utilities.BitsInByteAreSet(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x4); }
			set
			{
				if( value == true )
					DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ] = Utilities.SetBitsInByte(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x4);
				else
					DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ] = Utilities.ClearBitsInByte(DecodedDataBytes[ DLOS_RECORD_MODE_OPTIONS ], 0x4);
			}
		}


		/// <summary>
		/// The sixteen base note and range properties all mask with 127 on read and on write;
		/// unlike the randomizer pair, a range here is not clamped against its base.
		/// </summary>
		public byte BaseNote1
		{
			get { return (byte)(DecodedDataBytes[ DLOS_BASE_NOTE_1 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_BASE_NOTE_1 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte NoteRange1
		{
			get { return (byte)(DecodedDataBytes[ DLOS_NOTE_RANGE_1 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_NOTE_RANGE_1 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte BaseNote2
		{
			get { return (byte)(DecodedDataBytes[ DLOS_BASE_NOTE_2 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_BASE_NOTE_2 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte NoteRange2
		{
			get { return (byte)(DecodedDataBytes[ DLOS_NOTE_RANGE_2 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_NOTE_RANGE_2 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte BaseNote3
		{
			get { return (byte)(DecodedDataBytes[ DLOS_BASE_NOTE_3 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_BASE_NOTE_3 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte NoteRange3
		{
			get { return (byte)(DecodedDataBytes[ DLOS_NOTE_RANGE_3 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_NOTE_RANGE_3 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte BaseNote4
		{
			get { return (byte)(DecodedDataBytes[ DLOS_BASE_NOTE_4 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_BASE_NOTE_4 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte NoteRange4
		{
			get { return (byte)(DecodedDataBytes[ DLOS_NOTE_RANGE_4 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_NOTE_RANGE_4 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte BaseNote5
		{
			get { return (byte)(DecodedDataBytes[ DLOS_BASE_NOTE_5 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_BASE_NOTE_5 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte NoteRange5
		{
			get { return (byte)(DecodedDataBytes[ DLOS_NOTE_RANGE_5 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_NOTE_RANGE_5 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte BaseNote6
		{
			get { return (byte)(DecodedDataBytes[ DLOS_BASE_NOTE_6 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_BASE_NOTE_6 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte NoteRange6
		{
			// DLOS_NOTE_RANGE_6 is 127, so this indexes byte 127 and also masks it with 127.
			get { return (byte)(DecodedDataBytes[ DLOS_NOTE_RANGE_6 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_NOTE_RANGE_6 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}


		public byte BaseNote7
		{
			get { return (byte)(DecodedDataBytes[ DLOS_BASE_NOTE_7 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_BASE_NOTE_7 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte NoteRange7
		{
			get { return (byte)(DecodedDataBytes[ DLOS_NOTE_RANGE_7 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_NOTE_RANGE_7 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte BaseNote8
		{
			get { return (byte)(DecodedDataBytes[ DLOS_BASE_NOTE_8 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_BASE_NOTE_8 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		public byte NoteRange8
		{
			get { return (byte)(DecodedDataBytes[ DLOS_NOTE_RANGE_8 ] & DLOS_NOTE_RANGE_6); }
			set
			{
				DecodedDataBytes[ DLOS_NOTE_RANGE_8 ] = (byte)(value & DLOS_NOTE_RANGE_6);
			}
		}

		/// <summary>
		/// Uses the same 0x1F mask and cap at 17 as ThruChannel, on byte 136.
		/// </summary>
		public byte RecordChannel
		{
			get
			{
				byte theChannel = (byte)(DecodedDataBytes[DLOS_MIDI_RECORD_CHNL] & 0x1F);
				if (theChannel > 17) theChannel = 17;

				return theChannel;
			}
			set
			{
				byte theChannel = (byte)(value & 0x1F);
				if (theChannel > 17) theChannel = 17;

				DecodedDataBytes[DLOS_MIDI_RECORD_CHNL] = theChannel;
			}
		}

		public int MemoryOsVersion // flash version number
		{
			get 
			{ 
				// Returns -1 when no dataset is loaded, so callers can tell "no data" apart from
				// any stored version, which is 0 to 255.
				int osVersion = -1;
				if( null != DecodedDataBytes )
					osVersion = DecodedDataBytes[DLOS_MEMORY_OS_VERSION];
				return osVersion;
			}
			set 
			{
				// The cast keeps only the low eight bits, so for example 300 is stored as 44.
				DecodedDataBytes[DLOS_MEMORY_OS_VERSION] = (byte) value;
			}
		}
	}

}//Namespace
