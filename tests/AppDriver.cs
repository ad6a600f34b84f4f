// Test helper: starts P3Tools as its users do (its own Main, on a thread of its own, from a
// working folder the test prepares) and drives the main window on that thread.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Multimedia.Midi;
using P3Tools.Misc;
using P3Tools.P3;

namespace P3Tools.Tests
{
	public sealed class AppDriver : IDisposable
	{
		#region fields
		private const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		public static readonly string ExeDir = Path.GetDirectoryName(new Uri(typeof(MainForm).Assembly.CodeBase).LocalPath);
		public static readonly string ConfigFile = Path.Combine(ExeDir, "P3Tools.exe.config");
		private Thread m_Thread;
		public MainForm Form;
		public readonly string Dir;
		#endregion

		/// <summary>
		/// p_Prepare writes the working folder's files; p_AppSettings is the inside of the
		/// config's appSettings node.
		/// </summary>
		/// <summary>
		/// Every test starts the program anew, on a UI thread of its own, in this one process. Mono
		/// keeps one X input method context table for all of them, and creating a context for a later
		/// thread's window crashed the whole run inside Xlib (XCreateIC): the tests use no input method.
		/// </summary>
		static AppDriver()
		{
			Environment.SetEnvironmentVariable("MONO_WINFORMS_XIM_STYLE", "disabled");
		}

