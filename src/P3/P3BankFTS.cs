using System;

namespace P3Tools.P3
{
	/// <summary>
	/// Summary description for P3Bank.
	/// </summary>
	public class P3BankFTS : P3BasicItem
	{
		// data item type
		public const byte DataType	= 3;
		public const byte DataTypeRqst	= 35;
		private const byte INTERNAL_ITEM_TYPE	= 10;

		private string[] BankNames = new String[12];

		
		public P3BankFTS(P3Seq p_P3Seq) : base(p_P3Seq,INTERNAL_ITEM_TYPE)
		{
			// Names start empty so that GetVisualBankName falls back to its default until a name
			// is put.
			for(int i=0;i<12;i++) BankNames[i]="";
		}

		public override Multimedia.Midi.SysExMessage RqstSysEx
		{
			get
			{
				// The request is built once and stored in the base property, so later reads return
				// the same message object.
				if (base.RqstSysEx==null)
				{
					byte[] b = new byte[8];
					b[0] = Consts.Instance.ManufacturerId[0];
					b[1] = Consts.Instance.ManufacturerId[1];
					b[2] = Consts.Instance.ManufacturerId[2];
					b[3] = 0x00;
					b[4] = 0x50;
					b[5] = 0x33;
					// The request uses code 35 (DataTypeRqst), not the data type 3.
					b[6] = DataTypeRqst; //35;
					// 0xF7 is the MIDI end-of-exclusive byte and must stay last in the 8-byte
					// message.
					b[7] = 0xF7;
					base.RqstSysEx = new Multimedia.Midi.SysExMessage(Multimedia.Midi.SysExType.Start,b);
				}
				return base.RqstSysEx;
			}
		}

		/// <summary>
		/// returns name of bank or if bank name isn't set default of "B#"
		/// </summary>
		/// <param name="Bank"></param>
		/// <returns></returns>
		public string GetVisualBankName(int Bank)
		{
			string strTemp = GetBankName(Bank);
            // An unnamed bank shows a 1-based label, so bank 0 becomes "B1" and bank 11 becomes
            // "B12".
            if (strTemp == "") strTemp = "B" + (Bank + 1).ToString();
            return strTemp;

		}

		/// <summary>
		/// returns bank name if defined or "" for none defined
		/// </summary>
		/// <param name="Bank"></param>
		/// <returns></returns>
		public string GetBankName(int Bank)
		{
			// Bank must be 0..11 or the array index throws.
			return BankNames[Bank];
		}

		public void PutBankName(int Bank, String Name)
		{
			BankNames[Bank]=Name;
		}

		public byte GetBankBPM(int Bank)
		{
			int offset = Bank;
			// The bank index is used directly as the offset, and only the low 8 bits of the stored
			// value are kept.
			byte pebankbpm = (byte)(DecodedDataBytes[offset] & 0x00ff);
			return pebankbpm ;
		}

		public void PutBankBPM(int Bank, byte BPM)
		{
			int offset = Bank;
			DecodedDataBytes[offset]=BPM;
		}

		
		private const int DLOS_BPM_START=0;
		private const int DLOS_PRGNUM_START=12;

	}
}
