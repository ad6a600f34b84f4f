/*
 * Reads and edits one pattern held as a decoded byte block, DecodedDataBytes from the P3BasicItem
 * base. Fixed offsets hold 16 steps each of note, velocity and status data and four aux lanes,
 * plus per-pattern settings such as timebase, last step, direction and accumulator settings. Every
 * property reads and writes that array directly through Utilities bit masks, so a setter leaves
 * neighbouring fields that share its byte intact. Accumulator settings exist in an older packed
 * layout and a newer one; HasNewAccumulatorConfig picks which to read, and every accumulator
 * setter writes both. The class also builds the request SysEx, a short label, paste rules and
 * in-place rewrites of aux step data.
 */
using System;
using P3Tools.Misc;


namespace P3Tools.P3
{
	/// <summary>
	/// The P3Pattern class represents a Pairs Pattern item within a P3 file.
	/// </summary>
	[Serializable]
	public class P3Pattern : P3BasicItem
	{


		#region Public enums


		/// <summary>
		/// The limit-behaviour setters write these values 0 to 3 raw into a two-bit field, and the
		/// getters' switches map 1, 2 and 3 back, so reordering the members would change the stored
		/// codes.
		/// </summary>
		public enum LimitBehaviour
		{
			ReturnToZero,
			Clip,
			ReverseToZero,
			ReverseBiPolar
		}


		/// <summary>
		/// Clip is stored as 0 and Wrap as 1 in a single result bit; the getters map 1 to Wrap and
		/// anything else to Clip.
		/// </summary>
		public enum ResultBehaviour
		{
			Clip,
			Wrap
		}

		
		#endregion


		#region Public constants

		public const byte DataType = 1;
		/// <summary>
		/// Placed in byte 6 of the request message built by RqstSysEx.
		/// </summary>
		public const byte DataTypeRqst = 33;

		#endregion


		#region Private data

		/// <summary>
		/// These stay at 0 until set and are kept apart from the PBank, PTrack and PPattern numbers
		/// given to the constructor; IsPastableIntoThis compares these, not those.
		/// </summary>
		private int m_UBank = 0;
		private int m_UTrack = 0;
		private int m_UPattern = 0;

		#endregion


		#region Constructor(s)

		/// <summary>
		/// Passes INTERNAL_ITEM_TYPE and the three numbers on to the base unchanged.
		/// </summary>
		public P3Pattern(P3Seq p_P3Seq, int p_PBank, int p_PTrack, int p_PPattern)
			: base(p_P3Seq, INTERNAL_ITEM_TYPE, p_PBank, p_PTrack, p_PPattern)
		{
		}


		#endregion


		#region Public access methods

			
		public override int UBank
		{
			get
			{
				return m_UBank;
			}
			set
			{
				m_UBank = value;
			}
		}


		public override int UTrack
		{
			get
			{
				return m_UTrack;
			}
			set
			{
				m_UTrack = value;
			}
		}


		public override int UPattern
		{
			get
			{
				return m_UPattern;
			}
			set
			{
				m_UPattern = value;
			}
		}


		/// <summary>
		/// Two id bytes, matching the two address bytes (bank with track, then pattern) at
		/// positions 7 and 8 of the request message.
		/// </summary>
		public override int IdLength
		{
			get
			{
				return 2;
			}
		}


		public override Multimedia.Midi.SysExMessage RqstSysEx
		{
			get
			{
				// The message is built on first use and kept in the base property, so later reads
				// return that same object unless something resets the base value, even if the
				// bank, track or pattern numbers change.
				if(base.RqstSysEx == null)
				{
					byte[] lMsg = new byte[10];

					// Bytes 0-2 carry the manufacturer id from Consts; the next three are fixed
					// header bytes used as they stand.
					lMsg[0] = Consts.Instance.ManufacturerId[0];
					lMsg[1] = Consts.Instance.ManufacturerId[1];
					lMsg[2] = Consts.Instance.ManufacturerId[2];
					lMsg[3] = 0x00;
					lMsg[4] = 0x50;
					lMsg[5] = 0x33;
					lMsg[6] = P3Pattern.DataTypeRqst;
					// Bank and track share one byte, with the bank shifted left three bits: bank 2
					// and track 5 give 16 + 5 = 21. A track above 7 would run into the bank bits.
					lMsg[7] = (byte)((PBank << 3) + PTrack); 
					lMsg[8] = (byte)PPattern;
					// 0xF7 is the MIDI end-of-exclusive byte that closes the message.
					lMsg[9] = 0xF7;

					base.RqstSysEx = new Multimedia.Midi.SysExMessage(Multimedia.Midi.SysExType.Start, lMsg);
				}

				return base.RqstSysEx;
			}
		}


		public override string Label
		{
			get
			{
				

				// With no data loaded, the label is empty and no step or aux byte is read.
				if(m_DataSysEx == null)
					return "";
				else
				{
					// The mask names each lane with at least one active step: N for notes, then
					// one letter per aux lane, upper case when that lane's type byte carries the
					// event flag and lower case otherwise.
					string lMask = "";
					if(this.HasNotes)
						lMask = "N";
					if(this.HasAuxA)
						if(this.AuxAIsEvent)
							lMask += "A";
						else
							lMask += "a";
					if(this.HasAuxB)
						if(this.AuxBIsEvent)
							lMask += "B";
						else
							lMask += "b";
					if(this.HasAuxC)
						if(this.AuxCIsEvent)
							lMask += "C";
						else
							lMask += "c";
					if(this.HasAuxD)
						if(this.AuxDIsEvent)
							lMask += "D";
						else
							lMask += "d";

					lMask = lMask.Trim();

					// With notes present, Aux A as an event, Aux C as a parameter and the name
					// "Bass", this gives "NAc : Bass". With no name the name part is "*", and with
					// no active lane the label is just the name or "*".
					if(lMask != "")
						if (Name == "")
						{
							string lLabel = string.Format("{0} : *", lMask);
							return lLabel;
						}
						else
						{
							string lLabel = string.Format("{0} : {1}", lMask, Name);
							return lLabel;
						}
					else
						if (Name == "")
					{
						string lLabel = "*";
						return lLabel;
					}
					else
					{
						string lLabel = Name;
						return lLabel;
					}
						
				}
			}
		}


