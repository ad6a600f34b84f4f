// Small working replacement for Multimedia.Midi, written from how P3Tools uses it; not the original library.
// One MIDI in and one MIDI out port, both wired to the stand-in P3 in P3StandIn.cs.
using System;
using System.ComponentModel;
using System.Text;

namespace Multimedia.Midi
{
	#region SysEx messages

	public enum SysExType
	{
		Start = 0xF0,
		End = 0xF7
	}

	/// <summary>
	/// Holds the bytes after the status byte up to and including the F7. The bytes are copied in,
	/// and the indexer can rewrite them in place.
	/// </summary>
	public class SysExMessage
	{
		private SysExType m_Type;
		private byte[] m_Data;

		public SysExMessage(SysExType p_Type, byte[] p_Data)
		{
			m_Type = p_Type;
			m_Data = (byte[])p_Data.Clone();
		}

		public SysExType Type
		{
			get { return m_Type; }
		}

		public int Length
		{
			get { return m_Data.Length; }
		}

		public byte this[int p_Index]
		{
			get { return m_Data[p_Index]; }
			set { m_Data[p_Index] = value; }
		}

		internal byte[] GetBytes()
		{
			return (byte[])m_Data.Clone();
		}
	}

	#endregion

	#region Events

	public class SysExEventArgs : EventArgs
	{
		private SysExMessage m_Message;

		public SysExEventArgs(SysExMessage p_Message)
		{
			m_Message = p_Message;
		}

		public SysExMessage Message
		{
			get { return m_Message; }
		}
	}

	public delegate void SysExEventHandler(object sender, SysExEventArgs e);

	/// <summary>
	/// The stand-in P3 only talks SysEx, so channel messages are never raised.
	/// </summary>
	public class ChannelMessageEventArgs : EventArgs
	{
	}

	public delegate void ChannelMessageEventHandler(object sender, ChannelMessageEventArgs e);

	#endregion

	#region Capabilities

	public struct MidiInCaps
	{
		/// <summary>ASCII port name.</summary>
		public byte[] name;
	}

	public struct MidiOutCaps
	{
		/// <summary>ASCII port name.</summary>
		public byte[] name;
	}

	#endregion

	#region InputDevice

	/// <summary>
	/// Each side has its ports 0 to DeviceCount - 1; any other number throws, as a missing port does.
	/// </summary>
	internal static class Ports
	{
		public static void Check(int p_DeviceId, int p_DeviceCount, string p_Kind)
		{
			if (p_DeviceId < 0 || p_DeviceId >= p_DeviceCount)
				throw new ArgumentOutOfRangeException("p_DeviceId", "No such MIDI " + p_Kind + " port.");
		}
	}

	/// <summary>
	/// Port 0 is the only input. Replies of the stand-in P3 arrive on its delivery thread while
	/// the port is open and started.
	/// </summary>
	public class InputDevice : Component
	{
		private const string PORT_NAME = "P3 Stand-in In";

		private bool m_IsOpen = false;
		private bool m_IsRecording = false;

		// never raised: the stand-in P3 sends SysEx only
#pragma warning disable 0067
		public event ChannelMessageEventHandler ChannelMessageReceived;
#pragma warning restore 0067
		public event SysExEventHandler SysExReceived;

		public InputDevice(IContainer p_Container)
		{
			if (p_Container != null)
				p_Container.Add(this);
		}

		public static int DeviceCount
		{
			get { return 1; }
		}

		public static MidiInCaps GetCapabilities(int p_DeviceId)
		{
			Ports.Check(p_DeviceId, DeviceCount, "input");
			MidiInCaps caps = new MidiInCaps();
			caps.name = Encoding.ASCII.GetBytes(PORT_NAME);
			return caps;
		}

		public void Open(int p_DeviceId)
		{
			Ports.Check(p_DeviceId, DeviceCount, "input");
			m_IsOpen = true;
		}

		public void Start()
		{
			if (!m_IsOpen)
				throw new InvalidOperationException("The MIDI input port is not open.");
			m_IsRecording = true;
			P3StandIn.Instance.AddListener(this);
		}

		public void Stop()
		{
			m_IsRecording = false;
			P3StandIn.Instance.RemoveListener(this);
		}

		public void Close()
		{
			Stop();
			m_IsOpen = false;
		}

		public bool IsOpen()
		{
			return m_IsOpen;
		}

		public bool IsRecording()
		{
			return m_IsRecording;
		}

		/// <summary>Called on the stand-in's delivery thread.</summary>
		internal void RaiseSysExReceived(SysExMessage p_Message)
		{
			SysExEventHandler handler = SysExReceived;
			if (handler != null)
				handler(this, new SysExEventArgs(p_Message));
		}

		protected override void Dispose(bool p_Disposing)
		{
			if (p_Disposing)
				Close();
			base.Dispose(p_Disposing);
		}
	}

	#endregion

	#region OutputDevice

	/// <summary>
	/// Port 0 is the only output. Every message sent goes to the stand-in P3.
	/// </summary>
	public class OutputDevice : Component
	{
		private const string PORT_NAME = "P3 Stand-in Out";

		private bool m_IsOpen = false;

		public OutputDevice(IContainer p_Container)
		{
			if (p_Container != null)
				p_Container.Add(this);
		}

		public static int DeviceCount
		{
			get { return 1; }
		}

		public static MidiOutCaps GetCapabilities(int p_DeviceId)
		{
			Ports.Check(p_DeviceId, DeviceCount, "output");
			MidiOutCaps caps = new MidiOutCaps();
			caps.name = Encoding.ASCII.GetBytes(PORT_NAME);
			return caps;
		}

		public void Open(int p_DeviceId)
		{
			Ports.Check(p_DeviceId, DeviceCount, "output");
			m_IsOpen = true;
		}

		public void Close()
		{
			m_IsOpen = false;
		}

		public bool IsOpen()
		{
			return m_IsOpen;
		}

		public void Send(SysExMessage p_Message)
		{
			if (!m_IsOpen)
				throw new InvalidOperationException("The MIDI output port is not open.");
			P3StandIn.Instance.Receive(p_Message.GetBytes());
		}

		protected override void Dispose(bool p_Disposing)
		{
			if (p_Disposing)
				Close();
			base.Dispose(p_Disposing);
		}
	}

	#endregion
}
