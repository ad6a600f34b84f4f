// A plain stand-in for the P3 sequencer behind the replacement MIDI ports: a device, not rebuilt.
// It answers every SysEx sent to the output port on the input port, from its own thread, in order.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Multimedia.Midi
{
	/// <summary>
	/// Messages are the bytes after F0 up to and including F7:
	///   [0..2] manufacturer id, [3..5] 00 50 33, [6] type, id bytes, data, checksum, F7.
	/// Types 01 pattern (2 id bytes), 02 part/playlist (1 id byte), 03 bank FTS and 04
	/// configuration (no id bytes) are stored and acknowledged with id 00 50 33 10 F7. Types 21
	/// to 24 request the stored packet of type - 20 with the same id bytes; nothing is sent when
	/// none is held. Any other message is taken as a firmware block and answered with id 10 F7.
	/// The manufacturer id of every answer is the one of the message it answers.
	/// </summary>
	internal class P3StandIn
	{
		#region Fields

		public static readonly P3StandIn Instance = new P3StandIn();

		private const int ID_LENGTH = 3;
		private const byte TYPE_OFFSET = 6;
		private const byte REQUEST_OFFSET = 0x20;
		private const byte ACK = 0x10;
		private const byte END = 0xF7;

		private Dictionary<string, byte[]> m_Memory = new Dictionary<string, byte[]>();
		private BlockingCollection<byte[]> m_Replies = new BlockingCollection<byte[]>();
		private List<InputDevice> m_Listeners = new List<InputDevice>();
		private object m_Lock = new object();

		#endregion

		#region Construction

		private P3StandIn()
		{
			Thread t = new Thread(new ThreadStart(DeliverReplies));
			t.IsBackground = true;
			t.Name = "P3 stand-in MIDI in";
			t.Start();
		}

		#endregion

		#region Ports

		public void AddListener(InputDevice p_Input)
		{
			lock (m_Lock)
			{
				if (!m_Listeners.Contains(p_Input))
					m_Listeners.Add(p_Input);
			}
		}

		public void RemoveListener(InputDevice p_Input)
		{
			lock (m_Lock)
				m_Listeners.Remove(p_Input);
		}

		/// <summary>
		/// Raises each reply on every input port that is open and started at the time.
		/// </summary>
		private void DeliverReplies()
		{
			foreach (byte[] reply in m_Replies.GetConsumingEnumerable())
			{
				InputDevice[] listeners;
				lock (m_Lock)
					listeners = m_Listeners.ToArray();
				foreach (InputDevice input in listeners)
				{
					try
					{
						input.RaiseSysExReceived(new SysExMessage(SysExType.Start, reply));
					}
					catch
					{
					}
				}
			}
		}

		#endregion

		#region Protocol

		/// <summary>
		/// Called for each message sent to the output port.
		/// </summary>
		public void Receive(byte[] p_Msg)
		{
			if (p_Msg.Length < ID_LENGTH + 1 || p_Msg[p_Msg.Length - 1] != END)
				return;

			bool isP3 = p_Msg.Length > TYPE_OFFSET + 1 &&
				p_Msg[3] == 0x00 && p_Msg[4] == 0x50 && p_Msg[5] == 0x33;
			byte type = isP3 ? p_Msg[TYPE_OFFSET] : (byte)0;

			if (type >= 0x01 && type <= 0x04 && p_Msg.Length >= TYPE_OFFSET + 1 + IdLength(type) + 2)
			{
				// data packet: id bytes, data, checksum, F7
				lock (m_Lock)
					m_Memory[Key(type, p_Msg)] = (byte[])p_Msg.Clone();
				Reply(p_Msg, new byte[] { 0x00, 0x50, 0x33, ACK, END });
			}
			else if (type >= 0x21 && type <= 0x24 && p_Msg.Length >= TYPE_OFFSET + 1 + IdLength(type) + 1)
			{
				// request: id bytes, F7
				byte[] stored;
				lock (m_Lock)
					m_Memory.TryGetValue(Key((byte)(type - REQUEST_OFFSET), p_Msg), out stored);
				if (stored != null)
					m_Replies.Add(stored);
			}
			else
			{
				// firmware block
				Reply(p_Msg, new byte[] { ACK, END });
			}
		}

		/// <summary>
		/// Queues the sender's manufacturer id followed by p_Tail.
		/// </summary>
		private void Reply(byte[] p_Msg, byte[] p_Tail)
		{
			byte[] reply = new byte[ID_LENGTH + p_Tail.Length];
			Array.Copy(p_Msg, 0, reply, 0, ID_LENGTH);
			Array.Copy(p_Tail, 0, reply, ID_LENGTH, p_Tail.Length);
			m_Replies.Add(reply);
		}

		private static int IdLength(byte p_Type)
		{
			switch (p_Type & ~REQUEST_OFFSET)
			{
				case 0x01: return 2;
				case 0x02: return 1;
				default: return 0;
			}
		}

		/// <summary>
		/// The data type and its id bytes, e.g. "01:13:05" for pattern 5 of bank 2, track 3.
		/// </summary>
		private static string Key(byte p_DataType, byte[] p_Msg)
		{
			string key = p_DataType.ToString("X2");
			for (int i = 0; i < IdLength(p_DataType); i++)
				key += ":" + p_Msg[TYPE_OFFSET + 1 + i].ToString("X2");
			return key;
		}

		#endregion
	}
}