		public override bool IsPastableIntoThis(P3BasicItem p_CopiedItem, Consts.CopyTypeEnum p_CopyType)
		{
			// The result stays false unless the type, UPattern and data checks pass and the copy
			// type is one of the four handled below.
			bool lOk = false;

			// TypeId = 30 -> this is a pattern.
			// UItem = the pattern number, for example : one of this.UPattern and p_CopiedItem.UPattern is 12 then the other must also be this for this to be pastable into that (paired patterns for a sequence with the same root number).
			if(this.TypeId == p_CopiedItem.TypeId && this.UPattern == p_CopiedItem.UPattern  && p_CopiedItem.DataSysEx != null)
			{
				switch (p_CopyType)
				{
						// Note that the UPattern of the two items is the same because of the above check.
						// we can paste to the same pattern
					case Consts.CopyTypeEnum.Pattern:
						lOk = true;
						break;

						// paste to same pattern num in any track
					case Consts.CopyTypeEnum.Track:
						lOk = true;
						break;
                        
						// paste to any pattern in same bank (where the track numbers are the same)
					case Consts.CopyTypeEnum.Bank:
						// A bank paste also needs the same UTrack.
						if(this.UTrack == p_CopiedItem.UTrack)
							lOk = true;
						break;

						// paste to the same pattern num in any track, where the bank number is also the same.
					case Consts.CopyTypeEnum.All:
						// Here both UTrack and UBank must match as well.
						if (this.UTrack == p_CopiedItem.UTrack && this.UBank == p_CopiedItem.UBank)
							lOk = true;
						break;
				}
			}

			return lOk;
		}


		#region Specific pattern settings methods

		//
		// Specific settings.
		//

		// SDM notes : 
		//  0x40 (64) = DLOS_AUXA_START 
		//
		// With the 4 Aux A values going from byte 0x40 to 0x4F, Aux B from byte 0x50 to 0x5F, Aux C from byte 0x60 to 0x6F, Aux D from byte 0x70 to 0x7F 

		bool mIgnoreNewAccConfig = false;

		/// <summary>
		/// Item type handed to the base constructor.
		/// </summary>
		private const byte		INTERNAL_ITEM_TYPE					= 0x1E;

		private const int		DLOS_PATTERN_NOTE_START				= 0x00;
		private const int		DLOS_PATTERN_VELOCITY_START			= 0x10;
		private const int		DLOS_PATTERN_LENGTH_START			= 0x20;
		private const int		DLOS_PATTERN_STATUS_START			= 0x30;
		private const int		DLOS_NOTE_ACC_LIMIT_1				= 0x28;
		private const int		DLOS_NOTE_ACC_LIMIT_2				= 0x29;
		private const int		DLOS_VELOCITY_ACC_LIMIT_1			= 0x2A;
		private const int		DLOS_VELOCITY_ACC_LIMIT_2			= 0x2B;
		private const int		DLOS_AUXD_ACC_LIMIT_1				= 0x2C;
		private const int		DLOS_AUXD_ACC_LIMIT_2				= 0x2D;
		/// <summary>
		/// Each aux lane is a 16-byte block following the previous one, so the lanes start at 0x40,
		/// 0x50, 0x60 and 0x70. DLOS_PATTERN_VELOCITY_START (0x10) also serves as the block size.
		/// </summary>
		private const int		DLOS_AUXA_START						= 0x40;
		private const int		DLOS_AUXB_START						= DLOS_AUXA_START + DLOS_PATTERN_VELOCITY_START;
		private const int		DLOS_AUXC_START						= DLOS_AUXB_START + DLOS_PATTERN_VELOCITY_START;
		private const int		DLOS_AUXD_START						= DLOS_AUXC_START + DLOS_PATTERN_VELOCITY_START;

		/// <summary>
		/// Several old-layout settings share bytes. Note and velocity limit behaviour both sit in
		/// 0x2F, each result bit lives in the first limit byte of its group, and DLOS_ACC_CONFIG
		/// shares 0x2E with aux D limit behaviour; only the masks keep these fields apart.
		/// </summary>
		private const int		DLOS_NOTE_ACC_LIMIT_BEHAVE			= 0x2F;		
		private const int		DLOS_NOTE_ACC_RESULT_BEHAVE			= 0x28;
		private const int		DLOS_VELOCITY_ACC_LIMIT_BEHAVE		= 0x2F;		
		private const int		DLOS_VELOCITY_ACC_RESULT_BEHAVE		= 0x2A;
		private const int		DLOS_AUXD_ACC_LIMIT_BEHAVE			= 0x2E;		
		private const int		DLOS_AUXD_ACC_RESULT_BEHAVE			= 0x2C;

		private const int		DLOS_ACC_CONFIG						= 0x2E;

		/// <summary>
		/// Timebase and last step share byte 0x80: timebase in the upper nibble, last step in the
		/// low nibble.
		/// </summary>
		private const int		DLOS_TIMEBASE						= 0x80;
		private const int		DLOS_PATTERN_LAST_STEP				= 0x80;
		
