/*
 * Models one part/playlist entry as a typed view over the base class's DecodedDataBytes, reading
 * and writing fields at fixed offsets with range clamping. The entry's number across all banks
 * comes from its bank and index. That number goes into a request SysEx that is built once and
 * cached in the base class. Label combines scale and root names from ScreenUtilities with the
 * entry's name, and stays empty until data is present.
 */
using System;

using Multimedia.Midi;

using P3Tools.Misc;

namespace P3Tools.P3 {
	/// <summary>
	/// Description of P3PartsPlaylists.
	/// </summary>
	public class P3PartsPlaylists : P3BasicItem 	{

		public const byte DataType		= 0x02;
		public const byte DataTypeRqst	= 0x22;

		private const byte INTERNAL_ITEM_TYPE = 20;

		// OFFSETS
		private const int	DLOS_GBAR_LENGTH			= 0;
		private const int	DLOS_CHAIN_RPT_COUNT		= 1;
		private const int	DLOS_INITIAL_TRACK_MUTE	    = 2;
		private const int	DLOS_FTS_SCALE				= 3;
		private const int	DLOS_FTS_ROOT				= 4;
		private const int	DLOS_PART_TRANSPOSE		    = 141;


		public static int GetPartsPlayListId(int p_Bank, int p_Id)
		{
			// For example, bank 2 and entry 3 give 2 × 8 + 3 = 19.
			return ((p_Bank * Consts.NUM_OF_PARTANDPLAYLISTSPERBANK) + p_Id);
		}

		public P3PartsPlaylists(P3Seq p_P3Seq, int p_PBank, int p_Id) : base(p_P3Seq, INTERNAL_ITEM_TYPE, p_PBank, p_Id)
		{
		}


		public override int IdLength
		{
			get { return 1; }
		}

		public override SysExMessage RqstSysEx
		{
			get {
				// The message is built only while the base value is null, so the manufacturer id
				// read at that moment stays in the cached message. Its byte 0x22 equals
				// DataTypeRqst.
				if (base.RqstSysEx == null) {

					int partsPlayListId = GetPartsPlayListId(PBank, PTrack);

					byte[] tmp = new byte[] {
						Consts.Instance.ManufacturerId[0], Consts.Instance.ManufacturerId[1], Consts.Instance.ManufacturerId[2],
						0x00, 0x50, 0x33, 0x22,
						(byte) partsPlayListId,
						(byte) SysExType.End};

					base.RqstSysEx = new SysExMessage(SysExType.Start, tmp);
				}

				return base.RqstSysEx;
			}
		}

		public override string Label
		{
			get { if (m_DataSysEx == null)
					return "";
				else {
					string scaleRootNote = "";

					// Scale 0 shows only the scale name. Otherwise the root is named from the flat
					// or sharp list, chosen by FTSDisplayFlats.
					if (FTSScale == 0)
						scaleRootNote = ScreenUtilities.Instance.FTSScaleShortNamesDescriptionList.FindByItem((int) FTSScale).Description;
					else {
						if (FTSDisplayFlats) {
							scaleRootNote = String.Format("{0} {1}",
														  ScreenUtilities.Instance.FTSFlatRootNotesDescriptionList.FindByItem((int) FTSRoot).Description,
														  ScreenUtilities.Instance.FTSScaleShortNamesDescriptionList.FindByItem((int) FTSScale).Description);
						} else {
							scaleRootNote = String.Format("{0} {1}",
														  ScreenUtilities.Instance.FTSSharpRootNotesDescriptionList.FindByItem((int) FTSRoot).Description,
														  ScreenUtilities.Instance.FTSScaleShortNamesDescriptionList.FindByItem((int) FTSScale).Description);
						}

					}


					// An empty name shows as "*" after the colon.
					if (this.Name == "") {
						string labelStr = String.Format("{0} : *", scaleRootNote);
						return labelStr;
					} else {
						string labelStr = String.Format("{0} : {1}", scaleRootNote, this.Name);
						return labelStr;
					}

				}
			}
		}


