using System;
using ArrayFuncs = P3Tools.Misc.ArrayFuncs;
using MidiUtilities = P3Tools.Misc.MidiUtilities;

namespace P3Tools.P3
{
	/// <summary>
	/// P3 entity that can be packed/unpacked from P3 firmware SysEx format to PC handling format
    /// and vice versa.
	/// </summary>
	[Serializable()]
	public class P3BasicItem : IComparable
	{
		private const int UNUSED_VALUE = 0;
		private int m_TypeId = int.MinValue;
		private int m_PBank = -1;
		private int m_PTrack = -1;
		private int m_PPattern = -1;
		private P3VisualItem m_VisualItem = null;
		private string m_Name = "";
		protected Multimedia.Midi.SysExMessage m_DataSysEx = null;
        private Multimedia.Midi.SysExMessage m_RqstSysEx = null;
        private P3Seq m_P3Seq = null;
        private byte[] m_SysExAsBytes = null;
        private byte[] m_TypeAndId = null;
        private byte[] m_DecodedDataBytes = null;
		/// <summary>
		/// The type id and physical bank, track and pattern together form InternalId, which sets
		/// the sort order.
		/// </summary>
		public P3BasicItem(P3Seq p_P3Seq, int p_TypeId, int p_PBank, int p_PTrack, int p_PPattern)
		{
			m_P3Seq = p_P3Seq;
			m_TypeId = p_TypeId;
			m_PBank = p_PBank;
			m_PTrack = p_PTrack;
			m_PPattern = p_PPattern;
		}

		public P3BasicItem(P3Seq p_P3Seq, int p_TypeId, int p_PBank, int p_PTrack)
		{
			m_P3Seq = p_P3Seq;
			m_TypeId = p_TypeId;
			m_PBank = p_PBank;
			m_PTrack = p_PTrack;
			m_PPattern = 0;
		}
		public P3BasicItem(P3Seq p_P3Seq, int p_TypeId)
		{
			m_P3Seq = p_P3Seq;
			m_TypeId = p_TypeId;
			m_PBank = 0;
			m_PTrack = 0;
			m_PPattern = 0;
		}
		/// <summary>
		/// Packs the fields 8 bits each, with type in the highest, so sorting goes by type, then
		/// bank, track and pattern.
		/// </summary>
		protected ulong InternalId
        {
		    get
		    {
				ulong theId = 0;
		        theId = (ulong)m_TypeId;
                theId <<= 8;
                theId += (ulong)m_PBank;
                theId <<= 8;
                theId += (ulong)m_PTrack;
                theId <<= 8;
                theId += (ulong)m_PPattern;
                return theId;
		    }
		}
		public virtual int TypeId
        {
			get {return m_TypeId;}
		}
		public virtual int PBank
        {
			get {return m_PBank;}
		}
		public virtual int PTrack
        {
			get {return m_PTrack;}
		}
		public int PPattern
        {
			get {return m_PPattern;}
		}
		public virtual int UBank
        {
			get { return PBank; }
			set {}
		}
		public virtual int UTrack
        {
			get { return PTrack; }
			set {}
		}
		public virtual int UPattern
        {
			get { return PPattern; }
			set {}
		}
		public virtual P3VisualItem VisualItem
        {
			get 
			{
				if (m_VisualItem == null)
				{
					m_VisualItem = new P3VisualItem();
					m_VisualItem.P3Item = this;
				}
				return m_VisualItem;
			}
		}
		public virtual string Name
        {
			get {return m_Name;}
            set {m_Name = value;}
		}
		/// <summary>
		/// An empty label means no data has been loaded yet. "*" means data is present but the item
		/// is unnamed.
		/// </summary>
		public virtual string Label
        {
			get 
			{
				if (m_DataSysEx == null)
					return "";
				else if (Name == "")
					return "*";
				else
					return Name;
			}
		}
		public virtual int IdLength
        {
			get { return 0;}
		}
		public virtual byte[] DecodedDataBytes
        {
            get { return m_DecodedDataBytes; }
            // Stores a copy, so later changes to the caller's array do not reach this item.
            set {m_DecodedDataBytes = (byte[])value.Clone();}
		}
		/// <summary>
		/// The getter rebuilds the packet from the decoded bytes on every read. This needs the
		/// setter to have run first to supply the packet layout and the type and id bytes.
		/// </summary>
		public virtual Multimedia.Midi.SysExMessage DataSysEx
        {
			get 
			{
                if (m_DecodedDataBytes != null)
				{
				    // encode the data bytes into the packet after the type and id bytes
                    byte[] EncData = P3Seq.EncodeP3Data(m_DecodedDataBytes);
                    // Encoded data goes after the 7 leading bytes and the type and id bytes. The
                    // checksum sits second to last, just before the end byte.
                    ArrayFuncs.CopyArrayBytes(EncData, 0, ref m_SysExAsBytes, 7 + m_TypeAndId.Length, EncData.Length);
				    // make the P3 sysex object
                    byte[][] AllData = new byte[2][];
                    AllData[0] = m_TypeAndId;
                    AllData[1] = m_DecodedDataBytes;
                    m_SysExAsBytes[m_SysExAsBytes.Length - 2] = P3Seq.CalcP3Csum(AllData);

                    m_DataSysEx = MidiUtilities.BytesAsSysEx(m_SysExAsBytes);
				}

				return m_DataSysEx;
			}
			set 
			{
                m_DataSysEx = value;
                m_SysExAsBytes = MidiUtilities.SysExAsBytes(value);
                // The type byte plus IdLength id bytes are kept raw. Everything between them and
                // the final checksum and end byte is decoded.
                m_TypeAndId = new byte[1 + IdLength];
                ArrayFuncs.CopyArrayBytes(m_SysExAsBytes, 7, ref m_TypeAndId, 0, m_TypeAndId.Length);
                m_DecodedDataBytes = P3Seq.DecodeP3Data(m_SysExAsBytes, 7 + m_TypeAndId.Length, m_SysExAsBytes.Length - 7 - m_TypeAndId.Length - 2);
			}
		}
		public virtual Multimedia.Midi.SysExMessage RqstSysEx
        {
			get {return m_RqstSysEx;}
			set {m_RqstSysEx = value;}
		}