		private const int		DLOS_AUXA							= 0x81;
		private const int		DLOS_AUXB							= 0x82;
		private const int		DLOS_AUXC							= 0x83;
		private const int		DLOS_AUXD							= 0x84;

		private const int		DLOS_DIRECTION						= 0x85;


		/// <summary>
		/// These four bytes form the newer accumulator layout; HasNewAccumulatorConfig treats them
		/// as present when any one of them is nonzero.
		/// </summary>
		private const int DLOS_NEW_ACC_NOTE_CONFIG			= 0x86;
		private const int DLOS_NEW_ACC_VELOCITY_CONFIG		= 0x87;
		private const int DLOS_NEW_ACC_AUXD_CONFIG			= 0x88;
		private const int DLOS_NEW_ACC_STATUS_CONFIG		= 0x89;


		/// <summary>
		/// The two aux type codes that TranslateNoteAbsAux acts on.
		/// </summary>
		private const byte		AUX_NOTE_ABS						= 0xB2;
		private const byte		AUX_NOTE_ABS_xF						= 0xB4;



		#endregion		


		#region Specific pattern settings access
			

		#region Reset Acc on pattern select

		/// <summary>
		/// Stored inverted: true when bit 7 is clear. The getter reads new byte 0x89 or old byte
		/// 0x2E, whichever HasNewAccumulatorConfig selects.
		/// </summary>
		public bool ResetOnPatternSelect
		{
			get
			{				
				if(HasNewAccumulatorConfig)	
					return !Utilities.BitsInByteAreSet(DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG], 0x80);
				else
					return !Utilities.BitsInByteAreSet(DecodedDataBytes[DLOS_ACC_CONFIG], 0x80);
			}
			set
			{
				// Writing both layouts every time keeps them in step, whichever one a later read
				// picks.
				if (value == true)
				{
					DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG] = Utilities.ClearBitsInByte(DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG], 0x80);
					DecodedDataBytes[DLOS_ACC_CONFIG] = Utilities.ClearBitsInByte(DecodedDataBytes[DLOS_ACC_CONFIG], 0x80);
				}
				else
				{
					DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG] = Utilities.SetBitsInByte(DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG], 0x80);
					DecodedDataBytes[DLOS_ACC_CONFIG] = Utilities.SetBitsInByte(DecodedDataBytes[DLOS_ACC_CONFIG], 0x80);
				}
			}
		}


		#endregion

		#region AuxD Acc Disconnect

		/// <summary>
		/// Bit 6 of the same two bytes, read the same way but not inverted.
		/// </summary>
		public bool AuxDAccDisconnect
		{
			get
			{
				if (HasNewAccumulatorConfig)
					return Utilities.BitsInByteAreSet(DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG], 0x40);
				else
					return Utilities.BitsInByteAreSet(DecodedDataBytes[DLOS_ACC_CONFIG], 0x40);
			}
			set
			{
				if (value == true)
				{
					DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG] = Utilities.SetBitsInByte(DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG], 0x40);
					DecodedDataBytes[DLOS_ACC_CONFIG] = Utilities.SetBitsInByte(DecodedDataBytes[DLOS_ACC_CONFIG], 0x40);
				}
				else
				{
					DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG] = Utilities.ClearBitsInByte(DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG], 0x40);
					DecodedDataBytes[DLOS_ACC_CONFIG] = Utilities.ClearBitsInByte(DecodedDataBytes[DLOS_ACC_CONFIG], 0x40);
				}
			}
		}


		#endregion


		#region Aux A, B, C, D Event / Parameter

		/// <summary>
		/// Bit 7 of each aux type byte (0x81-0x84) is the event/parameter flag, and the low seven
		/// bits hold the value that AuxAValue and its siblings expose.
		/// </summary>
		public bool AuxAIsEvent
		{
			get
			{    
				return Utilities.BitsInByteAreSet(DecodedDataBytes[DLOS_AUXA], 0x80);
			}
			set
			{    
				if (value)
					DecodedDataBytes[DLOS_AUXA] = Utilities.SetBitsInByte(DecodedDataBytes[DLOS_AUXA], 0x80);
				else
					DecodedDataBytes[DLOS_AUXA] = Utilities.ClearBitsInByte(DecodedDataBytes[DLOS_AUXA], 0x80);
			}
		}


		public bool AuxBIsEvent
		{
			get
			{    
				return Utilities.BitsInByteAreSet(DecodedDataBytes[DLOS_AUXB], 0x80);
			}
			set
			{    
				if (value)
					DecodedDataBytes[DLOS_AUXB] = Utilities.SetBitsInByte(DecodedDataBytes[DLOS_AUXB], 0x80);
				else
					DecodedDataBytes[DLOS_AUXB] = Utilities.ClearBitsInByte(DecodedDataBytes[DLOS_AUXB], 0x80);
			}
		}


		public bool AuxCIsEvent
		{
			get
			{    
				return Utilities.BitsInByteAreSet(DecodedDataBytes[DLOS_AUXC], 0x80);
			}
			set
			{    
				if (value)
					DecodedDataBytes[DLOS_AUXC] = Utilities.SetBitsInByte(DecodedDataBytes[DLOS_AUXC], 0x80);
				else
					DecodedDataBytes[DLOS_AUXC] = Utilities.ClearBitsInByte(DecodedDataBytes[DLOS_AUXC], 0x80);
			}
		}


		public bool AuxDIsEvent
		{
			get
			{    
				return Utilities.BitsInByteAreSet(DecodedDataBytes[DLOS_AUXD], 0x80);
			}
			set
			{    
				if (value)
					DecodedDataBytes[DLOS_AUXD] = Utilities.SetBitsInByte(DecodedDataBytes[DLOS_AUXD], 0x80);
				else
					DecodedDataBytes[DLOS_AUXD] = Utilities.ClearBitsInByte(DecodedDataBytes[DLOS_AUXD], 0x80);
			}
		}


		#endregion

			
		#region Aux A, B, C, D Default Values

		public byte AuxAValue
		{
			get
			{    
				return (byte)(DecodedDataBytes[DLOS_AUXA] & 0x7F);
			}
			set
			{    
				// Only the low seven bits change, so the event flag in bit 7 survives the write.
				DecodedDataBytes[DLOS_AUXA] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_AUXA], Utilities.ByteMask("01111111"), value);
			}
		}


		public byte AuxBValue
		{
			get
			{    
				return (byte)(DecodedDataBytes[DLOS_AUXB] & 0x7F);
			}
			set
			{    
				DecodedDataBytes[DLOS_AUXB] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_AUXB], Utilities.ByteMask("01111111"), value);
			}
		}


		public byte AuxCValue
		{
			get
			{    
				return (byte)(DecodedDataBytes[DLOS_AUXC] & 0x7F);
			}
			set
			{    
				DecodedDataBytes[DLOS_AUXC] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_AUXC], Utilities.ByteMask("01111111"), value);
			}
		}


		public byte AuxDValue
		{
			get
			{    
				return (byte)(DecodedDataBytes[DLOS_AUXD] & 0x7F);
			}
			set
			{    
				DecodedDataBytes[DLOS_AUXD] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_AUXD], Utilities.ByteMask("01111111"), value);
			}
		}


		#endregion


		#region Note Acc Limit

		/// <summary>
		/// The new layout holds the limit in the low seven bits of 0x86, next to the result bit 7.
		/// The old layout splits it across bits 4-6 of 0x28 and the upper nibble of 0x29.
		/// </summary>
		public byte NoteAccLimit
		{
			get
			{
				
				if (HasNewAccumulatorConfig)
				{
					return Utilities.GetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_NOTE_CONFIG], Utilities.ByteMask("01111111"));
				}
				else
				{
					// The mask calls return each field shifted down to bit 0, as the behaviour
					// switches below also rely on. Old fields 5 and 10 give (5 << 4) + 10 = 90.
					byte lMSN = Utilities.GetValueInByte(DecodedDataBytes[DLOS_NOTE_ACC_LIMIT_1], Utilities.ByteMask("01110000"));
					byte lLSN = Utilities.GetValueInByte(DecodedDataBytes[DLOS_NOTE_ACC_LIMIT_2], Utilities.ByteMask("11110000"));

					return (byte)((lMSN << 4) + lLSN);
				}
			}
			set
			{
				// For 90 (0x5A), the whole value goes into the new byte. For the old layout, the
				// high part is (0x5A & 0x70) >> 4 = 5 and the low part is 0x0A = 10, so a read
				// from either layout returns 90.
				DecodedDataBytes[DLOS_NEW_ACC_NOTE_CONFIG] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_NOTE_CONFIG],Utilities.ByteMask("01111111"), value);

				byte lMSN = (byte)((value & 0x70) >> 4);
				byte lLSN = (byte)(value & 0x0F);
				DecodedDataBytes[DLOS_NOTE_ACC_LIMIT_1] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_NOTE_ACC_LIMIT_1], Utilities.ByteMask("01110000"), lMSN);
				DecodedDataBytes[DLOS_NOTE_ACC_LIMIT_2] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_NOTE_ACC_LIMIT_2], Utilities.ByteMask("11110000"), lLSN);
}
		}


		#endregion

			
		#region Velocity Acc Limit

		/// <summary>
		/// Same scheme as NoteAccLimit, using new byte 0x87 and old bytes 0x2A and 0x2B.
		/// </summary>
		public byte VelocityAccLimit
		{
			get
			{
				if (HasNewAccumulatorConfig)
				{
					return Utilities.GetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_VELOCITY_CONFIG], Utilities.ByteMask("01111111"));
				}
				else
				{
					byte lMSN = Utilities.GetValueInByte(DecodedDataBytes[DLOS_VELOCITY_ACC_LIMIT_1], Utilities.ByteMask("01110000"));
					byte lLSN = Utilities.GetValueInByte(DecodedDataBytes[DLOS_VELOCITY_ACC_LIMIT_2], Utilities.ByteMask("11110000"));

						return (byte)((lMSN << 4) + lLSN);
				}
			}
			set
			{
				DecodedDataBytes[DLOS_NEW_ACC_VELOCITY_CONFIG] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_VELOCITY_CONFIG],Utilities.ByteMask("01111111"), value);

				byte lMSN = (byte)((value & 0x70) >> 4);
				byte lLSN = (byte)(value & 0x0F);
				DecodedDataBytes[DLOS_VELOCITY_ACC_LIMIT_1] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_VELOCITY_ACC_LIMIT_1], Utilities.ByteMask("01110000"), lMSN);
				DecodedDataBytes[DLOS_VELOCITY_ACC_LIMIT_2] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_VELOCITY_ACC_LIMIT_2], Utilities.ByteMask("11110000"), lLSN);
}
		}


		#endregion

			
		#region AuxD Acc Limit

		/// <summary>
		/// Same scheme as NoteAccLimit, using new byte 0x88 and old bytes 0x2C and 0x2D.
		/// </summary>
		public byte AuxDAccLimit
		{
			get
			{				
				if (HasNewAccumulatorConfig)
				{
					return Utilities.GetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_AUXD_CONFIG], Utilities.ByteMask("01111111"));
				}
				else
				{
					byte lMSN = Utilities.GetValueInByte(DecodedDataBytes[DLOS_AUXD_ACC_LIMIT_1], Utilities.ByteMask("01110000"));
					byte lLSN = Utilities.GetValueInByte(DecodedDataBytes[DLOS_AUXD_ACC_LIMIT_2], Utilities.ByteMask("11110000"));

						return (byte)((lMSN << 4) + lLSN);
				}
			}
			set
			{
				DecodedDataBytes[DLOS_NEW_ACC_AUXD_CONFIG] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_AUXD_CONFIG],Utilities.ByteMask("01111111"), value);

				byte lMSN = (byte)((value & 0x70) >> 4);
				byte lLSN = (byte)(value & 0x0F);
				DecodedDataBytes[DLOS_AUXD_ACC_LIMIT_1] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_AUXD_ACC_LIMIT_1], Utilities.ByteMask("01110000"), lMSN);
				DecodedDataBytes[DLOS_AUXD_ACC_LIMIT_2] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_AUXD_ACC_LIMIT_2], Utilities.ByteMask("11110000"), lLSN);
}
		}


		#endregion

	
		#region Note acc limit behaviour

		/// <summary>
		/// New layout: bits 0-1 of 0x89. Old layout: bits 4-5 of 0x2F, with velocity's behaviour in
		/// bits 6-7 of the same byte.
		/// </summary>
		public LimitBehaviour NoteAccLimitBehave
		{
			get
			{
				LimitBehaviour lResult;

				byte lNCI = 0;
				
				if (HasNewAccumulatorConfig)
					lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG], Utilities.ByteMask("00000011"));
				else
					lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_NOTE_ACC_LIMIT_BEHAVE], Utilities.ByteMask("00110000"));

				// The field arrives as 0 to 3. A value of 0, or anything not matched, yields
				// ReturnToZero.
				switch (lNCI)
				{
					case 2: 
						lResult = LimitBehaviour.ReverseToZero;
						break;
					case 3: 
						lResult = LimitBehaviour.ReverseBiPolar;
						break;
					case 1: 
						lResult = LimitBehaviour.Clip;
						break;
					default: 
						lResult = LimitBehaviour.ReturnToZero;
						break;
				}

				return lResult;
			}
			set
			{
				// The enum's number is written straight into both fields, which is why the member
				// order must match the switch above.
				DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG], Utilities.ByteMask("00000011"),(byte)value);
				DecodedDataBytes[DLOS_NOTE_ACC_LIMIT_BEHAVE] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_NOTE_ACC_LIMIT_BEHAVE], Utilities.ByteMask("00110000"), (byte)value);
			}
		}
	

		#endregion


		#region Velocity acc limit behaviour

		/// <summary>
		/// New layout: bits 2-3 of 0x89. Old layout: bits 6-7 of 0x2F.
		/// </summary>
		public LimitBehaviour VelocityAccLimitBehave
		{
			get
			{
				LimitBehaviour lResult;

				byte lNCI = 0;

				if (HasNewAccumulatorConfig)
					lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG], Utilities.ByteMask("00001100"));
				else
					lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_VELOCITY_ACC_LIMIT_BEHAVE], Utilities.ByteMask("11000000"));

				switch (lNCI)
				{
					case 2: 
						lResult = LimitBehaviour.ReverseToZero;
						break;
					case 3: 
						lResult = LimitBehaviour.ReverseBiPolar;
						break;
					case 1: 
						lResult = LimitBehaviour.Clip;
						break;
					default: 
						lResult = LimitBehaviour.ReturnToZero;
						break;
				}

				return lResult;
			}
			set
			{
				DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG], Utilities.ByteMask("00001100"),(byte)value);
				DecodedDataBytes[DLOS_VELOCITY_ACC_LIMIT_BEHAVE] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_VELOCITY_ACC_LIMIT_BEHAVE], Utilities.ByteMask("11000000"), (byte)value);
			}
		}
	

		#endregion

			
		#region AuxD acc limit behaviour

		/// <summary>
		/// New layout: bits 4-5 of 0x89. Old layout: bits 4-5 of 0x2E, which also holds the reset
		/// flag in bit 7 and the disconnect flag in bit 6.
		/// </summary>
		public LimitBehaviour AuxDAccLimitBehave
		{
			get
			{
				LimitBehaviour lResult;

				byte lNCI = 0;

				if (HasNewAccumulatorConfig)
					lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG], Utilities.ByteMask("00110000"));
				else
					lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_AUXD_ACC_LIMIT_BEHAVE], Utilities.ByteMask("00110000"));

				switch (lNCI)
				{
					case 2: 
						lResult = LimitBehaviour.ReverseToZero;
						break;
					case 3: 
						lResult = LimitBehaviour.ReverseBiPolar;
						break;
					case 1: 
						lResult = LimitBehaviour.Clip;
						break;
					default: 
						lResult = LimitBehaviour.ReturnToZero;
						break;
				}

				return lResult;
			}
			set
			{
				DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG], Utilities.ByteMask("00110000"),(byte)value);
				DecodedDataBytes[DLOS_AUXD_ACC_LIMIT_BEHAVE] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_AUXD_ACC_LIMIT_BEHAVE], Utilities.ByteMask("00110000"), (byte)value);
			}
		}
	

		#endregion
		
			
		#region Note acc result behaviour

		/// <summary>
		/// Bit 7 of 0x86, or bit 7 of old byte 0x28, whose bits 4-6 carry the high part of the note
		/// limit.
		/// </summary>
		public ResultBehaviour NoteAccResultBehave
		{
			get
			{
				ResultBehaviour lResult;

				byte lNCI = 0;
				
				if (HasNewAccumulatorConfig)
					lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_NOTE_CONFIG], Utilities.ByteMask("10000000"));
				else
					lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_NOTE_ACC_RESULT_BEHAVE], Utilities.ByteMask("10000000"));
				
				switch (lNCI)
				{
					case 1: 
						lResult = ResultBehaviour.Wrap;
						break;
					default: 
						lResult = ResultBehaviour.Clip;
						break;
				}

				return lResult;
			}
			set
			{
				DecodedDataBytes[DLOS_NEW_ACC_NOTE_CONFIG] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_NOTE_CONFIG], Utilities.ByteMask("10000000"),(byte)value);
				DecodedDataBytes[DLOS_NOTE_ACC_RESULT_BEHAVE] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_NOTE_ACC_RESULT_BEHAVE], Utilities.ByteMask("10000000"), (byte)value);
			}
		}
	

		#endregion

		
		#region Velocity acc result behaviour

		/// <summary>
		/// Bit 7 of 0x87, or bit 7 of old byte 0x2A.
		/// </summary>
		public ResultBehaviour VelocityAccResultBehave
		{
			get
			{
				ResultBehaviour lResult;

				byte lNCI = 0;
				
				if (HasNewAccumulatorConfig)
					lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_VELOCITY_CONFIG], Utilities.ByteMask("10000000"));
				else
					lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_VELOCITY_ACC_RESULT_BEHAVE], Utilities.ByteMask("10000000"));

				switch (lNCI)
				{
					case 1: 
						lResult = ResultBehaviour.Wrap;
						break;
					default: 
						lResult = ResultBehaviour.Clip;
						break;
				}

				return lResult;
			}
			set
			{
				DecodedDataBytes[DLOS_NEW_ACC_VELOCITY_CONFIG] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_VELOCITY_CONFIG], Utilities.ByteMask("10000000"),(byte)value);
				DecodedDataBytes[DLOS_VELOCITY_ACC_RESULT_BEHAVE] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_VELOCITY_ACC_RESULT_BEHAVE], Utilities.ByteMask("10000000"), (byte)value);
			}
		}
	

		#endregion


		#region AuxD acc result behaviour

		/// <summary>
		/// Bit 7 of 0x88, or bit 7 of old byte 0x2C.
		/// </summary>
		public ResultBehaviour AuxDAccResultBehave
		{
			get
			{
				ResultBehaviour lResult;

				byte lNCI = 0;
				
				if (HasNewAccumulatorConfig)
					lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_AUXD_CONFIG], Utilities.ByteMask("10000000"));
				else
					lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_AUXD_ACC_RESULT_BEHAVE], Utilities.ByteMask("10000000"));
				
				switch (lNCI)
				{
					case 1: 
						lResult = ResultBehaviour.Wrap;
						break;
					default: 
						lResult = ResultBehaviour.Clip;
						break;
				}

				return lResult;
			}
			set
			{
				DecodedDataBytes[DLOS_NEW_ACC_AUXD_CONFIG] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_NEW_ACC_AUXD_CONFIG], Utilities.ByteMask("10000000"),(byte)value);
				DecodedDataBytes[DLOS_AUXD_ACC_RESULT_BEHAVE] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_AUXD_ACC_RESULT_BEHAVE], Utilities.ByteMask("10000000"), (byte)value);
			}
		}
	

		#endregion


		#region Timebase

		/// <summary>
		/// Each setter in this shared byte keeps the other nibble, so setting Timebase never moves
		/// LastStep.
		/// </summary>
		public byte Timebase
		{
			get	
			{
				byte lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_TIMEBASE], Utilities.ByteMask("11110000"));

				return lNCI;
			}
			set
			{
				DecodedDataBytes[DLOS_TIMEBASE] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_TIMEBASE], Utilities.ByteMask("11110000"),  value);
			}
		}


		#endregion


		#region Last step

		/// <summary>
		/// A step index from 0 to 15 for the final step. The Has* scans cover steps 0 through
		/// LastStep inclusive.
		/// </summary>
		public byte LastStep
		{
			get	
			{
				byte lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_PATTERN_LAST_STEP], Utilities.ByteMask("00001111"));

				return lNCI;
			}
			set
			{
				DecodedDataBytes[DLOS_PATTERN_LAST_STEP] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_PATTERN_LAST_STEP], Utilities.ByteMask("00001111"), value);
			}
		}


		#endregion


		#region Direction

		/// <summary>
		/// Low nibble of 0x85; the upper nibble is preserved on write.
		/// </summary>
		public byte Direction
		{
			get	
			{
				byte lNCI = Utilities.GetValueInByte(DecodedDataBytes[DLOS_DIRECTION], Utilities.ByteMask("00001111"));

				return lNCI;
			}
			set
			{
				DecodedDataBytes[DLOS_DIRECTION] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_DIRECTION], Utilities.ByteMask("00001111"), value);
			}
		}


		#endregion

			
		#region Has notes

		/// <summary>
		/// Scans status bytes 0x30 through 0x30 + LastStep and returns true at the first one with
		/// bit 7 set, or false if none has it. With LastStep 3 it checks 0x30 to 0x33. The loop
		/// always runs at least once, so the initial true is always overwritten.
		/// </summary>
		public bool HasNotes
		{
			get	
			{
				bool lHas = true;

				for(int lIterator = DLOS_PATTERN_STATUS_START; lIterator <= DLOS_PATTERN_STATUS_START + LastStep; lIterator++)
				{
					lHas = Utilities.BitsInByteAreSet(DecodedDataBytes[lIterator], 0x80);

					if(lHas)
						break;
				}

				return lHas;
			}
		}

		#endregion


		#region Has AUX A

		/// <summary>
		/// Same scan over the Aux A step bytes from 0x40; flagged steps after LastStep are ignored.
		/// </summary>
		public bool HasAuxA
		{
			get	
			{
				bool lHas = true;

				for(int lIterator = DLOS_AUXA_START; lIterator <= DLOS_AUXA_START + LastStep; lIterator++)
				{
					lHas = Utilities.BitsInByteAreSet(DecodedDataBytes[lIterator], 0x80);

					if(lHas)
						break;
				}

				return lHas;
			}
		}

		#endregion


		#region Has AUX B

		/// <summary>
		/// Same scan starting at 0x50.
		/// </summary>
		public bool HasAuxB
		{
			get	
			{
				bool lHas = true;

				for(int lIterator = DLOS_AUXB_START; lIterator <= DLOS_AUXB_START + LastStep; lIterator++)
				{
					lHas = Utilities.BitsInByteAreSet(DecodedDataBytes[lIterator], 0x80);

					if(lHas)
						break;
				}

				return lHas;
			}
		}

		#endregion


		#region Has AUX C

		/// <summary>
		/// Same scan starting at 0x60.
		/// </summary>
		public bool HasAuxC
		{
			get	
			{
				bool lHas = true;

				for(int lIterator = DLOS_AUXC_START; lIterator <= DLOS_AUXC_START + LastStep; lIterator++)
				{
					lHas = Utilities.BitsInByteAreSet(DecodedDataBytes[lIterator], 0x80);

					if(lHas)
						break;
				}

				return lHas;
			}
		}

		#endregion


		#region Has AUX D

		/// <summary>
		/// Same scan starting at 0x70.
		/// </summary>
		public bool HasAuxD
		{
			get	
			{
				bool lHas = true;

				for(int lIterator = DLOS_AUXD_START; lIterator <= DLOS_AUXD_START + LastStep; lIterator++)
				{
					lHas = Utilities.BitsInByteAreSet(DecodedDataBytes[lIterator], 0x80);

					if(lHas)
						break;
				}

				return lHas;
			}
		}

		#endregion


		/// <summary>
		/// Called from HasNewAccumulatorConfig when all four new bytes are zero.
		/// </summary>
		void CopyOldAccConfigToNew()
		{
			// While this flag is set, HasNewAccumulatorConfig returns false without calling back
			// here. Each getter below therefore reads the old layout instead of recursing without
			// end.
			mIgnoreNewAccConfig = true;
			
			// Each self-assignment reads the old-layout value and, through the setter, writes it
			// into both layouts, filling the new bytes.
			this.ResetOnPatternSelect = this.ResetOnPatternSelect;
			this.AuxDAccDisconnect = this.AuxDAccDisconnect;
			
			this.NoteAccLimit = this.NoteAccLimit;
			this.VelocityAccLimit = this.VelocityAccLimit;
			this.AuxDAccLimit = this.AuxDAccLimit;

			this.NoteAccLimitBehave = this.NoteAccLimitBehave;
			this.VelocityAccLimitBehave = this.VelocityAccLimitBehave;
			this.AuxDAccLimitBehave = this.AuxDAccLimitBehave;

			this.NoteAccResultBehave = this.NoteAccResultBehave;
			this.VelocityAccResultBehave = this.VelocityAccResultBehave;
			this.AuxDAccResultBehave = this.AuxDAccResultBehave;

			// Cleared afterwards so that later reads check the new bytes again.
			mIgnoreNewAccConfig = false;
		}


		/// <summary>
		/// Returns true when any of bytes 0x86-0x89 is nonzero. Otherwise it copies the old
		/// settings across and still returns false for this call, so the caller reads the old
		/// layout. If the copied values are nonzero, later calls return true. Reading this property
		/// can therefore change DecodedDataBytes.
		/// </summary>
		public bool HasNewAccumulatorConfig
		{
			get
			{
				bool yesNo = false;

				// During CopyOldAccConfigToNew the flag forces false, so the getters it calls read
				// the old bytes.
				if (!mIgnoreNewAccConfig)
				{
					if (DecodedDataBytes[DLOS_NEW_ACC_NOTE_CONFIG] != 0 ||
						DecodedDataBytes[DLOS_NEW_ACC_VELOCITY_CONFIG] != 0 ||
						DecodedDataBytes[DLOS_NEW_ACC_AUXD_CONFIG] != 0 ||
						DecodedDataBytes[DLOS_NEW_ACC_STATUS_CONFIG] != 0)

						yesNo = true;
					else
						CopyOldAccConfigToNew();
				}

				return yesNo;
			}
	}


		#region Grab and swap translation 

		// aux values :
		// b7 (0x80) is the event/param flag.
		private void TranslateGrabAndSwapAux(int AuxTypeOffset, int AuxValuesStartOffset)
		{
			// Any exception is swallowed, so a failure partway leaves earlier step bytes rewritten
			// and the type byte unchanged.
			try
			{
				// stored value
				byte lVal		= this.DecodedDataBytes[AuxTypeOffset];

				// Only type bytes 0x80-0x97 are handled. That range keeps lVal & 0x7F within 0-23,
				// the bounds of both tables; any other type leaves the lane untouched.
				if (lVal >= 0x80 && lVal <=0x97)
				{
					byte[] lTypeTable   = new byte[24]
					{
						0x80, 0x80, 0x80, 0x80, 0x80, 0x80, 0x80, 0x80, 0x80, 0x80, 0x80, 0x80, 0x80, 0x80, 0x81, 0x81, 0x81, 0x81, 0x81, 0x81, 0x81, 0x81, 0x81, 0x81,
					};
					byte[] lValueTable  = new byte[24]
					{
						00, 01, 02, 03, 04, 05, 06, 07,	08, 10, 11, 12, 13, 14, 00, 01,	02, 03, 04, 05,	07, 11, 12, 13
					};

					// Both tables are indexed by the type's low seven bits. The new type byte
					// keeps bit 7 set, so the lane stays an event lane.
					byte lTypeVal = lTypeTable[lVal & 0x7F];
					byte lValueVal = lValueTable[lVal & 0x7F];

					// For each of the 16 step bytes with bit 7 set, the old bits 4-6 (shifted
					// down) move to bits 0-2 and the table value goes above them. Table value 2
					// with an old field of 5 gives (2 << 3) | 5 | 0x80 = 0x95. Steps without bit 7
					// are not changed.
					for(int l=AuxValuesStartOffset; l<AuxValuesStartOffset+16; l++)
						if(Utilities.BitsInByteAreSet(this.DecodedDataBytes[l], 0x80))
						{
							byte lValue = Utilities.GetValueInByte(this.DecodedDataBytes[l], Utilities.ByteMask("01110000"));
							byte lNewTransVal = (byte)((lValueVal << 3) | lValue | 0x80) ;
							this.DecodedDataBytes[l] = lNewTransVal;
						}

					// The new type values 0x80 and 0x81 fall inside the accepted range, so a
					// second call would translate the lane again.
					this.DecodedDataBytes[AuxTypeOffset] = lTypeVal;
				}
			}
			catch{}
		}


		/// <summary>
		/// Runs the rewrite on each of the four lanes, pairing each type byte with its 16 step
		/// bytes.
		/// </summary>
		public void TranslateGrabAndSwapAuxes()
		{
			TranslateGrabAndSwapAux(DLOS_AUXA, DLOS_AUXA_START);
			TranslateGrabAndSwapAux(DLOS_AUXB, DLOS_AUXB_START);
			TranslateGrabAndSwapAux(DLOS_AUXC, DLOS_AUXC_START);
			TranslateGrabAndSwapAux(DLOS_AUXD, DLOS_AUXD_START);
		}

		#endregion


		#region Note Abs translation 

		// aux values :
		// b7 (0x80) is the event/param flag.
		private void TranslateNoteAbsAux(int AuxTypeOffset, int AuxValuesStartOffset)
		{
			// Any exception is swallowed, leaving whatever steps were already rewritten.
			try
			{

				byte lVal		= this.DecodedDataBytes[AuxTypeOffset];
				
				// Only lanes whose type byte equals one of the two codes are changed. The type
				// byte itself is not changed, so a repeat call would halve the values again.
				if (lVal == AUX_NOTE_ABS || lVal == AUX_NOTE_ABS_xF)
				{
					for(int l=AuxValuesStartOffset; l<AuxValuesStartOffset+DLOS_PATTERN_VELOCITY_START; l++)
						if(Utilities.BitsInByteAreSet(this.DecodedDataBytes[l], 0x80))
						{
							// A step byte 0xC0 has value 64: 64 >> 1 = 32, plus 24 gives 56, and
							// setting the flag gives 0xB8. Inputs 0-127 map to 24-87, which still
							// fits in seven bits.
							byte lValue = Utilities.GetValueInByte(this.DecodedDataBytes[l], Utilities.ByteMask("01111111"));
							lValue = (byte)((lValue >> 1) + 24);
							lValue = (byte)(lValue | 0x80);
							this.DecodedDataBytes[l] = lValue;
						}
				}
			}
			catch{}
		}


		/// <summary>
		/// Applies the note rewrite to each of the four aux lanes.
		/// </summary>
		public void TranslateNoteAbsAuxes()
		{
			TranslateNoteAbsAux(DLOS_AUXA, DLOS_AUXA_START);
			TranslateNoteAbsAux(DLOS_AUXB, DLOS_AUXB_START);
			TranslateNoteAbsAux(DLOS_AUXC, DLOS_AUXC_START);
			TranslateNoteAbsAux(DLOS_AUXD, DLOS_AUXD_START);
		}

		#endregion


		/// <summary>
		/// Writes the low seven bits of each note byte 0x00-0x0F and keeps bit 7. All 16 steps are
		/// written regardless of LastStep.
		/// </summary>
		public void SetAllStepsToNote(byte Note)
		{
			for(int lStep=0; lStep<DLOS_PATTERN_VELOCITY_START; lStep++)
			{
				DecodedDataBytes[lStep] = 
					Utilities.SetValueInByte(DecodedDataBytes[lStep], Utilities.ByteMask("01111111"), Note);
			}
		}


		/// <summary>
		/// Same for velocity bytes 0x10-0x1F.
		/// </summary>
		public void SetAllStepsToVelocity(byte Velocity)
		{
			for(int lStep=0; lStep<DLOS_PATTERN_VELOCITY_START; lStep++)
			{
				DecodedDataBytes[DLOS_PATTERN_VELOCITY_START + lStep] =
					Utilities.SetValueInByte(DecodedDataBytes[DLOS_PATTERN_VELOCITY_START + lStep], Utilities.ByteMask("01111111"), Velocity);
			}
		}


		/// <summary>
		/// Clears bit 6 of every status byte 0x30-0x3F and leaves the other bits as they are.
		/// </summary>
		public void ClearAllTies()
		{
			for(int lStep=0; lStep<DLOS_PATTERN_VELOCITY_START; lStep++)
			{
				DecodedDataBytes[DLOS_PATTERN_STATUS_START + lStep] =
					Utilities.SetValueInByte(DecodedDataBytes[DLOS_PATTERN_STATUS_START + lStep], 0x40, 0);
			}			
		}


		#endregion


		#endregion

	}
}