		// Stored as 0 - 255 where 0 means 256, returns 1 - 256.
		public int GlobalBarLength
		{
			get
			{
				// To stick to DLOS verbiage, 1 - 256, but actually 0 - 255.
				int tmp = (int) DecodedDataBytes[DLOS_GBAR_LENGTH];
			
				if (tmp == 0)
				{
					tmp = 256;
				}
				return tmp;
			}

			set
			{
				// Values of 256 and up store 0, which reads back as 256. Smaller values keep their
				// low eight bits, so 0 also stores 0.
				byte temp = (byte) value;

				if (value >= 256)
				{
					temp = 0x00;
				}

				DecodedDataBytes[DLOS_GBAR_LENGTH] = temp;

			}
		}


		// Stored as 0 - 127, returns 1 - 128.
		public int PartChainRepeatCount
		{
			get
			{
				// To stick to DLOS verbiage, 1 - 128, but actually 0 - 127.
				int tmp = (int) (DecodedDataBytes[DLOS_CHAIN_RPT_COUNT] + 1);
				
				if (tmp > 128)
				{
					tmp = 128;
				}
				return tmp;
			}

			set
			{
				// Stores the value minus 1, so 5 becomes 4. Values above 128 store 0x7F, which
				// reads back as 128.
				byte temp = (byte) (value - 1);
				
				if (value > 128)
				{
					temp = 0x7f;
				}

				DecodedDataBytes[DLOS_CHAIN_RPT_COUNT] = temp;
				
			}

		}

		public sbyte Transpose
		{
			// Seven-bit two's complement: stored 0x40-0x7F reads as -64 to -1. For example, 0x7D
			// reads -3. Bit 7 is not read, so the value stays in -64 to 63.
			get
			{
				int tmp = (int) (DecodedDataBytes[DLOS_PART_TRANSPOSE] & 0x7f);

				if (tmp > 63)
					tmp |= 0x80;

				return (sbyte) tmp;
			}

			set
			{
				// Bit 7 is cleared, so -3 (0xFD) stores 0x7D, and 64 stores 0x40, which reads back
				// as -64.
				byte temp = (byte) (((byte) value) & 0x7f);

				DecodedDataBytes[DLOS_PART_TRANSPOSE] = temp;
			}
		}

		public bool FTSDisplayFlats
		{
			get {
                // This flag lives in bit 7 of the root byte, and FTSRoot keeps its note in the low
                // four bits of that same byte.
                return Utilities.BitsInByteAreSet(DecodedDataBytes[DLOS_FTS_ROOT], 0x80);
			}

			set
			{
				if (value)
					DecodedDataBytes[DLOS_FTS_ROOT] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_FTS_ROOT], 0x80, 0x01);
				else
					DecodedDataBytes[DLOS_FTS_ROOT] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_FTS_ROOT], 0x80, 0x00);
			}

		}


		public byte FTSRoot
		{
			get
			{
				byte temp = (byte) Utilities.GetValueInByte(DecodedDataBytes[DLOS_FTS_ROOT], Utilities.ByteMask("00001111"));
				
				// This restricts root notes to 0 - 11.
				if (temp > 11) {
					temp = 11;
					// Reading a stored root above 11 writes 11 back through the setter, so a get
					// can change DecodedDataBytes.
					FTSRoot = temp;
				}
				return temp;
			}

			set { 
				byte temp = (byte) value;
				
				// This restricts root notes to 0 - 11.
				if (temp > 11)
					temp = 11;

				DecodedDataBytes[DLOS_FTS_ROOT] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_FTS_ROOT], Utilities.ByteMask("00001111"), temp);

			}
		}


		public byte FTSScale
		{
			get
			{
				// Only the low six bits hold the scale, and an index outside the scale list reads
				// as 0.
				byte temp = (byte) (DecodedDataBytes[DLOS_FTS_SCALE] & 0x3f);

				if (temp >= ScreenUtilities.Instance.FTSScaleLongNamesDescriptionList.Count)
					temp = 0;

				return temp;
			}

			set
			{
				// Only the low 6 bits are written, so the bits above the scale are kept.
				byte temp = value;

				// Out-of-range scales are stored as 0 rather than rejected.
				if (temp >= ScreenUtilities.Instance.FTSScaleLongNamesDescriptionList.Count)
					temp = 0;

				DecodedDataBytes[DLOS_FTS_SCALE] = Utilities.SetValueInByte(DecodedDataBytes[DLOS_FTS_SCALE], Utilities.ByteMask("00111111"), temp);
			}
		}
	}
}