		public AppDriver(Action<string> p_Prepare = null, string p_AppSettings = "")
		{
			Dir = Path.Combine(Path.GetTempPath(), "p3t-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Dir);
			WriteConfig(p_AppSettings);
			if (p_Prepare != null)
				p_Prepare(Dir);
			Environment.CurrentDirectory = Dir;
			m_Thread = new Thread(() => AppDomain.CurrentDomain.ExecuteAssemblyByName("P3Tools"));
			m_Thread.SetApartmentState(ApartmentState.STA);
			m_Thread.IsBackground = true;
			m_Thread.Start();
			Form = (MainForm)WaitForm(typeof(MainForm), 30000);
			// The window is loaded once its Load handler has started the display timer.
			while (!Run(() => Part<System.Windows.Forms.Timer>("tmrTimer").Enabled))
				Thread.Sleep(50);
			// File dialogs start in the working folder, not in the folder Mono's shared settings
			// (~/.mono/mwf_config) last remembered, which may be gone and then gives an error box.
			Run(() =>
			{
				foreach (FieldInfo f in typeof(MainForm).GetFields(ANY))
					if (typeof(FileDialog).IsAssignableFrom(f.FieldType))
						((FileDialog)f.GetValue(Form)).InitialDirectory = Dir;
			});
		}

		public static void WriteConfig(string p_AppSettings)
		{
			File.WriteAllText(ConfigFile, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n\t<appSettings>" + p_AppSettings + "</appSettings>\n</configuration>\n");
		}

		/// <summary>A P3 named "Stand-in" on the stand-in's ports.</summary>
		public const string STANDIN_P3 = "<add key=\"NumOfP3s\" value=\"1\" /><add key=\"P3Name0\" value=\"Stand-in\" /><add key=\"P3In0\" value=\"0\" /><add key=\"P3Out0\" value=\"0\" />";

		#region running on the window's thread
		public void Run(Action p_Action)
		{
			Form.Invoke(p_Action);
		}

		public T Run<T>(Func<T> p_Func)
		{
			return (T)Form.Invoke(p_Func);
		}

		/// <summary>Calls a method of the main window on its thread.</summary>
		public object Call(string p_Method, params object[] p_Args)
		{
			return Run(() => Invoke(Form, p_Method, p_Args));
		}

		/// <summary>Starts an action that opens a modal dialog; End waits for it.</summary>
		public IAsyncResult Begin(Action p_Action)
		{
			return Form.BeginInvoke(p_Action);
		}

		public void End(IAsyncResult p_Result)
		{
			Form.EndInvoke(p_Result);
		}

		/// <summary>Waits for a message box over the window, closes it and gives its title.</summary>
		public string CloseMessageBox(int p_Msecs = 10000)
		{
			Form box = WaitForm(typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic) ?? typeof(Form), p_Msecs);
			string title = Run(() => box.Text);
			Run(() => box.Close());
			return title;
		}

		/// <summary>Waits for the window's file dialog (field name) to show, types p_File in it and clicks Open/Save.</summary>
		public void ChooseFile(string p_Dialog, string p_File, int p_Msecs = 10000)
		{
			FileDialog dialog = Part<FileDialog>(p_Dialog);
			DateTime until = DateTime.Now.AddMilliseconds(p_Msecs);
			while (!Run(() => Get(dialog, "form") is Form && ((Form)Get(dialog, "form")).Visible))
			{
				if (DateTime.Now > until)
					throw new TimeoutException("no " + p_Dialog + " was shown");
				Thread.Sleep(50);
			}
			Run(() =>
			{
				// Mono's dialog opens in the folder it last used, which may be gone: go to the file's folder.
				Invoke(Get(dialog, "mwfFileView"), "ChangeDirectory", null, Path.GetDirectoryName(p_File));
				((ComboBox)Get(dialog, "fileNameComboBox")).Text = Path.GetFileName(p_File);
			});
			// Not waited for: Open/Save may show a message box.
			Begin(() => ((Button)Get(dialog, "openSaveButton")).PerformClick());
		}

		public static Form WaitForm(Type p_Type, int p_Msecs = 10000)
		{
			DateTime until = DateTime.Now.AddMilliseconds(p_Msecs);
			while (DateTime.Now < until)
			{
				foreach (Form f in Application.OpenForms.Cast())
					if (p_Type.IsInstanceOfType(f) && f.IsHandleCreated && f.Visible)
						return f;
				Thread.Sleep(50);
			}
			throw new TimeoutException("no " + p_Type.Name + " was shown");
		}
		#endregion

		#region the window's parts
		public static object Get(object p_Obj, string p_Name)
		{
			Type t = p_Obj as Type ?? p_Obj.GetType();
			object target = p_Obj is Type ? null : p_Obj;
			for (; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(p_Name, ANY);
				if (f != null)
					return f.GetValue(target);
				PropertyInfo p = t.GetProperty(p_Name, ANY);
				if (p != null)
					return p.GetValue(target, null);
			}
			throw new MissingMemberException(p_Name);
		}

		public static object Invoke(object p_Obj, string p_Method, params object[] p_Args)
		{
			for (Type t = p_Obj.GetType(); t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(ANY))
					if (m.Name == p_Method && m.GetParameters().Length == p_Args.Length)
						try
						{
							return m.Invoke(p_Obj, p_Args);
						}
						catch (TargetInvocationException ex)
						{
							throw ex.InnerException;
						}
			throw new MissingMethodException(p_Method);
		}

		public T Part<T>(string p_Name)
		{
			return (T)Get(Form, p_Name);
		}

		public string Lcd
		{
			get { return Run(() => Part<Control>("lcdStatus").Text); }
		}

		public P3ControlSet Top
		{
			get { return Part<P3ControlSet>("m_P3Top"); }
		}

		public P3ControlSet Bottom
		{
			get { return Part<P3ControlSet>("m_P3Bottom"); }
		}

		/// <summary>Clicks the item's cell as the mouse does (right button by default: selects it without a drag).</summary>
		public void Click(P3ControlSet p_Set, P3BasicItem p_Item, MouseButtons p_Button = MouseButtons.Right, int p_Clicks = 1)
		{
			Run(() => ClickNow(p_Set.Grid, p_Item.VisualItem, p_Button, p_Clicks));
		}

		public static void ClickNow(SourceGrid2.Grid p_Grid, SourceGrid2.Cells.Real.Cell p_Cell, MouseButtons p_Button = MouseButtons.Right, int p_Clicks = 1)
		{
			p_Grid.ShowCell(p_Cell);
			Rectangle rect = (Rectangle)Invoke(p_Grid, "GetCellRectangle", p_Cell);
			MouseEventArgs args = new MouseEventArgs(p_Button, p_Clicks, rect.X + rect.Width / 2, rect.Y + Math.Min(rect.Height / 2, 6), 0);
			Invoke(p_Grid.ScrollablePanel, "OnMouseDown", args);
			Invoke(p_Grid.ScrollablePanel, "OnMouseUp", args);
		}

		/// <summary>Opens the grid menu as a right click does and clicks the named item if it is enabled.</summary>
		public bool Menu(string p_Item)
		{
			return Run(() =>
			{
				ContextMenu menu = Part<ContextMenu>("mnuP3Menu");
				Invoke(menu, "OnPopup", EventArgs.Empty);
				MenuItem item = Part<MenuItem>(p_Item);
				if (!item.Enabled)
					return false;
				item.PerformClick();
				return true;
			});
		}

		/// <summary>As Menu, for an item that opens a modal dialog: clicks it with Begin; null if it is disabled.</summary>
		public IAsyncResult BeginMenu(string p_Item)
		{
			MenuItem item = Part<MenuItem>(p_Item);
			if (!Run(() => { Invoke(Part<ContextMenu>("mnuP3Menu"), "OnPopup", EventArgs.Empty); return item.Enabled; }))
				return null;
			return Begin(() => item.PerformClick());
		}
		#endregion

		#region P3 packets
		public static readonly byte[] MANUFACTURER_ID = { 0x00, 0x20, 0x5F };

		/// <summary>A P3 data packet (as SysExMessage data, after F0) of the type and id bytes holding p_Data.</summary>
		public static SysExMessage Packet(byte p_Type, byte[] p_Id, byte[] p_Data)
		{
			byte[] typeAndId = new byte[1 + p_Id.Length];
			typeAndId[0] = p_Type;
			p_Id.CopyTo(typeAndId, 1);
			byte[] enc = P3Seq.EncodeP3Data(p_Data);
			byte[] msg = new byte[6 + typeAndId.Length + enc.Length + 2];
			MANUFACTURER_ID.CopyTo(msg, 0);
			msg[3] = 0x00; msg[4] = 0x50; msg[5] = 0x33;
			typeAndId.CopyTo(msg, 6);
			enc.CopyTo(msg, 6 + typeAndId.Length);
			msg[msg.Length - 2] = P3Seq.CalcP3Csum(typeAndId, p_Data);
			msg[msg.Length - 1] = 0xF7;
			return new SysExMessage(SysExType.Start, msg);
		}

		public static byte[] Data(int p_Length, int p_Seed)
		{
			byte[] data = new byte[p_Length];
			for (int i = 0; i < p_Length; i++)
				data[i] = (byte)((i * 7 + p_Seed * 13) & 0x7F);
			return data;
		}

		public static SysExMessage Pattern(int p_PBank, int p_Track, int p_Pattern, int p_Seed)
		{
			return Packet(0x01, new byte[] { (byte)((p_PBank << 3) + p_Track), (byte)p_Pattern }, Data(147, p_Seed));
		}

		public static SysExMessage PartPlaylist(int p_Id, int p_Seed)
		{
			return Packet(0x02, new byte[] { (byte)p_Id }, Data(147, p_Seed));
		}

		public static SysExMessage BankFTS(int p_Seed)
		{
			return Packet(0x03, new byte[0], Data(28, p_Seed));
		}

		public static SysExMessage Config(int p_Seed)
		{
			byte[] data = Data(280, p_Seed);
			data[0] = 3;	// bank mode 3x16
			data[139] = 0;	// memory OS version
			return Packet(0x04, new byte[0], data);
		}

		public static string Hex(SysExMessage p_Msg)
		{
			return p_Msg == null ? null : MidiUtilities.SysExAsString(p_Msg);
		}

		/// <summary>An SP3 file: header, 12 bank names, then name and packet line pairs.</summary>
		public static void WriteSp3(string p_File, string[] p_BankNames, params object[] p_NameAndPacket)
		{
			ArrayList lines = new ArrayList();
			lines.Add("Evvalio P3 Data file,1.01,DO NOT EDIT");
			for (int i = 0; i < 12; i++)
				lines.Add(p_BankNames != null && i < p_BankNames.Length ? p_BankNames[i] : "");
			for (int i = 0; i < p_NameAndPacket.Length; i += 2)
			{
				lines.Add((string)p_NameAndPacket[i]);
				lines.Add(Hex((SysExMessage)p_NameAndPacket[i + 1]));
			}
			File.WriteAllLines(p_File, (string[])lines.ToArray(typeof(string)));
		}
		#endregion

		public void Dispose()
		{
			try
			{
				Run(() => Form.Close());
			}
			catch (ObjectDisposedException)
			{
			}
			catch (InvalidOperationException)
			{
				// the window is closed already (Exit)
			}
			m_Thread.Join(10000);
			Environment.CurrentDirectory = Path.GetTempPath();
			try
			{
				Directory.Delete(Dir, true);
			}
			catch (IOException)
			{
			}
		}
	}

	internal static class FormsExtensions
	{
		public static Form[] Cast(this FormCollection p_Forms)
		{
			Form[] forms = new Form[p_Forms.Count];
			for (int i = 0; i < forms.Length; i++)
				forms[i] = p_Forms[i];
			return forms;
		}
	}
}