		public virtual void CopyFrom(P3BasicItem p_ItemToCopy)
		{
			if (p_ItemToCopy.DecodedDataBytes != null)
			{
				// A slot without a packet of its own takes the copied packet under its own type
				// and id bytes, those of its request with the request offset taken off the type.
				if (m_SysExAsBytes == null)
				{
					byte[] packet = MidiUtilities.SysExAsBytes(p_ItemToCopy.DataSysEx);
					ArrayFuncs.CopyArrayBytes(MidiUtilities.SysExAsBytes(RqstSysEx), 7, ref packet, 7, 1 + IdLength);
					packet[7] -= 0x20;
					DataSysEx = MidiUtilities.BytesAsSysEx(packet);
				}
				DecodedDataBytes = p_ItemToCopy.DecodedDataBytes;
				// copy name in pattern/track/playlist ops
				Name = p_ItemToCopy.Name;
			}
		}

		/// <summary>
		/// Items must share type and user pattern number. The copy type then narrows which tracks
		/// and banks can take the paste.
		/// </summary>
		public virtual bool IsPastableIntoThis(P3BasicItem p_CopiedItem, Consts.CopyTypeEnum p_CopyType)
		{
			bool ret = false;

			if (this.TypeId == p_CopiedItem.TypeId &&
				this.UPattern == p_CopiedItem.UPattern &&
				p_CopiedItem.DataSysEx != null)
			{
				switch (p_CopyType)
				{
					case Consts.CopyTypeEnum.Pattern:
						ret = true;	// ALL patterns can be pasted across each other
						break;
					case Consts.CopyTypeEnum.Track:
						ret = true;	// ALL patterns can be pasted across each other, because they are simultaneously all still in the same track
						break;
					case Consts.CopyTypeEnum.Bank:
						if (this.UTrack == p_CopiedItem.UTrack)
							ret = true;	// ONLY patterns in the same track can be pasted across each other
						break;
					case Consts.CopyTypeEnum.All:
						if (this.UTrack == p_CopiedItem.UTrack
							&& this.UBank == p_CopiedItem.UBank)
							ret = true;	// ONLY patterns in the same track AND same bank can be pasted across each other
						break;
				}
			}

			return ret;
		}

		public virtual int CompareTo(object p_Obj)
		{
			if (p_Obj == null)
				return 1;

			if (! (p_Obj is P3BasicItem))
				throw new System.ArgumentException();

			P3BasicItem otherItem = (P3BasicItem)p_Obj;
            return this.InternalId.CompareTo(otherItem.InternalId);
		}
	}
}
