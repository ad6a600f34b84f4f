/*
 * Main window of a toolkit that holds two P3 memory images side by side, each in a P3ControlSet
 * that pairs a P3Seq model with a grid, a width trackbar, three bank-mode radio buttons and a
 * device combo. The shared context menu acts on whichever set m_Selected points to, and drives
 * copy and paste, drag-and-drop copies, SYX and SP3 file load and save, and MIDI SysEx requests
 * and transmissions. Transfers run on the UI thread: TxAndRx sends one message, then pumps
 * Application.DoEvents while polling m_RxQ, which the MIDI input callback fills, so the cancel
 * button and timers keep responding. Ports are opened for each transfer and closed after it, and
 * the counters and m_TxQ are reset for each run. Results appear on an LCD-style MatrixControl,
 * which a 200 ms timer returns to the standard text ten seconds after a result.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Timers;
using System.Windows.Forms;
using Multimedia.Midi;
using P3Tools.P3;
using P3Tools.Misc;
using SourceGrid2;

namespace P3Tools
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.OpenFileDialog opnFileSelect;
		private System.Windows.Forms.CheckBox chkCompressed;
		private SourceGrid2.Grid grdP3Bottom;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mnuConvertAux;
		private System.Windows.Forms.MenuItem mnuPasteTrack;
		private System.Windows.Forms.RadioButton rdo12x4Top;
		private System.Windows.Forms.MenuItem mnuTransmitConfig;
		private System.Windows.Forms.MenuItem mnuLoadSyx;
		private DKJControlSuite.Led ledTx;
		private System.Windows.Forms.MenuItem mnuCopyTrack;
		private System.Windows.Forms.RadioButton rdo12x4Bottom;
		private System.Windows.Forms.Label lblTx;
		private System.Windows.Forms.MenuItem mnuRequestAll;
		private System.Windows.Forms.MenuItem mnuP3Protocol;
		private System.Windows.Forms.MenuItem mnuPasteAll;
		private System.Windows.Forms.MenuItem seperator130;
		private System.Windows.Forms.SaveFileDialog sveFileSelect;
		private System.Windows.Forms.MenuItem mnuDrumSelect;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.MenuItem mnuPasteBank;
		private System.Windows.Forms.MenuItem mnuCopyBank;
		private System.Windows.Forms.MenuItem mnuCopyAll;
		private DKJControlSuite.Led ledRx;
		private System.Windows.Forms.Label lblPatternTemplate8;
		private System.Windows.Forms.Label lblPatternTemplate7;
		private System.Windows.Forms.Label lblPatternTemplate6;
		private System.Windows.Forms.Label lblPatternTemplate5;
		private System.Windows.Forms.Label lblPatternTemplate4;
		private System.Windows.Forms.Label lblPatternTemplate3;
		private System.Windows.Forms.Label lblPatternTemplate2;
		private System.Windows.Forms.Label lblPatternTemplate1;
		private System.Windows.Forms.RadioButton rdo6x8Bottom;
		private System.Windows.Forms.MenuItem mnuTransmitMenu;
		private System.Windows.Forms.MenuItem mnuRequestMenu;
		private System.Windows.Forms.MenuItem mnuLoadMenu;
		private System.Windows.Forms.MenuItem mnuName;
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.MenuItem mnuTransmitTrack;
		private System.Windows.Forms.MenuItem mnuPasteItem;
		private System.Windows.Forms.Button btnCancelXfer;
		private System.Windows.Forms.MenuItem mnuLoadSp3;
		private System.Windows.Forms.Label lblTitleTemplate;
		private System.Windows.Forms.MenuItem mnuRequestItem;
		private System.Windows.Forms.TrackBar trkWidthBottom;
		private System.Windows.Forms.MenuItem mnuPasteMenu;
		private System.Windows.Forms.MenuItem mnuEditPartPlaylistsConfiguration;
		private Multimedia.Midi.InputDevice inMidiInput;
		private System.Windows.Forms.TrackBar trkWidthTop;
		private System.Windows.Forms.MenuItem mnuEditP3Configuration;
		private Multimedia.Midi.OutputDevice outMidiOutput;
		private System.Windows.Forms.MenuItem mnuEditPatternConfiguration;
		private System.Windows.Forms.MenuItem mnuNameItem;
		private System.Windows.Forms.MenuItem mnuTransmitBank;
		private System.Windows.Forms.MenuItem mnuNameBank;
		private System.Windows.Forms.MenuItem mnuOptions;
		private System.Windows.Forms.MenuItem mnuCopyItem;
		private System.Windows.Forms.ComboBox cboP3Bottom;
		private System.Timers.Timer tmrMidiLedDampen;
		private System.Windows.Forms.MenuItem mnuCopyMenu;
		private System.Windows.Forms.Timer tmrTimer;
		private System.Windows.Forms.MenuItem mnuRequestBank;
		private System.Windows.Forms.ComboBox cboP3Top;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.Panel pnlLCD;
		private DKJControlSuite.MatrixControl lcdStatus;
		private System.Windows.Forms.MenuItem mnuEditMenu;
		private MenuItem mnuTransmitItem;
		private System.Windows.Forms.MenuItem mnuTransmitAll;
		private System.Windows.Forms.MenuItem mnuSaveSyx;
		private System.Windows.Forms.MenuItem seperator140;
		private System.Windows.Forms.MenuItem mnuRequestConfig;
		private System.Windows.Forms.MenuItem mnuSaveMenu;
		private System.Windows.Forms.RadioButton rdo3x16Top;
		private System.Windows.Forms.ContextMenu mnuP3Menu;
		private System.Windows.Forms.RadioButton rdo6x8Top;
		private System.Windows.Forms.MenuItem mnuSaveSp3;
		private System.Windows.Forms.Label lblRx;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.RadioButton rdo3x16Bottom;
		private MenuItem mnuFirmwareUpload;
		private System.Windows.Forms.MenuItem mnuDefineP3s;
		private SourceGrid2.Grid grdP3Top;
		private System.Windows.Forms.MenuItem mnuRequestTrack;
		private System.Windows.Forms.MenuItem seperator000;

		/// <summary>
		/// The two independent editing panes, built in InitControlSets. m_Selected is set to one of
		/// them by a mouse-down on its grid, and every menu action and transfer then works on that
		/// set's P3 model and device definition.
		/// </summary>
		private P3ControlSet m_P3Top;
		private P3ControlSet m_P3Bottom;

		/// <summary>
		/// Remaining 500 ms dampening ticks before the RX and TX LEDs go dark; RxLedOn and TxLedOn
		/// reset them to 4, and tmrMidiLedDampenElapsed counts them down.
		/// </summary>
		int m_RxSmooth = 0;
		int m_TxSmooth = 0;

		/// <summary>
		/// Outgoing queue of the transfer in progress. TxRqstList and TxAckedSysExList swap in the
		/// caller's queue, so a non-empty m_TxQ is what SetEnables and SetP3MenuEnables treat as a
		/// transfer running, and every transfer path clears it at the end.
		/// </summary>
		private Queue m_TxQ = new Queue();
		/// <summary>
		/// Written by the MIDI driver thread in InMidiInputSysExReceived and read by TxAndRx on the
		/// UI thread, hence the synchronized wrapper.
		/// </summary>
		private Queue m_RxQ = Queue.Synchronized(new Queue());

		// Xfer stats
		int m_StartCount = 0;
		/// <summary>
		/// Counters shown by DisplayXferStats and the result messages: messages confirmed, retries
		/// made, packets that failed the P3 or checksum tests, and packets the model did not
		/// recognise. Every transfer and file routine zeroes them first.
		/// </summary>
		int m_XferCount = 0;
		int m_RetriesCount = 0;
		int m_ErrorsCount = 0;
		int m_UnknownPacketCount = 0;

		/// <summary>
		/// Moment after which tmrTimerTick restores the standard banner; DateTime.MaxValue means
		/// nothing is pending.
		/// </summary>
		DateTime m_TimeForStandardDisplay = DateTime.MaxValue;

		/// <summary>
		/// Polled inside TxAndRx's wait loop; set by the cancel and exit buttons and cleared at the
		/// start of each list transfer.
		/// </summary>
		bool m_UserCancelled = false;
		/// <summary>
		/// While true, the 200 ms timer redraws the transfer counters on the LCD.
		/// </summary>
		bool m_UpdateXferStats = false;

		//
		// Dragging
		//
		P3ControlSet m_Selected = null;

		private enum GetSelectionType
		{
			Available = 0,
			Unavailable,
			Either
		};

		private enum GetTxListType
		{
			ItemAvailableData = 0,	// item selected and not empty
			TrackAvailableData,		// item in track selected and not empty
			BankAvailableData,		// any item in bank selected and not empty
			AllAvailableData,		// any item not empty
			ItemRqstData,			// item selected and not empty
			TrackRqstData,			// item in track selected and not empty
			BankRqstData,			// any item in bank selected and not empty
			AllRqstData				// any item not empty
		};

		//
		// Copying
		//
		Consts.CopyTypeEnum m_CopyType = Consts.CopyTypeEnum.None;

		/// <summary>
		/// Copy source: the P3 model and the item or list taken from it, plus the bank, track and
		/// pattern numbers used to keep paste from targeting the source again. m_CopyType selects
		/// which paste is offered and how FindMatchingCopiedItem matches items.
		/// </summary>
		P3Seq m_CopyP3 = null;
		P3BasicItem m_CopyItem = null;
		ArrayList m_CopyList = null;
		/// <summary>
		/// Hold PBank/PTrack/PPattern for item and all copies but UBank/UTrack for track and bank
		/// copies, matching the comparisons made for each copy type in SetP3MenuEnables.
		/// </summary>
		int m_CopyBank = -1;
		int m_CopyTrack = -1;
		int m_CopyPattern = -1;

		/// <summary>
		/// Item picked up by a left mouse-down; the drag payload is only a string, and the item
		/// itself travels in this field to DragOver and DragDrop.
		/// </summary>
		P3BasicItem m_DraggedItem = null;

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread; Application.Run
		/// returns when the form closes.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(new MainForm());
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Form Designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.seperator000 = new System.Windows.Forms.MenuItem();
			this.mnuRequestTrack = new System.Windows.Forms.MenuItem();
			this.grdP3Top = new SourceGrid2.Grid();
			this.mnuDefineP3s = new System.Windows.Forms.MenuItem();
			this.mnuFirmwareUpload = new System.Windows.Forms.MenuItem();
			this.rdo3x16Bottom = new System.Windows.Forms.RadioButton();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.lblRx = new System.Windows.Forms.Label();
			this.mnuSaveSp3 = new System.Windows.Forms.MenuItem();
			this.rdo6x8Top = new System.Windows.Forms.RadioButton();
			this.mnuP3Menu = new System.Windows.Forms.ContextMenu();
			this.rdo3x16Top = new System.Windows.Forms.RadioButton();
			this.mnuSaveMenu = new System.Windows.Forms.MenuItem();
			this.mnuRequestConfig = new System.Windows.Forms.MenuItem();
			this.seperator140 = new System.Windows.Forms.MenuItem();
			this.mnuSaveSyx = new System.Windows.Forms.MenuItem();
			this.mnuTransmitAll = new System.Windows.Forms.MenuItem();
			this.mnuTransmitItem = new System.Windows.Forms.MenuItem();
			this.mnuEditMenu = new System.Windows.Forms.MenuItem();
			this.lcdStatus = new DKJControlSuite.MatrixControl();
			this.pnlLCD = new System.Windows.Forms.Panel();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.cboP3Top = new System.Windows.Forms.ComboBox();
			this.mnuRequestBank = new System.Windows.Forms.MenuItem();
			this.tmrTimer = new System.Windows.Forms.Timer(this.components);
			this.mnuCopyMenu = new System.Windows.Forms.MenuItem();
			this.tmrMidiLedDampen = new System.Timers.Timer();
			this.cboP3Bottom = new System.Windows.Forms.ComboBox();
			this.mnuCopyItem = new System.Windows.Forms.MenuItem();
			this.mnuOptions = new System.Windows.Forms.MenuItem();
			this.mnuNameBank = new System.Windows.Forms.MenuItem();
			this.mnuTransmitBank = new System.Windows.Forms.MenuItem();
			this.mnuNameItem = new System.Windows.Forms.MenuItem();
			this.mnuEditPatternConfiguration = new System.Windows.Forms.MenuItem();
			this.outMidiOutput = new Multimedia.Midi.OutputDevice(this.components);
			this.mnuEditP3Configuration = new System.Windows.Forms.MenuItem();
			this.trkWidthTop = new System.Windows.Forms.TrackBar();
			this.inMidiInput = new Multimedia.Midi.InputDevice(this.components);
			this.mnuEditPartPlaylistsConfiguration = new System.Windows.Forms.MenuItem();
			this.mnuPasteMenu = new System.Windows.Forms.MenuItem();
			this.trkWidthBottom = new System.Windows.Forms.TrackBar();
			this.mnuRequestItem = new System.Windows.Forms.MenuItem();
			this.lblTitleTemplate = new System.Windows.Forms.Label();
			this.mnuLoadSp3 = new System.Windows.Forms.MenuItem();
			this.btnCancelXfer = new System.Windows.Forms.Button();
			this.mnuPasteItem = new System.Windows.Forms.MenuItem();
			this.mnuTransmitTrack = new System.Windows.Forms.MenuItem();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.mnuName = new System.Windows.Forms.MenuItem();
			this.mnuLoadMenu = new System.Windows.Forms.MenuItem();
			this.mnuRequestMenu = new System.Windows.Forms.MenuItem();
			this.mnuTransmitMenu = new System.Windows.Forms.MenuItem();
			this.rdo6x8Bottom = new System.Windows.Forms.RadioButton();
			this.lblPatternTemplate1 = new System.Windows.Forms.Label();
			this.lblPatternTemplate2 = new System.Windows.Forms.Label();
			this.lblPatternTemplate3 = new System.Windows.Forms.Label();
			this.lblPatternTemplate4 = new System.Windows.Forms.Label();
			this.lblPatternTemplate5 = new System.Windows.Forms.Label();
			this.lblPatternTemplate6 = new System.Windows.Forms.Label();
			this.lblPatternTemplate7 = new System.Windows.Forms.Label();
			this.lblPatternTemplate8 = new System.Windows.Forms.Label();
			this.ledRx = new DKJControlSuite.Led();
			this.mnuCopyAll = new System.Windows.Forms.MenuItem();
			this.mnuCopyBank = new System.Windows.Forms.MenuItem();
			this.mnuPasteBank = new System.Windows.Forms.MenuItem();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.mnuDrumSelect = new System.Windows.Forms.MenuItem();
			this.sveFileSelect = new System.Windows.Forms.SaveFileDialog();
			this.seperator130 = new System.Windows.Forms.MenuItem();
			this.mnuPasteAll = new System.Windows.Forms.MenuItem();
			this.mnuP3Protocol = new System.Windows.Forms.MenuItem();
			this.mnuRequestAll = new System.Windows.Forms.MenuItem();
			this.lblTx = new System.Windows.Forms.Label();
			this.rdo12x4Bottom = new System.Windows.Forms.RadioButton();
			this.mnuCopyTrack = new System.Windows.Forms.MenuItem();
			this.ledTx = new DKJControlSuite.Led();
			this.mnuLoadSyx = new System.Windows.Forms.MenuItem();
			this.mnuTransmitConfig = new System.Windows.Forms.MenuItem();
			this.rdo12x4Top = new System.Windows.Forms.RadioButton();
			this.mnuPasteTrack = new System.Windows.Forms.MenuItem();
			this.mnuConvertAux = new System.Windows.Forms.MenuItem();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.grdP3Bottom = new SourceGrid2.Grid();
			this.chkCompressed = new System.Windows.Forms.CheckBox();
			this.opnFileSelect = new System.Windows.Forms.OpenFileDialog();
			this.btnExit = new System.Windows.Forms.Button();
			this.pnlMain.SuspendLayout();
			this.pnlLCD.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tmrMidiLedDampen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trkWidthTop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trkWidthBottom)).BeginInit();
			this.pnlTop.SuspendLayout();
			this.pnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// seperator000
			// 
			this.seperator000.Index = 1;
			this.seperator000.Text = "-";
			this.seperator000.Visible = false;
			// 
			// mnuRequestTrack
			// 
			this.mnuRequestTrack.Index = 1;
			this.mnuRequestTrack.Text = "Request Track";
			this.mnuRequestTrack.Click += new System.EventHandler(this.MnuRequestTrackClick);
			// 
			// grdP3Top
			// 
			this.grdP3Top.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.grdP3Top.AutoSizeMinHeight = 10;
			this.grdP3Top.AutoSizeMinWidth = 10;
			this.grdP3Top.AutoStretchColumnsToFitWidth = false;
			this.grdP3Top.AutoStretchRowsToFitHeight = false;
			this.grdP3Top.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdP3Top.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdP3Top.CustomSort = false;
			this.grdP3Top.GridToolTipActive = true;
			this.grdP3Top.Location = new System.Drawing.Point(8, 8);
			this.grdP3Top.Name = "grdP3Top";
			this.grdP3Top.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			this.grdP3Top.Size = new System.Drawing.Size(910, 216);
			this.grdP3Top.TabIndex = 38;
			this.grdP3Top.DoubleClick += new System.EventHandler(this.GrdP3TopDoubleClick);
			this.grdP3Top.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GrdP3TopMouseDown);
			// 
			// mnuDefineP3s
			// 
			this.mnuDefineP3s.Index = 0;
			this.mnuDefineP3s.Text = "Define P3's";
			this.mnuDefineP3s.Click += new System.EventHandler(this.MnuDefineP3sClick);
			// 
			// mnuFirmwareUpload
			// 
			this.mnuFirmwareUpload.Index = 10;
			this.mnuFirmwareUpload.Text = "Firmware Upload";
			this.mnuFirmwareUpload.Click += new System.EventHandler(this.MnuFirmwareUploadClick);
			// 
			// rdo3x16Bottom
			// 
			this.rdo3x16Bottom.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.rdo3x16Bottom.Location = new System.Drawing.Point(8, 232);
			this.rdo3x16Bottom.Name = "rdo3x16Bottom";
			this.rdo3x16Bottom.Size = new System.Drawing.Size(80, 16);
			this.rdo3x16Bottom.TabIndex = 40;
			this.rdo3x16Bottom.Text = "3 X 16";
			this.rdo3x16Bottom.CheckedChanged += new System.EventHandler(this.Rdo3x16BottomCheckedChanged);
			// 
			// pnlMain
			// 
			this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlMain.Controls.Add(this.pnlTop);
			this.pnlMain.Controls.Add(this.pnlBottom);
			this.pnlMain.Location = new System.Drawing.Point(0, 88);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(928, 512);
			this.pnlMain.TabIndex = 41;
			this.pnlMain.Resize += new System.EventHandler(this.PnlMainResize);
			// 
			// lblRx
			// 
			this.lblRx.Location = new System.Drawing.Point(16, 24);
			this.lblRx.Name = "lblRx";
			this.lblRx.Size = new System.Drawing.Size(24, 16);
			this.lblRx.TabIndex = 20;
			this.lblRx.Text = "RX";
			// 
			// mnuSaveSp3
			// 
			this.mnuSaveSp3.Index = 0;
			this.mnuSaveSp3.Text = "Save SP3";
			this.mnuSaveSp3.Click += new System.EventHandler(this.MnuSaveSp3Click);
			// 
			// rdo6x8Top
			// 
			this.rdo6x8Top.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.rdo6x8Top.Location = new System.Drawing.Point(64, 232);
			this.rdo6x8Top.Name = "rdo6x8Top";
			this.rdo6x8Top.Size = new System.Drawing.Size(80, 16);
			this.rdo6x8Top.TabIndex = 49;
			this.rdo6x8Top.Text = "6 X 8";
			this.rdo6x8Top.CheckedChanged += new System.EventHandler(this.Rdo6x8TopCheckedChanged);
			// 
			// mnuP3Menu
			// 
			this.mnuP3Menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCopyMenu,
            this.mnuPasteMenu,
            this.mnuRequestMenu,
            this.mnuTransmitMenu,
            this.mnuLoadMenu,
            this.mnuSaveMenu,
            this.mnuEditMenu,
            this.seperator130,
            this.mnuName,
            this.seperator140,
            this.mnuFirmwareUpload});
			this.mnuP3Menu.Popup += new System.EventHandler(this.MnuP3MenuPopup);
			// 
			// rdo3x16Top
			// 
			this.rdo3x16Top.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.rdo3x16Top.Location = new System.Drawing.Point(8, 232);
			this.rdo3x16Top.Name = "rdo3x16Top";
			this.rdo3x16Top.Size = new System.Drawing.Size(80, 16);
			this.rdo3x16Top.TabIndex = 48;
			this.rdo3x16Top.Text = "3 X 16";
			this.rdo3x16Top.CheckedChanged += new System.EventHandler(this.Rdo3x16TopCheckedChanged);
			// 
			// mnuSaveMenu
			// 
			this.mnuSaveMenu.Index = 5;
			this.mnuSaveMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSaveSp3,
            this.mnuSaveSyx});
			this.mnuSaveMenu.Text = "Save";
			// 
			// mnuRequestConfig
			// 
			this.mnuRequestConfig.Index = 4;
			this.mnuRequestConfig.Text = "Request Configuration";
			this.mnuRequestConfig.Click += new System.EventHandler(this.MnuRequestConfigClick);
			// 
			// seperator140
			// 
			this.seperator140.Index = 9;
			this.seperator140.Text = "-";
			// 
			// mnuSaveSyx
			// 
			this.mnuSaveSyx.Index = 1;
			this.mnuSaveSyx.Text = "Save SYX";
			this.mnuSaveSyx.Click += new System.EventHandler(this.MnuSaveSyxClick);
			// 
			// mnuTransmitAll
			// 
			this.mnuTransmitAll.Index = 3;
			this.mnuTransmitAll.Text = "Transmit All";
			this.mnuTransmitAll.Click += new System.EventHandler(this.MnuTransmitAllClick);
			// 
			// mnuTransmitItem
			// 
			this.mnuTransmitItem.Index = 0;
			this.mnuTransmitItem.Text = "Transmit Item";
			this.mnuTransmitItem.Click += new System.EventHandler(this.MnuTransmitItemClick);
			// 
			// mnuEditMenu
			// 
			this.mnuEditMenu.Index = 6;
			this.mnuEditMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuEditP3Configuration,
            this.mnuEditPatternConfiguration,
            this.mnuEditPartPlaylistsConfiguration,
            this.mnuConvertAux,
            this.mnuDrumSelect});
			this.mnuEditMenu.Text = "Edit";
			// 
			// lcdStatus
			// 
			this.lcdStatus.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.lcdStatus.BkColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(50)));
			this.lcdStatus.Columns = 36;
			this.lcdStatus.Location = new System.Drawing.Point(168, 6);
			this.lcdStatus.Name = "lcdStatus";
			this.lcdStatus.OffColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.lcdStatus.OnColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(0)));
			this.lcdStatus.Rows = 3;
			this.lcdStatus.Size = new System.Drawing.Size(576, 66);
			this.lcdStatus.TabIndex = 22;
			this.lcdStatus.Text = "abcdefghijklmnopqrstuvwxyz ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			// 
			// pnlLCD
			// 
			this.pnlLCD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlLCD.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlLCD.Controls.Add(this.lcdStatus);
			this.pnlLCD.Controls.Add(this.ledTx);
			this.pnlLCD.Controls.Add(this.ledRx);
			this.pnlLCD.Controls.Add(this.lblTx);
			this.pnlLCD.Controls.Add(this.lblRx);
			this.pnlLCD.Location = new System.Drawing.Point(9, 0);
			this.pnlLCD.Name = "pnlLCD";
			this.pnlLCD.Size = new System.Drawing.Size(912, 80);
			this.pnlLCD.TabIndex = 17;
			// 
			// menuItem3
			// 
			this.menuItem3.Index = -1;
			this.menuItem3.Text = "Copy All";
			// 
			// cboP3Top
			// 
			this.cboP3Top.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cboP3Top.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboP3Top.Location = new System.Drawing.Point(608, 232);
			this.cboP3Top.Name = "cboP3Top";
			this.cboP3Top.Size = new System.Drawing.Size(232, 21);
			this.cboP3Top.TabIndex = 47;
			// 
			// mnuRequestBank
			// 
			this.mnuRequestBank.Index = 2;
			this.mnuRequestBank.Text = "Request Bank";
			this.mnuRequestBank.Click += new System.EventHandler(this.MnuRequestBankClick);
			// 
			// tmrTimer
			// 
			this.tmrTimer.Interval = 200;
			this.tmrTimer.Tick += new System.EventHandler(this.tmrTimerTick);
			// 
			// mnuCopyMenu
			// 
			this.mnuCopyMenu.Index = 0;
			this.mnuCopyMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCopyItem,
            this.mnuCopyTrack,
            this.mnuCopyBank,
            this.mnuCopyAll});
			this.mnuCopyMenu.Text = "Copy";
			// 
			// tmrMidiLedDampen
			// 
			this.tmrMidiLedDampen.Interval = 500;
			this.tmrMidiLedDampen.SynchronizingObject = this;
			this.tmrMidiLedDampen.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrMidiLedDampenElapsed);
			// 
			// cboP3Bottom
			// 
			this.cboP3Bottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cboP3Bottom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboP3Bottom.Location = new System.Drawing.Point(608, 232);
			this.cboP3Bottom.Name = "cboP3Bottom";
			this.cboP3Bottom.Size = new System.Drawing.Size(232, 21);
			this.cboP3Bottom.TabIndex = 48;
			// 
			// mnuCopyItem
			// 
			this.mnuCopyItem.Index = 0;
			this.mnuCopyItem.Text = "Copy Item";
			this.mnuCopyItem.Click += new System.EventHandler(this.MnuCopyItemClick);
			// 
			// mnuOptions
			// 
			this.mnuOptions.Index = 0;
			this.mnuOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuDefineP3s,
            this.seperator000,
            this.mnuP3Protocol});
			this.mnuOptions.Text = "Options";
			// 
			// mnuNameBank
			// 
			this.mnuNameBank.Index = 1;
			this.mnuNameBank.Text = "Bank";
			this.mnuNameBank.Click += new System.EventHandler(this.MnuNameBankClick);
			// 
			// mnuTransmitBank
			// 
			this.mnuTransmitBank.Index = 2;
			this.mnuTransmitBank.Text = "Transmit Bank";
			this.mnuTransmitBank.Click += new System.EventHandler(this.MnuTransmitBankClick);
			// 
			// mnuNameItem
			// 
			this.mnuNameItem.Index = 0;
			this.mnuNameItem.Text = "Item";
			this.mnuNameItem.Click += new System.EventHandler(this.MnuNameItemClick);
			// 
			// mnuEditPatternConfiguration
			// 
			this.mnuEditPatternConfiguration.Index = 1;
			this.mnuEditPatternConfiguration.Text = "Edit Pattern Configuration";
			this.mnuEditPatternConfiguration.Click += new System.EventHandler(this.MnuEditPatternConfigurationClick);
			// 
			// mnuEditP3Configuration
			// 
			this.mnuEditP3Configuration.Index = 0;
			this.mnuEditP3Configuration.Text = "Edit P3 Configuration";
			this.mnuEditP3Configuration.Click += new System.EventHandler(this.MnuEditP3ConfigurationClick);
			// 
			// trkWidthTop
			// 
			this.trkWidthTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.trkWidthTop.AutoSize = false;
			this.trkWidthTop.Location = new System.Drawing.Point(846, 232);
			this.trkWidthTop.Name = "trkWidthTop";
			this.trkWidthTop.Size = new System.Drawing.Size(72, 20);
			this.trkWidthTop.TabIndex = 43;
			this.trkWidthTop.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trkWidthTop.ValueChanged += new System.EventHandler(this.TrkWidthTopValueChanged);
			// 
			// inMidiInput
			// 
			this.inMidiInput.ChannelMessageReceived += new Multimedia.Midi.ChannelMessageEventHandler(this.InMidiInputChannelMessageReceived);
			this.inMidiInput.SysExReceived += new Multimedia.Midi.SysExEventHandler(this.InMidiInputSysExReceived);
			// 
			// mnuEditPartPlaylistsConfiguration
			// 
			this.mnuEditPartPlaylistsConfiguration.Index = 2;
			this.mnuEditPartPlaylistsConfiguration.Text = "Edit Part Playlists Configuration";
			this.mnuEditPartPlaylistsConfiguration.Click += new System.EventHandler(this.MnuEditPartPlaylistsConfigurationClick);
			// 
			// mnuPasteMenu
			// 
			this.mnuPasteMenu.Index = 1;
			this.mnuPasteMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuPasteItem,
            this.mnuPasteTrack,
            this.mnuPasteBank,
            this.mnuPasteAll});
			this.mnuPasteMenu.Text = "Paste";
			// 
			// trkWidthBottom
			// 
			this.trkWidthBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.trkWidthBottom.AutoSize = false;
			this.trkWidthBottom.Location = new System.Drawing.Point(846, 232);
			this.trkWidthBottom.Name = "trkWidthBottom";
			this.trkWidthBottom.Size = new System.Drawing.Size(72, 20);
			this.trkWidthBottom.TabIndex = 39;
			this.trkWidthBottom.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trkWidthBottom.ValueChanged += new System.EventHandler(this.TrkWidthBottomValueChanged);
			// 
			// mnuRequestItem
			// 
			this.mnuRequestItem.Index = 0;
			this.mnuRequestItem.Text = "Request Item";
			this.mnuRequestItem.Click += new System.EventHandler(this.MnuRequestItemClick);
			// 
			// lblTitleTemplate
			// 
			this.lblTitleTemplate.BackColor = System.Drawing.Color.DimGray;
			this.lblTitleTemplate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblTitleTemplate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitleTemplate.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblTitleTemplate.Location = new System.Drawing.Point(416, 608);
			this.lblTitleTemplate.Name = "lblTitleTemplate";
			this.lblTitleTemplate.Size = new System.Drawing.Size(64, 16);
			this.lblTitleTemplate.TabIndex = 39;
			this.lblTitleTemplate.Text = "p3VisualItem1";
			this.lblTitleTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblTitleTemplate.Visible = false;
			// 
			// mnuLoadSp3
			// 
			this.mnuLoadSp3.Index = 0;
			this.mnuLoadSp3.Text = "Load SP3";
			this.mnuLoadSp3.Click += new System.EventHandler(this.MnuLoadSp3Click);
			// 
			// btnCancelXfer
			// 
			this.btnCancelXfer.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnCancelXfer.Location = new System.Drawing.Point(8, 608);
			this.btnCancelXfer.Name = "btnCancelXfer";
			this.btnCancelXfer.Size = new System.Drawing.Size(104, 24);
			this.btnCancelXfer.TabIndex = 42;
			this.btnCancelXfer.Text = "Cancel Xfer";
			this.btnCancelXfer.Click += new System.EventHandler(this.BtnCancelXferClick);
			// 
			// mnuPasteItem
			// 
			this.mnuPasteItem.Index = 0;
			this.mnuPasteItem.Text = "Paste Item";
			this.mnuPasteItem.Click += new System.EventHandler(this.MnuPasteItemClick);
			// 
			// mnuTransmitTrack
			// 
			this.mnuTransmitTrack.Index = 1;
			this.mnuTransmitTrack.Text = "Transmit Track";
			this.mnuTransmitTrack.Click += new System.EventHandler(this.MnuTransmitTrackClick);
			// 
			// pnlTop
			// 
			this.pnlTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlTop.Controls.Add(this.rdo12x4Top);
			this.pnlTop.Controls.Add(this.rdo6x8Top);
			this.pnlTop.Controls.Add(this.rdo3x16Top);
			this.pnlTop.Controls.Add(this.cboP3Top);
			this.pnlTop.Controls.Add(this.trkWidthTop);
			this.pnlTop.Controls.Add(this.grdP3Top);
			this.pnlTop.Location = new System.Drawing.Point(0, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(926, 256);
			this.pnlTop.TabIndex = 2;
			// 
			// mnuName
			// 
			this.mnuName.Index = 8;
			this.mnuName.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuNameItem,
            this.mnuNameBank});
			this.mnuName.Text = "Name";
			// 
			// mnuLoadMenu
			// 
			this.mnuLoadMenu.Index = 4;
			this.mnuLoadMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuLoadSp3,
            this.mnuLoadSyx});
			this.mnuLoadMenu.Text = "Load";
			// 
			// mnuRequestMenu
			// 
			this.mnuRequestMenu.Index = 2;
			this.mnuRequestMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuRequestItem,
            this.mnuRequestTrack,
            this.mnuRequestBank,
            this.mnuRequestAll,
            this.mnuRequestConfig});
			this.mnuRequestMenu.Text = "Request";
			// 
			// mnuTransmitMenu
			// 
			this.mnuTransmitMenu.Index = 3;
			this.mnuTransmitMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuTransmitItem,
            this.mnuTransmitTrack,
            this.mnuTransmitBank,
            this.mnuTransmitAll,
            this.mnuTransmitConfig});
			this.mnuTransmitMenu.Text = "Transmit";
			// 
			// rdo6x8Bottom
			// 
			this.rdo6x8Bottom.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.rdo6x8Bottom.Location = new System.Drawing.Point(64, 232);
			this.rdo6x8Bottom.Name = "rdo6x8Bottom";
			this.rdo6x8Bottom.Size = new System.Drawing.Size(80, 16);
			this.rdo6x8Bottom.TabIndex = 41;
			this.rdo6x8Bottom.Text = "6 X 8";
			this.rdo6x8Bottom.CheckedChanged += new System.EventHandler(this.Rdo6x8BottomCheckedChanged);
			// 
			// lblPatternTemplate1
			// 
			this.lblPatternTemplate1.BackColor = System.Drawing.Color.LightCoral;
			this.lblPatternTemplate1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblPatternTemplate1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPatternTemplate1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPatternTemplate1.Location = new System.Drawing.Point(480, 608);
			this.lblPatternTemplate1.Name = "lblPatternTemplate1";
			this.lblPatternTemplate1.Size = new System.Drawing.Size(84, 16);
			this.lblPatternTemplate1.TabIndex = 29;
			this.lblPatternTemplate1.Text = "p3VisualItem1";
			this.lblPatternTemplate1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPatternTemplate1.Visible = false;
			// 
			// lblPatternTemplate2
			// 
			this.lblPatternTemplate2.BackColor = System.Drawing.Color.RosyBrown;
			this.lblPatternTemplate2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblPatternTemplate2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPatternTemplate2.Location = new System.Drawing.Point(480, 624);
			this.lblPatternTemplate2.Name = "lblPatternTemplate2";
			this.lblPatternTemplate2.Size = new System.Drawing.Size(84, 16);
			this.lblPatternTemplate2.TabIndex = 30;
			this.lblPatternTemplate2.Text = "p3VisualItem1";
			this.lblPatternTemplate2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPatternTemplate2.Visible = false;
			// 
			// lblPatternTemplate3
			// 
			this.lblPatternTemplate3.BackColor = System.Drawing.Color.Linen;
			this.lblPatternTemplate3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblPatternTemplate3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPatternTemplate3.Location = new System.Drawing.Point(560, 608);
			this.lblPatternTemplate3.Name = "lblPatternTemplate3";
			this.lblPatternTemplate3.Size = new System.Drawing.Size(84, 16);
			this.lblPatternTemplate3.TabIndex = 31;
			this.lblPatternTemplate3.Text = "p3VisualItem1";
			this.lblPatternTemplate3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPatternTemplate3.Visible = false;
			// 
			// lblPatternTemplate4
			// 
			this.lblPatternTemplate4.BackColor = System.Drawing.Color.LemonChiffon;
			this.lblPatternTemplate4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblPatternTemplate4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPatternTemplate4.Location = new System.Drawing.Point(560, 624);
			this.lblPatternTemplate4.Name = "lblPatternTemplate4";
			this.lblPatternTemplate4.Size = new System.Drawing.Size(84, 16);
			this.lblPatternTemplate4.TabIndex = 32;
			this.lblPatternTemplate4.Text = "p3VisualItem1";
			this.lblPatternTemplate4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPatternTemplate4.Visible = false;
			// 
			// lblPatternTemplate5
			// 
			this.lblPatternTemplate5.BackColor = System.Drawing.Color.GreenYellow;
			this.lblPatternTemplate5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblPatternTemplate5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPatternTemplate5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPatternTemplate5.Location = new System.Drawing.Point(640, 608);
			this.lblPatternTemplate5.Name = "lblPatternTemplate5";
			this.lblPatternTemplate5.Size = new System.Drawing.Size(84, 16);
			this.lblPatternTemplate5.TabIndex = 33;
			this.lblPatternTemplate5.Text = "p3VisualItem1";
			this.lblPatternTemplate5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPatternTemplate5.Visible = false;
			// 
			// lblPatternTemplate6
			// 
			this.lblPatternTemplate6.BackColor = System.Drawing.Color.LightGreen;
			this.lblPatternTemplate6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblPatternTemplate6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPatternTemplate6.Location = new System.Drawing.Point(640, 624);
			this.lblPatternTemplate6.Name = "lblPatternTemplate6";
			this.lblPatternTemplate6.Size = new System.Drawing.Size(84, 16);
			this.lblPatternTemplate6.TabIndex = 34;
			this.lblPatternTemplate6.Text = "p3VisualItem1";
			this.lblPatternTemplate6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPatternTemplate6.Visible = false;
			// 
			// lblPatternTemplate7
			// 
			this.lblPatternTemplate7.BackColor = System.Drawing.Color.Turquoise;
			this.lblPatternTemplate7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblPatternTemplate7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPatternTemplate7.Location = new System.Drawing.Point(720, 608);
			this.lblPatternTemplate7.Name = "lblPatternTemplate7";
			this.lblPatternTemplate7.Size = new System.Drawing.Size(84, 16);
			this.lblPatternTemplate7.TabIndex = 35;
			this.lblPatternTemplate7.Text = "p3VisualItem1";
			this.lblPatternTemplate7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPatternTemplate7.Visible = false;
			// 
			// lblPatternTemplate8
			// 
			this.lblPatternTemplate8.BackColor = System.Drawing.Color.PaleTurquoise;
			this.lblPatternTemplate8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblPatternTemplate8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPatternTemplate8.Location = new System.Drawing.Point(720, 624);
			this.lblPatternTemplate8.Name = "lblPatternTemplate8";
			this.lblPatternTemplate8.Size = new System.Drawing.Size(84, 16);
			this.lblPatternTemplate8.TabIndex = 36;
			this.lblPatternTemplate8.Text = "p3VisualItem1";
			this.lblPatternTemplate8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPatternTemplate8.Visible = false;
			// 
			// ledRx
			// 
			this.ledRx.Active = false;
			this.ledRx.BackColor = System.Drawing.Color.Transparent;
			this.ledRx.ColorOff = System.Drawing.Color.DarkRed;
			this.ledRx.ColorOn = System.Drawing.Color.Red;
			this.ledRx.Location = new System.Drawing.Point(40, 24);
			this.ledRx.Name = "ledRx";
			this.ledRx.Size = new System.Drawing.Size(14, 14);
			this.ledRx.TabIndex = 18;
			this.ledRx.Text = "ledRx";
			// 
			// mnuCopyAll
			// 
			this.mnuCopyAll.Index = 3;
			this.mnuCopyAll.Text = "Copy All";
			this.mnuCopyAll.Click += new System.EventHandler(this.MnuCopyAllClick);
			// 
			// mnuCopyBank
			// 
			this.mnuCopyBank.Index = 2;
			this.mnuCopyBank.Text = "Copy Bank";
			this.mnuCopyBank.Click += new System.EventHandler(this.MnuCopyBankClick);
			// 
			// mnuPasteBank
			// 
			this.mnuPasteBank.Index = 2;
			this.mnuPasteBank.Text = "Paste Bank";
			this.mnuPasteBank.Click += new System.EventHandler(this.MnuPasteBankClick);
			// 
			// pnlBottom
			// 
			this.pnlBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlBottom.Controls.Add(this.cboP3Bottom);
			this.pnlBottom.Controls.Add(this.grdP3Bottom);
			this.pnlBottom.Controls.Add(this.rdo12x4Bottom);
			this.pnlBottom.Controls.Add(this.rdo6x8Bottom);
			this.pnlBottom.Controls.Add(this.rdo3x16Bottom);
			this.pnlBottom.Controls.Add(this.trkWidthBottom);
			this.pnlBottom.Location = new System.Drawing.Point(0, 256);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(926, 256);
			this.pnlBottom.TabIndex = 1;
			// 
			// mnuDrumSelect
			// 
			this.mnuDrumSelect.Index = 4;
			this.mnuDrumSelect.Text = "Drum Selector";
			this.mnuDrumSelect.Click += new System.EventHandler(this.MnuDrumSelectClick);
			// 
			// seperator130
			// 
			this.seperator130.Index = 7;
			this.seperator130.Text = "-";
			// 
			// mnuPasteAll
			// 
			this.mnuPasteAll.Index = 3;
			this.mnuPasteAll.Text = "Paste All";
			this.mnuPasteAll.Click += new System.EventHandler(this.MnuPasteAllClick);
			// 
			// mnuP3Protocol
			// 
			this.mnuP3Protocol.Checked = true;
			this.mnuP3Protocol.Index = 2;
			this.mnuP3Protocol.Text = "P3 protocol";
			this.mnuP3Protocol.Visible = false;
			this.mnuP3Protocol.Click += new System.EventHandler(this.MnuP3ProtocolClick);
			// 
			// mnuRequestAll
			// 
			this.mnuRequestAll.Index = 3;
			this.mnuRequestAll.Text = "Request All";
			this.mnuRequestAll.Click += new System.EventHandler(this.MnuRequestAllClick);
			// 
			// lblTx
			// 
			this.lblTx.Location = new System.Drawing.Point(16, 40);
			this.lblTx.Name = "lblTx";
			this.lblTx.Size = new System.Drawing.Size(24, 16);
			this.lblTx.TabIndex = 21;
			this.lblTx.Text = "TX";
			// 
			// rdo12x4Bottom
			// 
			this.rdo12x4Bottom.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.rdo12x4Bottom.Location = new System.Drawing.Point(112, 232);
			this.rdo12x4Bottom.Name = "rdo12x4Bottom";
			this.rdo12x4Bottom.Size = new System.Drawing.Size(80, 16);
			this.rdo12x4Bottom.TabIndex = 42;
			this.rdo12x4Bottom.Text = "12 X 4";
			this.rdo12x4Bottom.CheckedChanged += new System.EventHandler(this.Rdo12x4BottomCheckedChanged);
			// 
			// mnuCopyTrack
			// 
			this.mnuCopyTrack.Index = 1;
			this.mnuCopyTrack.Text = "Copy Track";
			this.mnuCopyTrack.Click += new System.EventHandler(this.MnuCopyTrackClick);
			// 
			// ledTx
			// 
			this.ledTx.Active = false;
			this.ledTx.BackColor = System.Drawing.Color.Transparent;
			this.ledTx.ColorOff = System.Drawing.Color.DarkOliveGreen;
			this.ledTx.ColorOn = System.Drawing.Color.Lime;
			this.ledTx.Location = new System.Drawing.Point(40, 40);
			this.ledTx.Name = "ledTx";
			this.ledTx.Size = new System.Drawing.Size(14, 14);
			this.ledTx.TabIndex = 19;
			this.ledTx.Text = "led1";
			// 
			// mnuLoadSyx
			// 
			this.mnuLoadSyx.Index = 1;
			this.mnuLoadSyx.Text = "Load SYX";
			this.mnuLoadSyx.Click += new System.EventHandler(this.MnuLoadSyxClick);
			// 
			// mnuTransmitConfig
			// 
			this.mnuTransmitConfig.Index = 4;
			this.mnuTransmitConfig.Text = "Transmit Configuration";
			this.mnuTransmitConfig.Click += new System.EventHandler(this.MnuTransmitConfigClick);
			// 
			// rdo12x4Top
			// 
			this.rdo12x4Top.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.rdo12x4Top.Location = new System.Drawing.Point(112, 232);
			this.rdo12x4Top.Name = "rdo12x4Top";
			this.rdo12x4Top.Size = new System.Drawing.Size(80, 16);
			this.rdo12x4Top.TabIndex = 50;
			this.rdo12x4Top.Text = "12 X 4";
			this.rdo12x4Top.CheckedChanged += new System.EventHandler(this.Rdo12x4TopCheckedChanged);
			// 
			// mnuPasteTrack
			// 
			this.mnuPasteTrack.Index = 1;
			this.mnuPasteTrack.Text = "Paste Track";
			this.mnuPasteTrack.Click += new System.EventHandler(this.MnuPasteTrackClick);
			// 
			// mnuConvertAux
			// 
			this.mnuConvertAux.Index = 3;
			this.mnuConvertAux.Text = "Convert Aux";
			this.mnuConvertAux.Click += new System.EventHandler(this.MnuConvertAuxClick);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuOptions});
			// 
			// grdP3Bottom
			// 
			this.grdP3Bottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.grdP3Bottom.AutoSizeMinHeight = 10;
			this.grdP3Bottom.AutoSizeMinWidth = 10;
			this.grdP3Bottom.AutoStretchColumnsToFitWidth = false;
			this.grdP3Bottom.AutoStretchRowsToFitHeight = false;
			this.grdP3Bottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdP3Bottom.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdP3Bottom.CustomSort = false;
			this.grdP3Bottom.GridToolTipActive = true;
			this.grdP3Bottom.Location = new System.Drawing.Point(8, 8);
			this.grdP3Bottom.Name = "grdP3Bottom";
			this.grdP3Bottom.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			this.grdP3Bottom.Size = new System.Drawing.Size(910, 216);
			this.grdP3Bottom.TabIndex = 43;
			this.grdP3Bottom.DoubleClick += new System.EventHandler(this.GrdP3BottomDoubleClick);
			this.grdP3Bottom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GrdP3BottomMouseDown);
			// 
			// chkCompressed
			// 
			this.chkCompressed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkCompressed.Location = new System.Drawing.Point(168, 608);
			this.chkCompressed.Name = "chkCompressed";
			this.chkCompressed.Size = new System.Drawing.Size(120, 16);
			this.chkCompressed.TabIndex = 43;
			this.chkCompressed.Text = "Part/Playlist View";
			this.chkCompressed.CheckedChanged += new System.EventHandler(this.ChkCompressedCheckedChanged);
			// 
			// opnFileSelect
			// 
			this.opnFileSelect.Filter = "P3 firmware files (*.syx)|*.syx";
			this.opnFileSelect.ReadOnlyChecked = true;
			this.opnFileSelect.Title = "Select Firmware";
			// 
			// btnExit
			// 
			this.btnExit.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnExit.Location = new System.Drawing.Point(816, 608);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(104, 24);
			this.btnExit.TabIndex = 0;
			this.btnExit.Text = "Exit";
			this.btnExit.Click += new System.EventHandler(this.BtnExitClick);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnExit;
			this.ClientSize = new System.Drawing.Size(930, 639);
			this.Controls.Add(this.chkCompressed);
			this.Controls.Add(this.btnCancelXfer);
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.lblTitleTemplate);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.pnlLCD);
			this.Controls.Add(this.lblPatternTemplate8);
			this.Controls.Add(this.lblPatternTemplate7);
			this.Controls.Add(this.lblPatternTemplate6);
			this.Controls.Add(this.lblPatternTemplate5);
			this.Controls.Add(this.lblPatternTemplate4);
			this.Controls.Add(this.lblPatternTemplate3);
			this.Controls.Add(this.lblPatternTemplate2);
			this.Controls.Add(this.lblPatternTemplate1);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Text = "P3 Toolkit";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainFormClosing);
			this.Load += new System.EventHandler(this.MainFormLoad);
			this.pnlMain.ResumeLayout(false);
			this.pnlLCD.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tmrMidiLedDampen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trkWidthTop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trkWidthBottom)).EndInit();
			this.pnlTop.ResumeLayout(false);
			this.pnlBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Status_Routines

		/// <summary>
		/// Keeps only the most recent distinct string in m_LastDebugStr; passing the same string
		/// again changes nothing.
		/// </summary>
		private void AddDebug(string str)
		{
			if (str != m_LastDebugStr)
				m_LastDebugStr = str;
		}

		string m_LastDebugStr = "";


		#endregion

		#region P3_Render_Routines


		/// <summary>
		/// Rebuilds one pane's grid from its P3 model, choosing the layout from the global
		/// Consts.Instance.CompressedView flag, and reapplies the row titles last because the
		/// render methods leave the row header cells blank.
		/// </summary>
		private void RenderP3Items(P3ControlSet p_P3CtrlSet)
		{
			// Existing cells are removed before the grid is redimensioned so no visual item from
			// the old layout or old bank mode stays attached.
			for (int i=0; i<p_P3CtrlSet.Grid.Rows.Count; i++)
			{
				for (int j=0; j<p_P3CtrlSet.Grid.Columns.Count; j++)
					  p_P3CtrlSet.Grid.RemoveCell(i,j);
			}

			if (!Consts.Instance.CompressedView)
				RenderUncompressedP3Items(p_P3CtrlSet);
			else
				RenderCompressedP3Items(p_P3CtrlSet);

			MainFormRenderUtils.SetRowTitles(p_P3CtrlSet);
		}


		/// <summary>
		/// Full layout: one header row, then one row per user bank and track, with column 0 as the
		/// row header, columns 1 to 8 for parts/playlists and the remaining columns for patterns.
		/// With 3 banks of 16 tracks and 4 patterns per track the grid is 1+3*16 = 49 rows by 9+4 =
		/// 13 columns.
		/// </summary>
		private void RenderUncompressedP3Items(P3ControlSet p_P3CtrlSet)
		{
			// Redimension & define fixed rows
			p_P3CtrlSet.Grid.Redim(1 + p_P3CtrlSet.P3.NumOfUserBanks * p_P3CtrlSet.P3.NumOfUserTracks,
				9 + p_P3CtrlSet.P3.NumOfUserPatternsPerTrack);
			// Row 0 and column 0 stay fixed while scrolling; Grdp3_SelectionChangeEventHandler
			// also refuses selections there, so only item cells can become the selection.
			p_P3CtrlSet.Grid.FixedRows = 1;
			p_P3CtrlSet.Grid.FixedColumns = 1;

			// Set up the widths
			foreach (ColumnInfo c in p_P3CtrlSet.Grid.Columns)
			{
				// Column 0 uses the title template width; item columns take the current value of
				// the pane's own width trackbar.
				if (c.Index == 0)
					c.Width = lblTitleTemplate.Width;
				else
				{
					if (p_P3CtrlSet.Grid == grdP3Top)
						c.Width = this.trkWidthTop.Value;
					else if (p_P3CtrlSet.Grid == grdP3Bottom)
						c.Width = this.trkWidthBottom.Value;
				}
			}

			// Every row, header included, takes the pattern template label's height.
			foreach (RowInfo r in p_P3CtrlSet.Grid.Rows)
				r.Height = lblPatternTemplate1.Height;

			// Render Column Headers
			SourceGrid2.Cells.Real.Cell hdr = new SourceGrid2.Cells.Real.Cell();
			hdr.BackColor = this.lblTitleTemplate.BackColor;
			hdr.Font = this.lblTitleTemplate.Font;
			// The corner cell gets only the title colours and font, with no text.
			p_P3CtrlSet.Grid[0, 0] = hdr;
			int c2 = 1;

			// Render Column Sub Headers
			for (int i=0; i<8; i++)
			{
				SourceGrid2.Cells.Real.Cell hdr2 = new SourceGrid2.Cells.Real.Cell();
				hdr2.BackColor = this.lblTitleTemplate.BackColor;
				hdr2.ForeColor = this.lblTitleTemplate.ForeColor;
				hdr2.Font = this.lblTitleTemplate.Font;
				hdr2.Value = string.Format("Part/Plists {0}", i+1);
				p_P3CtrlSet.Grid[0, c2++] = hdr2;
			}

			// Render Pattern Headers
			for (int i=0; i<p_P3CtrlSet.P3.NumOfUserPatternsPerTrack; i++)
			{
				SourceGrid2.Cells.Real.Cell hdr2 = new SourceGrid2.Cells.Real.Cell();
				hdr2.BackColor = this.lblTitleTemplate.BackColor;
				hdr2.ForeColor = this.lblTitleTemplate.ForeColor;
				hdr2.Font = this.lblTitleTemplate.Font;
				hdr2.Value = string.Format("Pattern {0}", i+1);
				p_P3CtrlSet.Grid[0, c2++] = hdr2;
			}

			// Render all user banks
			int r2 = 1;
			// r2 walks rows from 1 below the header, in bank-major order, so bank b track t lands
			// on row 1 + b*NumOfUserTracks + t.
			for (int b=0; b<p_P3CtrlSet.P3.NumOfUserBanks; b++)
			{
				// Render all user tracks
				for (int t=0; t<p_P3CtrlSet.P3.NumOfUserTracks; t++)
				{
					// Render row header
					c2 = 0;
					SourceGrid2.Cells.Real.Cell hdr2 = new SourceGrid2.Cells.Real.Cell();
					hdr2.BackColor = this.lblTitleTemplate.BackColor;
					hdr2.ForeColor = this.lblTitleTemplate.ForeColor;
					hdr2.Font = this.lblTitleTemplate.Font;
					p_P3CtrlSet.Grid[r2, c2] = hdr2;
					c2++;

					// Render all user parts/playlists
					c2 = MainFormRenderUtils.RenderBankPartPlaylists(p_P3CtrlSet, false, b, t, r2, c2);

					// Render the patterns
					c2 = MainFormRenderUtils.RenderTrackPatterns(p_P3CtrlSet, b, t, r2, c2);

					r2++;
				}
			}
		}


		/// <summary>
		/// Part/playlist-only layout: one header row plus one row per user bank, nine columns, and
		/// no pattern columns. Track 0 is passed because each row stands for a whole bank; with 3
		/// banks the grid is 4 rows by 9 columns.
		/// </summary>
		private void RenderCompressedP3Items(P3ControlSet p_P3CtrlSet)
		{
			// Redimension & define fixed rows
			p_P3CtrlSet.Grid.Redim(1 + p_P3CtrlSet.P3.NumOfUserBanks,
				9);
			p_P3CtrlSet.Grid.FixedRows = 1;
			p_P3CtrlSet.Grid.FixedColumns = 1;

			// Set up the widths
			foreach (ColumnInfo c in p_P3CtrlSet.Grid.Columns)
			{
				if (c.Index == 0)
					c.Width = lblTitleTemplate.Width;
				else
				{
					if (p_P3CtrlSet.Grid == grdP3Top)
						c.Width = this.trkWidthTop.Value;
					else if (p_P3CtrlSet.Grid == grdP3Bottom)
						c.Width = this.trkWidthBottom.Value;
				}
			}
				
			foreach (RowInfo r in p_P3CtrlSet.Grid.Rows)
				r.Height = lblPatternTemplate1.Height;

			// Render Column Headers
			SourceGrid2.Cells.Real.Cell hdr = new SourceGrid2.Cells.Real.Cell();
			hdr.BackColor = this.lblTitleTemplate.BackColor;
			hdr.Font = this.lblTitleTemplate.Font;
			p_P3CtrlSet.Grid[0, 0] = hdr;
			int c2 = 1;

			// Render Column Sub Headers
			for (int i=0; i<8; i++)
			{
				SourceGrid2.Cells.Real.Cell hdr2 = new SourceGrid2.Cells.Real.Cell();
				hdr2.BackColor = this.lblTitleTemplate.BackColor;
				hdr2.ForeColor = this.lblTitleTemplate.ForeColor;
				hdr2.Font = this.lblTitleTemplate.Font;
				hdr2.Value = string.Format("Part/Plists {0}", i+1);
				p_P3CtrlSet.Grid[0, c2++] = hdr2;
			}

			// Render all user banks
			int r2 = 1;
			for (int b=0; b<p_P3CtrlSet.P3.NumOfUserBanks; b++)
			{
				// Render row header
				c2 = 0;
				SourceGrid2.Cells.Real.Cell hdr2 = new SourceGrid2.Cells.Real.Cell();
				hdr2.BackColor = this.lblTitleTemplate.BackColor;
				hdr2.ForeColor = this.lblTitleTemplate.ForeColor;
				hdr2.Font = this.lblTitleTemplate.Font;
				p_P3CtrlSet.Grid[r2, c2] = hdr2;
				c2++;

				// Render all user parts/playlists
				c2 = MainFormRenderUtils.RenderBankPartPlaylists(p_P3CtrlSet, true, b, 0, r2, c2);

				r2++;
			}
		}


		/// <summary>
		/// Applies the shared pattern template width to every column except column 0, the row
		/// header; the trackbar handlers write their value into that template first.
		/// </summary>
		private void SetP3ItemsWidth(SourceGrid2.Grid p_Grid)
		{
			for (int i=1; i<p_Grid.Columns.Count; i++)
				p_Grid.Columns[i].Width = this.lblPatternTemplate1.Width;
		}


		#endregion


		#region LCD_Display_Routines


		/// <summary>
		/// Lights the LED and arms the dampening timer for four ticks, so it stays lit for about
		/// two seconds after the last message; each further message resets the count.
		/// </summary>
		private void RxLedOn()
		{
			m_RxSmooth = 4;
			ledRx.Active = true;
			tmrMidiLedDampen.Enabled = true;
		}

		private void TxLedOn()
		{
			m_TxSmooth = 4;
			ledTx.Active = true;
			tmrMidiLedDampen.Enabled = true;
		}

		/// <summary>
		/// Restores the idle state; the view checkbox is enabled again only now, since its handler
		/// re-renders both grids.
		/// </summary>
		private void DisableCancelButton()
		{
			this.btnCancelXfer.Enabled = false;
			this.chkCompressed.Enabled = true;
		}

		/// <summary>
		/// Used while a transfer runs. Disabling chkCompressed keeps its handler from rebuilding
		/// the grids while DoEvents is pumping messages inside TxAndRx.
		/// </summary>
		private void EnableCancelButton()
		{
			this.btnCancelXfer.Enabled = true;
			this.chkCompressed.Enabled = false;
		}

		/// <summary>
		/// A later SetDisplay or counter write cancels a pending return to the banner, so a fresh
		/// message is not replaced early.
		/// </summary>
		private void ClearPendingDisplayStandard()
		{
			m_TimeForStandardDisplay = DateTime.MaxValue;
		}

		/// <summary>
		/// Schedules tmrTimerTick to bring back the banner ten seconds from now.
		/// </summary>
		private void InitiateDisplayStandard()
		{
			m_TimeForStandardDisplay = DateTime.Now.AddSeconds(10);
		}

		/// <summary>
		/// Clears the whole LCD before writing, unlike the other writers, which overwrite one row
		/// in place.
		/// </summary>
		private void SetDisplay(int Col, int Row, string Text)
		{
			lcdStatus.Clear();
			lcdStatus.WriteText(Col, Row, Text);
			ClearPendingDisplayStandard();
		}

		private void DisplayStandard()
		{
			SetDisplay(0, 1, "P3Tools - P3 Sequencer Toolkit 1.08f");
		}

		private void DisplayAuxConvert()
		{
			SetDisplay(0, 0, "Converting Auxes ...");
		}

		private void DisplayFirmwareUpload()
		{
			SetDisplay(0, 0, "Firmware upload ...");
		}

		private void DisplayFileAction(string Action)
		{
			SetDisplay(0, 0, Action + " File ...");
		}

		private void DisplayDataRequest()
		{
			SetDisplay(0, 0, "P3 Data Request ...");
		}

		private void DisplayDataLoad()
		{
			SetDisplay(0, 0, "P3 Data Load ...");
		}

		private void DisplayXferStats()
		{
			// Row 1, counters zero-padded to four digits: 12 of 40 with 3 retries shows as 0012 of
			// 0040. 0003 retries.
			lcdStatus.WriteText(0, 1, string.Format("{0:D4} of {1:D4}. {2:D4} retries", m_XferCount, m_StartCount, m_RetriesCount));
			ClearPendingDisplayStandard();
		}

		private void DisplayFilename(string Filename)
		{
			lcdStatus.WriteText(0, 1, string.Format("File = {0}", Filename));
			ClearPendingDisplayStandard();
		}

		private void DisplayPleaseWait()
		{
			lcdStatus.WriteText(0, 2, "PLEASE WAIT");
		}

		/// <summary>
		/// Row 2 is written without clearing the display, so the padded text also covers what
		/// PLEASE WAIT or an earlier status left on that row. The banner returns ten seconds later.
		/// </summary>
		private void DisplayComplete()
		{
			if (m_ErrorsCount == 0)
				lcdStatus.WriteText(0, 2, "COMPLETE     ");
			else
				lcdStatus.WriteText(0, 2, string.Format("COMPLETE with {0} errors", m_ErrorsCount));
			InitiateDisplayStandard();
		}

		private void DisplayFailed()
		{
			if (m_ErrorsCount == 0)
				lcdStatus.WriteText(0, 2, "FAILED      ");
			else
				lcdStatus.WriteText(0, 2, string.Format("FAILED with {0} errors", m_ErrorsCount));
			InitiateDisplayStandard();
		}

		private void DisplayCancelled()
		{
			if (m_ErrorsCount == 0)
				lcdStatus.WriteText(0, 2, "CANCELLED     ");
			else
				lcdStatus.WriteText(0, 2, string.Format("CANCELLED with {0} errors", m_ErrorsCount));
			InitiateDisplayStandard();
		}

		private void DisplayMidiError()
		{
			lcdStatus.WriteText(0, 2, "Midi Port Error      ");
			InitiateDisplayStandard();
		}


		#endregion


		#region Misc_Routines

		/// <summary>
		/// Runs the device definition dialog and then refills both combos from the updated
		/// P3DefList, so the selection resets to the first definition. Any exception from either
		/// step is reported and the enables are refreshed either way.
		/// </summary>
		private void DefineP3sDialog()
		{
			try
			{
				frmDefineP3s frmDef = new frmDefineP3s();
				frmDef.ShowDialog();
				InitP3Selectors();
			}
			catch
			{
				MessageBox.Show("Error occured during definition.", "P3 Tools", 
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			SetEnables();
		}

		/// <summary>
		/// Opens the input and output devices named by the selected pane's current combo entry.
		/// </summary>
		private bool OpenSelectedMidiPorts()
		{
			P3Def def = GetSelectedP3Def();
			return OpenMidiPorts(def.InDevice, def.OutDevice);
		}

		/// <summary>
		/// Tries both devices even when the input fails, so the user sees a message for each
		/// failure. If either fails, both are closed again, so a false result never leaves one port
		/// half open. Returns true only when both opened and input recording started.
		/// </summary>
		private bool OpenMidiPorts(int p_InputDevice, int p_OutputDevice)
		{
			bool iOK = true;

			// Closing first lets a transfer reopen ports that an earlier run left open.
			CloseMidiPorts();

			try
			{
				this.inMidiInput.Open(p_InputDevice);
				this.inMidiInput.Start();
			}
			catch
			{
				MessageBox.Show("Unable to open the Midi Input device", 
					"P3 Tools Error" , MessageBoxButtons.OK, 
					MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				iOK = false;
			}

			try
			{
				this.outMidiOutput.Open(p_OutputDevice);
			}
			catch
			{
				MessageBox.Show("Unable to open the Midi Output device" , 
					"P3 Tools Error" , 
					MessageBoxButtons.OK, MessageBoxIcon.Warning, 
					MessageBoxDefaultButton.Button1);
				iOK = false;				
			}

			if (!iOK)
				CloseMidiPorts();

			return iOK;
		}

		/// <summary>
		/// Each step has its own empty catch so a failure in stopping or closing one device cannot
		/// prevent closing the others; callers use this both before opening and after every
		/// transfer.
		/// </summary>
		private void CloseMidiPorts()
		{
			try
			{
				if (this.inMidiInput.IsRecording()) 
					this.inMidiInput.Stop();
			}
			catch
			{
			}

			try
			{
				if (this.inMidiInput.IsOpen()) 
					this.inMidiInput.Close();
			}
			catch
			{
			}

			try
			{
				if (this.outMidiOutput.IsOpen()) 
					this.outMidiOutput.Close();
			}
			catch
			{
			}
		}


		/// <summary>
		/// The device definition is whatever object sits at the selected index of the selected
		/// pane's combo; both combos are filled from P3DefList in InitP3Selectors.
		/// </summary>
		private P3Def GetSelectedP3Def()
		{
			ComboBox b = m_Selected.P3Select;
			return (P3Def)b.Items[b.SelectedIndex];
		}

		private P3VisualItem GetSelectedVisualItem()
		{
			P3VisualItem rc = null;

			// Multi-selection is disabled in InitGrids, so the first selected cell is the only
			// one, and header cells never stay selected, so the cell is a P3VisualItem. Returns
			// null when nothing is selected.
			CellVirtualCollection cells = m_Selected.Grid.Selection.GetCells();
			if (cells.Count > 0)
				rc = (P3VisualItem)(object)cells[0];

			return rc;
		}

		private P3BasicItem GetSelectedItem()
		{
			P3BasicItem rc = null;

			P3VisualItem vis = GetSelectedVisualItem();
			if (vis != null)
				rc = vis.P3Item;

			return rc;
		}


		/// <summary>
		/// A one-element list holding the selected item, or empty with nothing selected, so
		/// item-level actions can share the list-based helpers.
		/// </summary>
		private ArrayList GetSelectedItemList()
		{
			ArrayList rc = new ArrayList();

			P3BasicItem item = GetSelectedItem();
			if (item != null)
				rc.Add(item);

			return rc;
		}

		/// <summary>
		/// All patterns of the selected item's user bank and track, sorted by the items' own
		/// ordering; empty with nothing selected.
		/// </summary>
		private ArrayList GetSelectedTrackList()
		{
			ArrayList rc = new ArrayList();

			P3BasicItem item = GetSelectedItem();
			if (item != null)
			{
				ArrayList a = m_Selected.P3.GetAllUTrackPatterns(item.UBank, item.UTrack);
				rc.AddRange(a);
				rc.Sort();
			}

			return rc;
		}

		/// <summary>
		/// The selected item's user bank: its parts/playlists plus its patterns, sorted together.
		/// </summary>
		private ArrayList GetSelectedBankList()
		{
			ArrayList rc = new ArrayList();

			P3BasicItem item = GetSelectedItem();
			if (item != null)
			{
				ArrayList a = m_Selected.P3.GetAllUBankPartsPlaylists(item.UBank);
				ArrayList b = m_Selected.P3.GetAllUBankPatterns(item.UBank);

				rc.AddRange(a);
				rc.AddRange(b);
				rc.Sort();
			}

			return rc;
		}

		/// <summary>
		/// Configuration item, bank name item, all parts/playlists and all patterns of the selected
		/// pane, sorted. The flag is passed to GetAllPartsPlaylists; copy-all and menu checks pass
		/// true, while save, request-all and transmit-all pass false. Returns an empty list when no
		/// item is selected, even though the contents do not depend on the selection.
		/// </summary>
		private ArrayList GetAllList(bool p_BankModeRestricted)
		{
			ArrayList rc = new ArrayList();

			P3BasicItem item = GetSelectedItem();
			if (item != null)
			{
				ArrayList c = m_Selected.P3.GetAllPartsPlaylists(p_BankModeRestricted);
				ArrayList d = m_Selected.P3.GetAllPatterns();

				rc.Add(m_Selected.P3.GetConfig());
				rc.Add(m_Selected.P3.GetBankFTS());
				rc.AddRange(c);
				rc.AddRange(d);
				rc.Sort();
			}

			return rc;
		}

		/// <summary>
		/// Just the configuration item, and only when some item is selected.
		/// </summary>
		private ArrayList GetConfigList()
		{
			ArrayList rc = new ArrayList();

			P3BasicItem item = GetSelectedItem();
			if (item != null)
			{
				rc.Add(m_Selected.P3.GetConfig());
				rc.Sort();
			}

			return rc;
		}

		private bool AllInListHaveData(ArrayList p_List)
		{
			bool rc = true;

			foreach (P3BasicItem i in p_List)
			{
				if (i.DataSysEx == null)
				{
					rc = false;
					break;
				}
			}

			return rc;
		}

		/// <summary>
		/// False for an empty list; true as soon as one item holds data.
		/// </summary>
		private bool AnyInListHaveData(ArrayList p_List)
		{
			bool rc = false;

			foreach (P3BasicItem i in p_List)
			{
				if (i.DataSysEx != null)
				{
					rc = true;
					break;
				}
			}

			return rc;
		}

		/// <summary>
		/// Only items with data are queued, so transmitting a track with empty patterns sends fewer
		/// messages than the list has items.
		/// </summary>
		private Queue GetDataForList(ArrayList p_List)
		{
			Queue rc = new Queue();

			foreach (P3BasicItem i in p_List)
				if (i.DataSysEx != null)
					rc.Enqueue(i.DataSysEx);

			return rc;
		}

		/// <summary>
		/// Unlike GetDataForList, every item is queued, empty or not, since a request fetches data
		/// from the device.
		/// </summary>
		private Queue GetRqstsForList(ArrayList p_List)
		{
			Queue rc = new Queue();
			foreach (P3BasicItem i in p_List)
				rc.Enqueue(i.RqstSysEx);

			return rc;
		}


		/// <summary>
		/// Returns the dialog's result so callers can treat Yes as edit and then transmit. A
		/// configuration without decoded data, or no selected pane, yields Cancel without opening
		/// the dialog.
		/// </summary>
		public DialogResult EditP3Configuration()
		{
			DialogResult rc = DialogResult.Cancel;

			try
			{
				if (m_Selected != null)
				{
					P3Config conf = m_Selected.P3.GetConfig();

					// DecodedDataBytes stays null until configuration data has been loaded or
					// requested; the Edit and Transmit Configuration menu items use the same test.
					if (conf.DecodedDataBytes != null)
					{
						frmEditP3Configuration frm = new frmEditP3Configuration();
						frm.Config = conf;
						frm.ShowDialog();
						rc = frm.DialogResult;
					}
				}
			}
			catch
			{
				MessageBox.Show("There has been an error while editing the P3 Configuration", 
					"P3 Tools - Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, 
					MessageBoxDefaultButton.Button1);
				rc = DialogResult.Cancel;
			}

			return rc;
		}

		/// <summary>
		/// Called only when a pattern is selected; the cast fails for other items and the catch
		/// turns that into a warning and Cancel. Any result other than Cancel redraws the cell,
		/// since the dialog may have changed the pattern.
		/// </summary>
		public DialogResult EditP3Pattern()
		{
			DialogResult rc = DialogResult.Cancel;

			try
			{
				P3BasicItem item = GetSelectedItem();
				if (item != null && item.DataSysEx != null)
				{
					frmEditPatternConfiguration frm = new frmEditPatternConfiguration();
					frm.Pattern = (P3Pattern)item;
					frm.ShowDialog();
					rc = frm.DialogResult;

					if (rc != DialogResult.Cancel)
						item.VisualItem.Refresh();
				}
			}
			catch
			{
				MessageBox.Show("There has been an error while editing the P3 Pattern", 
					"P3 Tools - Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, 
					MessageBoxDefaultButton.Button1);
				rc = DialogResult.Cancel;
			}

			return rc;
		}

		public DialogResult EditP3PartsPlaylists()
		{
			DialogResult rc = DialogResult.Cancel;

			try
			{
				P3BasicItem item = GetSelectedItem();
				if (item != null && item.DataSysEx != null)
				{
					frmEditPartPlaylistConfiguration frm = new frmEditPartPlaylistConfiguration();
					frm.PartsPlaylists = (P3PartsPlaylists)item;
					frm.ShowDialog();
					rc = frm.DialogResult;

					if (rc != DialogResult.Cancel)
						item.VisualItem.Refresh();
				}
			}
			catch
			{
				MessageBox.Show("There has been an error while editing the P3 Parts/Playlists", 
					"P3 Tools - Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, 
					MessageBoxDefaultButton.Button1);
				rc = DialogResult.Cancel;
			}

			return rc;
		}

		/// <summary>
		/// Only items holding data can be renamed; the new name takes effect only on OK.
		/// </summary>
		public void EditItemName()
		{
			P3BasicItem item = GetSelectedItem();
			if (item != null && item.DataSysEx != null)
			{
				frmName frm = new frmName();
				frm.ItemName = item.Name;
				frm.ShowDialog();
				if (frm.DialogResult == DialogResult.OK)
				{
					item.Name = frm.ItemName;
					item.VisualItem.Refresh();
				}
			}
		}

		/// <summary>
		/// Bank names live in the P3 model's bank name item, indexed by the selected item's user
		/// bank; after OK the row titles are redrawn to show the new name.
		/// </summary>
		public void EditBankName()
		{
			P3BasicItem item = GetSelectedItem();
			if (item != null)
			{
				int bank = item.UBank;
				string oldName = m_Selected.P3.GetBankFTS().GetBankName(bank);
				frmBankName frm = new frmBankName();
				frm.BankName = oldName;
				frm.ShowDialog();
				if (frm.DialogResult == DialogResult.OK)
				{
					m_Selected.P3.GetBankFTS().PutBankName(bank, frm.BankName);
					MainFormRenderUtils.SetRowTitles(m_Selected);
				}
			}
		}

		
		/// <summary>
		/// Only the protocol option, the P3 definition menu and the view checkbox depend on whether
		/// m_TxQ still holds messages.
		/// </summary>
		private void SetEnables()
		{
			bool avail = true;
			if (m_TxQ.Count > 0)
				avail = false;

			this.mnuP3Protocol.Enabled = avail;
			this.mnuDefineP3s.Enabled = avail;
			this.chkCompressed.Enabled = avail;
		}

		/// <summary>
		/// Sets the item and every descendant to the same state.
		/// </summary>
		private void SetMenuEnables(MenuItem p_MenuItem, bool p_Enable)
		{
			p_MenuItem.Enabled = p_Enable;
			foreach (MenuItem m in p_MenuItem.MenuItems)
				SetMenuEnables(m, p_Enable);
		}

		/// <summary>
		/// Leaves are left as they are; a submenu is enabled exactly when at least one child ends
		/// up enabled, worked bottom-up. A submenu with all children disabled, such as Paste when
		/// nothing was copied, is greyed out itself.
		/// </summary>
		private void SetMenuEnables(MenuItem p_MenuItem)
		{
			if (p_MenuItem.MenuItems.Count > 0)
			{
				bool avail = false;
				foreach (MenuItem m in p_MenuItem.MenuItems)
				{
					SetMenuEnables(m);
					avail |= m.Enabled;
				}
				p_MenuItem.Enabled = avail;
			}
		}

		/// <summary>
		/// Runs on each popup of the shared context menu. Everything is first disabled, then
		/// re-enabled case by case, then parent menus are derived from their children, so a new
		/// menu item must be enabled somewhere below or it stays grey.
		/// </summary>
		private void SetP3MenuEnables()
		{
			foreach (MenuItem m in mnuP3Menu.MenuItems)
				SetMenuEnables(m, false);

			// While a transfer is running, everything stays disabled.
			if (m_TxQ.Count == 0)
			{
				mnuLoadSp3.Enabled = true;
				mnuLoadSyx.Enabled = true;
				// Both combos are filled from the same definition list, so the top combo's count
				// tells whether any device is defined; device actions require at least one.
				if (this.cboP3Top.Items.Count > 0)
				{
					mnuFirmwareUpload.Enabled = true;
					mnuRequestAll.Enabled = true;
				}

				P3BasicItem item = GetSelectedItem();
				ArrayList itemList = GetSelectedItemList();
				ArrayList trackList = GetSelectedTrackList();
				ArrayList bankList = GetSelectedBankList();
				ArrayList allList = GetAllList(true);

				// Request actions need only a selected cell and a defined device, because requests
				// fetch data whether the cell is empty or not.
				if (itemList.Count > 0 && this.cboP3Top.Items.Count > 0)
				{
					mnuRequestItem.Enabled = true;
					mnuRequestTrack.Enabled = true;
					mnuRequestBank.Enabled = true;
					mnuRequestConfig.Enabled = true;
					mnuNameBank.Enabled = true;
				}

				if (m_Selected != null)
				{
					P3Config conf = m_Selected.P3.GetConfig();
					if (conf.DecodedDataBytes != null)
					{
						mnuEditP3Configuration.Enabled = true;
						mnuTransmitConfig.Enabled = true;

						// Convert Aux is offered when the model's memory OS version is newer than
						// the configuration's, at either the 1 or the 2 threshold; ConvertAux
						// tests the same two conditions.
						if (m_Selected.P3.MemoryOsVersion >= 1 &&
							conf.MemoryOsVersion < 1)
							mnuConvertAux.Enabled = true;

						if (m_Selected.P3.MemoryOsVersion >= 2 &&
							conf.MemoryOsVersion < 2)
							mnuConvertAux.Enabled = true;
					}
				}

				if (AnyInListHaveData(itemList))
				{
					mnuCopyItem.Enabled = true;
					mnuNameItem.Enabled = true;
					if (this.cboP3Top.Items.Count > 0)
						mnuTransmitItem.Enabled = true;
				}

				if (AnyInListHaveData(trackList))
				{
					mnuCopyTrack.Enabled = true;
					mnuDrumSelect.Enabled = true;
					if (this.cboP3Top.Items.Count > 0)
						mnuTransmitTrack.Enabled = true;
				}

				if (AnyInListHaveData(bankList))
				{
					mnuCopyBank.Enabled = true;
					if (this.cboP3Top.Items.Count > 0)
						mnuTransmitBank.Enabled = true;
				}

				if (AnyInListHaveData(allList))
				{
					mnuCopyAll.Enabled = true;
					mnuSaveSp3.Enabled = true;
					mnuSaveSyx.Enabled = true;
					if (this.cboP3Top.Items.Count > 0)
						mnuTransmitAll.Enabled = true;
				}

				// Paste is offered only when the selection is of a compatible kind and is not the
				// copied source itself in the same P3 model.
				switch (m_CopyType)
				{
					case Consts.CopyTypeEnum.PartPlayList:
					{
						if (item is P3PartsPlaylists)
						{
							// Compared with PBank/PTrack/PPattern because CopyItem stored those
							// fields.
							if (m_Selected.P3 != m_CopyP3 
								|| item.PBank != m_CopyBank
								|| item.PTrack != m_CopyTrack
								|| item.PPattern != m_CopyPattern)
								mnuPasteItem.Enabled = true;
						}
						break;
					}
					case Consts.CopyTypeEnum.Pattern:
					{
						if (item is P3Pattern)
						{
							if (m_Selected.P3 != m_CopyP3
								|| item.PBank != m_CopyBank
								|| item.PTrack != m_CopyTrack
								|| item.PPattern != m_CopyPattern)
								mnuPasteItem.Enabled = true;
						}
						break;
					}
					// With nothing selected there is nowhere to paste a track or bank.
					case Consts.CopyTypeEnum.Track:
					{
						if (item != null && (m_Selected.P3 != m_CopyP3
							|| item.UBank != m_CopyBank
							|| item.UTrack != m_CopyTrack))
							mnuPasteTrack.Enabled = true;
						break;
					}
					case Consts.CopyTypeEnum.Bank:
					{
						if (item != null && (m_Selected.P3 != m_CopyP3
							|| item.UBank != m_CopyBank))
							mnuPasteBank.Enabled = true;
						break;
					}
					// Paste All needs only a different pane's model; the selected item is not
					// checked here.
					case Consts.CopyTypeEnum.All:
					{
						if (m_Selected.P3 != m_CopyP3)
							mnuPasteAll.Enabled = true;
						break;
					}
				}

				// Parts/playlists are not grouped into tracks, so every track-level action is
				// switched back off for them even when earlier checks enabled it.
				if (item is P3Pattern)
					mnuEditPatternConfiguration.Enabled = true;
				else if (item is P3PartsPlaylists)
				{
					mnuEditPartPlaylistsConfiguration.Enabled = true;
					mnuCopyTrack.Enabled = false;
					mnuDrumSelect.Enabled = false;
					mnuPasteTrack.Enabled = false;
					mnuRequestTrack.Enabled = false;
					mnuTransmitTrack.Enabled = false;
				}
			}

			foreach (MenuItem m in mnuP3Menu.MenuItems)
				SetMenuEnables(m);
		}


		/// <summary>
		/// Copies the data only when the source and destination are the same kind of item, both
		/// patterns or both parts/playlists; any other combination does nothing.
		/// </summary>
		private void PasteItem()
		{
			// Only do paste if one item is selected
			P3BasicItem dest = GetSelectedItem();

			if (dest != null)
			{
				if (dest is P3Pattern && this.m_CopyItem is P3Pattern)
				{
					dest.CopyFrom(m_CopyItem);
					dest.VisualItem.Refresh();
				}
				else if (dest is P3PartsPlaylists && this.m_CopyItem is P3PartsPlaylists)
				{
					dest.CopyFrom(m_CopyItem);
					dest.VisualItem.Refresh();
				}
			}
		}

		/// <summary>
		/// Destination is the selected track's sorted pattern list; each item is matched to a
		/// copied one by IsPastableIntoThis for the current copy type.
		/// </summary>
		private void PasteTrack()
		{
			this.PasteList(m_CopyList, GetSelectedTrackList());
		}
		
		/// <summary>
		/// After the items, the source bank's MIDI channels are copied into the destination bank's
		/// configuration, but only when both configurations hold decoded data.
		/// </summary>
		private void PasteBank()
		{
			this.PasteList(m_CopyList, GetSelectedBankList());

			P3BasicItem dest = GetSelectedItem();

			if (dest != null)
			{
				// m_CopyBank holds the source's user bank here, as CopyBank stored UBank.
				int bank = m_CopyBank;
				int dbank = dest.UBank;

				P3Config src_conf = m_CopyP3.GetConfig();
				P3Config dest_conf = m_Selected.P3.GetConfig();

				if (src_conf.DecodedDataBytes != null
					&& dest_conf.DecodedDataBytes != null)
				{
					byte[] chans = src_conf.GetBanksMidiChannels(bank);

					dest_conf.SetBanksMidiChannels(dbank, chans);
				}	
			}
		}

		/// <summary>
		/// The copied bank layout is taken first, so the user numbers of both sides line up; the
		/// mode is reapplied and the grid rebuilt after the paste.
		/// </summary>
		private void PasteAll()
		{
			m_Selected.P3.BankMode = m_CopyP3.BankMode;
			ArrayList pasteList = GetAllList(true);
			// Rendered before pasting so the rebuilt grid shows the newly adopted bank mode before
			// PasteList refreshes each destination's cell.
			RenderP3Items(m_Selected);
			this.PasteList(m_CopyList, pasteList);
			MainFormRenderUtils.SetCurrentMode(m_Selected);
			RenderP3Items(m_Selected);
			MainFormRenderUtils.SetRowTitles(m_Selected);
		}

		/// <summary>
		/// Each destination item takes data from the first copied item that accepts it;
		/// destinations without a match keep their data. The cost is destinations times copies.
		/// </summary>
		private void PasteList(ArrayList p_CopyList, ArrayList p_PasteList)
		{
			foreach (P3BasicItem pasteItem in p_PasteList)
			{
				// Find a copied item that matches
				P3BasicItem copyItem = FindMatchingCopiedItem(pasteItem, p_CopyList);
				if (copyItem != null)
				{
					pasteItem.CopyFrom(copyItem);
					pasteItem.VisualItem.Refresh();
				}
			}
		}

		/// <summary>
		/// m_CopyType is passed so the item can decide the match differently for item, track, bank
		/// and all copies. Returns null when nothing matches.
		/// </summary>
		private P3BasicItem FindMatchingCopiedItem(P3BasicItem p_PasteItem, ArrayList p_CopyList)
		{
			P3BasicItem rc = null;
			foreach (P3BasicItem copyItem in p_CopyList)
			{
				if (p_PasteItem.IsPastableIntoThis(copyItem, m_CopyType))
				{
					rc = copyItem;
					break;
				}
			}
			return rc;
		}


		/// <summary>
		/// Stores the item itself, not a snapshot, so later edits to the source before pasting are
		/// what get pasted. Items other than patterns or parts/playlists set the type to None and
		/// no paste is offered.
		/// </summary>
		private void CopyItem()
		{
			// Only do copy if one item is selected
			P3BasicItem item = GetSelectedItem();

			if (item != null)
			{
				m_CopyP3 = m_Selected.P3;
				m_CopyItem = item;
				m_CopyBank = item.PBank;
				m_CopyTrack = item.PTrack;
				m_CopyPattern = item.PPattern;

				if (item is P3Pattern)
				{
					m_CopyType = Consts.CopyTypeEnum.Pattern;
					m_CopyList = GetSelectedItemList();
				}
				else if (item is P3PartsPlaylists)
				{
					m_CopyType = Consts.CopyTypeEnum.PartPlayList;
					m_CopyList = GetSelectedItemList();
				}
				else
					m_CopyType = Consts.CopyTypeEnum.None;
			}
		}

		/// <summary>
		/// Records user bank and track, which SetP3MenuEnables compares to keep Paste Track away
		/// from the same track in the same model.
		/// </summary>
		private void CopyTrack()
		{
			P3BasicItem item = GetSelectedItem();

			if (item != null)
			{
				m_CopyType = Consts.CopyTypeEnum.Track;
				m_CopyP3 = m_Selected.P3;
				m_CopyBank = item.UBank;
				m_CopyTrack = item.UTrack;
				m_CopyPattern = item.PPattern;
				m_CopyList = GetSelectedTrackList();
			}
			else
				m_CopyType = Consts.CopyTypeEnum.None;
		}

		/// <summary>
		/// Copies the whole user bank: parts/playlists and patterns, plus the bank number PasteBank
		/// uses for the MIDI channel copy.
		/// </summary>
		private void CopyBank()
		{
			P3BasicItem item = GetSelectedItem();

			if (item != null)
			{
				m_CopyType = Consts.CopyTypeEnum.Bank;
				m_CopyP3 = m_Selected.P3;
				m_CopyBank = item.UBank;
				m_CopyTrack = item.UTrack;
				m_CopyPattern = item.PPattern;
				m_CopyList = GetSelectedBankList();
			}
			else
				m_CopyType = Consts.CopyTypeEnum.None;
		}

		/// <summary>
		/// Uses the restricted list, the same one PasteAll builds for the destination after
		/// adopting the source's bank mode.
		/// </summary>
		private void CopyAll()
		{
			P3BasicItem item = GetSelectedItem();

			if (item != null)
			{
				m_CopyType = Consts.CopyTypeEnum.All;
				m_CopyP3 = m_Selected.P3;
				m_CopyBank = item.PBank;
				m_CopyTrack = item.PTrack;
				m_CopyPattern = item.PPattern;
				m_CopyList = GetAllList(true);
			}
			else
				m_CopyType = Consts.CopyTypeEnum.None;
		}

		/// <summary>
		/// Converts aux data in every non-empty pattern of the selected pane from the
		/// configuration's memory OS version up to the model's. Both translations can run on the
		/// same pattern: with the model at 2 and the configuration at 0, TranslateGrabAndSwapAuxes
		/// runs first, then TranslateNoteAbsAuxes.
		/// </summary>
		private void ConvertAux()
		{
			P3BasicItem item = GetSelectedItem();
			P3Config conf = m_Selected.P3.GetConfig();

			if (item != null && conf.DecodedDataBytes != null)
			{
				DisplayAuxConvert();
				// For the conversion, use all patterns except blanks
				ArrayList l = m_Selected.P3.GetAllPatterns();

				foreach (P3Pattern p in l)
				{
					if (p.DataSysEx != null)
					{
						if (m_Selected.P3.MemoryOsVersion >= 1 &&
							conf.MemoryOsVersion < 1)
							p.TranslateGrabAndSwapAuxes();

						if (m_Selected.P3.MemoryOsVersion >= 2 &&
							conf.MemoryOsVersion < 2)
							p.TranslateNoteAbsAuxes();
					}
				}

				DisplayComplete();
				m_Selected.Grid.Refresh();
				// The configuration's version is raised afterwards, so the conversion is not
				// offered or applied a second time.
				conf.MemoryOsVersion = m_Selected.P3.MemoryOsVersion;
			}
		}

		/// <summary>
		/// Also records the track as the copy source, exactly as CopyTrack does. Any result other
		/// than Cancel sets every step of each non-empty pattern to the chosen note and velocity
		/// and clears ties; Yes then also transmits the track.
		/// </summary>
		private void SetTrackToNote()
		{
			P3BasicItem item = GetSelectedItem();

			if (item != null)
			{
				m_CopyType = Consts.CopyTypeEnum.Track;
				m_CopyP3 = m_Selected.P3;
				m_CopyBank = item.UBank;
				m_CopyTrack = item.UTrack;
				m_CopyPattern = item.PPattern;
				m_CopyList = GetSelectedTrackList();

				DialogResult rc = DialogResult.Cancel;

				try
				{
					if (m_CopyList.Count > 0)
					{
						frmDrumSelect frm = new frmDrumSelect();
						frm.ShowDialog();
						rc = frm.DialogResult;

						if (rc != DialogResult.Cancel)
						{
							foreach (P3Pattern p in m_CopyList)
							{
								if (p.DataSysEx == null)
									continue;
								p.SetAllStepsToNote(frm.Note);
								p.SetAllStepsToVelocity(frm.Velocity);
								p.ClearAllTies();
							}
						}

						if (rc == DialogResult.Yes)
							TransmitSelectedP3Track();
					}
				}
				catch
				{
					MessageBox.Show("There has been an error while selecting the drum.", 
						"P3 Tools - Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, 
						MessageBoxDefaultButton.Button1);
					rc = DialogResult.Cancel;
				}
			}
			else
				m_CopyType = Consts.CopyTypeEnum.None;
		}

		#endregion


		#region Messaging_Routines


		/// <summary>
		/// The firmware file is split into SysEx messages, and each one is sent with firmware
		/// acknowledgement rules. The cancel button is enabled before the ports open, and the ports
		/// are closed once the transfer ends or the file fails to read.
		/// </summary>
		private void FirmwareUpload()
		{
			try
			{
				DisplayFirmwareUpload();
				// The open dialog is shared with the SYX and SP3 loaders, so its filter and title
				// are set again on every use.
				this.opnFileSelect.Filter = "P3 firmware syx files (*.syx)|*.syx|P3 firmware mid files (*.mid)|*.mid";
				this.opnFileSelect.Title = "Select Firmware";

				DialogResult r = this.opnFileSelect.ShowDialog();
				if (r == DialogResult.OK)
				{
					EnableCancelButton();

					if (OpenSelectedMidiPorts())
					{
						// The file is split into individual SysEx messages, sent in order as one
						// acknowledged list.
						Queue q = MidiUtilities.SplitSysExStream(Utilities.GetFileAsByteArray(opnFileSelect.FileName));

						string Filename = opnFileSelect.FileName;
						string[] a = Filename.Split('\\');

						// Each try waits up to 300 ms for a reply, and one message is retried
						// until 5 s have passed since its first send; both limits are measured
						// inside TxAckedSysEx.
						TimeSpan ackTimeOut = new TimeSpan(0, 0, 0, 0, 300);
						TimeSpan failureTimeOut = new TimeSpan(0, 0, 0, 5, 0);
						// mnuP3Protocol is checked on load, so a timeout normally counts as a
						// retry rather than as success. The true argument makes firmware
						// acknowledgements the accepted replies.
						TxRxState s = TxAckedSysExList(q, ackTimeOut, failureTimeOut, !mnuP3Protocol.Checked, true);
						switch (s.Status)
						{
							case TxRxState.TxRxStatus.AllOK:
							{
								DisplayXferStats();
								DisplayComplete();
								break;
							}
							case TxRxState.TxRxStatus.Failed:
							{
								DisplayXferStats();
								DisplayFailed();
								break;
							}
							case TxRxState.TxRxStatus.Cancelled:
							{
								DisplayXferStats();
								DisplayCancelled();
								break;
							}
						}
					}
					else
					{
						DisplayXferStats();
						DisplayMidiError();
					}

					CloseMidiPorts();
					DisableCancelButton();
					InitiateDisplayStandard();
				}
				else
					DisplayStandard();
			}
			catch
			{
				CloseMidiPorts();
				DisableCancelButton();
				MessageBox.Show("There was an error reading the Firmware file.\nEnsure no other applications have this file open.",
					"Error Reading Firmware", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			// Runs on success, failure and exception alike, leaving the LEDs off and m_TxQ empty
			// so the menus become available again.
			ledRx.Active = false;
			ledTx.Active = false;
			m_TxQ.Clear();
		}		


		/// <summary>
		/// Loads a SysEx file into the selected pane; an empty argument means ask the user, and a
		/// cancelled dialog only restores the banner.
		/// </summary>
		private void LoadSyx(string p_FileToLoad)
		{
			try
			{
			
				// Zeroed first so DisplayComplete reports only this load's errors.
				m_StartCount = 0;
				m_XferCount = 0;
				m_RetriesCount = 0;
				m_ErrorsCount = 0;
				m_UnknownPacketCount = 0;

				DialogResult r = DialogResult.OK;
				string filename = "";
				DisplayFileAction("Load P3 Data SYX");
				if (p_FileToLoad == "")
				{
					this.opnFileSelect.Filter = "P3 data files (*.syx)|*.syx";
					this.opnFileSelect.Title = "Select P3 Data file";
					r = this.opnFileSelect.ShowDialog();
					if (r == DialogResult.OK)
						filename = opnFileSelect.FileName;
				}
				else
					filename = p_FileToLoad;

				if (filename != "")
				{
					this.Cursor = Cursors.WaitCursor;

					Queue q = MidiUtilities.SplitSysExStream(Utilities.GetFileAsByteArray(filename));
					
					string Filename = filename;
					string[] a = Filename.Split('\\');
					
					DisplayFilename(a[a.Length-1]);
					DisplayPleaseWait();
					this.Refresh();

					while (q.Count > 0)
					{
						SysExMessage msg = (SysExMessage)q.Dequeue();

						// Packets that are not P3 packets or fail the checksum count as errors and
						// are skipped; the rest go to the model, which returns the item it filled
						// or null for an unrecognised packet. The false argument is the same flag
						// TxRqstList passes as true.
						if (P3Seq.IsP3SysExPacket(msg) && P3Seq.P3CsumIsOK(msg))
						{
							P3BasicItem item = m_Selected.P3.HandleRxedSysExPacket(msg, false);
							if (item != null)
							{
								// Names are cleared because a SYX file carries no item names.
								item.Name = "";
								item.VisualItem.Refresh();
							}
							else
								m_UnknownPacketCount++;
						}
						else
							m_ErrorsCount++;
					}

					DisplayComplete();
				}
				else
					DisplayStandard();
			}
			catch
			{
				MessageBox.Show("There was an error reading the SYX file.\nEnsure no other applications have this file open.", 
					"Error Reading Firmware", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				DisplayFailed();
			}

			// Runs after success, failure or cancel, so the pane's bank mode radio and grid always
			// match the model afterwards.
			MainFormRenderUtils.SetCurrentMode(m_Selected);
			RenderP3Items(m_Selected);
			this.Cursor = Cursors.Default;
			this.Refresh();
		}



		/// <summary>
		/// Writes every non-empty item of the selected pane as raw SysEx bytes; m_StartCount counts
		/// all items, but m_XferCount only those written.
		/// </summary>
		private void SaveSyx(string p_FileToSave)
		{
			try
			{
				m_StartCount = 0;
				m_XferCount = 0;
				m_RetriesCount = 0;
				m_ErrorsCount = 0;
				m_UnknownPacketCount = 0;

				DialogResult r = DialogResult.OK;
				string filename = "";
				DisplayFileAction("Save P3 Data SYX");
				if (p_FileToSave == "")
				{
					this.sveFileSelect.Filter = "P3 data files (*.syx)|*.syx";
					this.sveFileSelect.Title = "Save P3 Data file";
					r = this.sveFileSelect.ShowDialog();
					if (r == DialogResult.OK)
					{
						string[] a = this.sveFileSelect.FileName.Split('\\', '/');
						// Compared case-insensitively on the last path segment, split on both
						// separators. Reset.syx and Reset.sp3 are names LoadDefaultPatterns falls
						// back to at startup.
						if (a[a.Length-1].ToLower() == "Reset.syx".ToLower())
						{
							MessageBox.Show("The filename Reset.SYX is reserved.","Error",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							r = DialogResult.Cancel;
						}
						else if (a[a.Length-1].ToLower() == "Reset.sp3".ToLower())
						{
							MessageBox.Show("The filename Reset.SP3 is reserved.","Error",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							r = DialogResult.Cancel;
						}

						else if (sveFileSelect.FileName == "")
						{
							MessageBox.Show("Please supply a save file name","Error",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							r = DialogResult.Cancel;
						}
						else
							filename = sveFileSelect.FileName;
					}
				}
				else
					filename = p_FileToSave;

				if (filename != "")
				{
					this.Cursor = Cursors.WaitCursor;
					
					// The writer appends, so an existing file is deleted first or the new data
					// would follow the old.
					if (File.Exists(filename))
						File.Delete(filename);

					string Filename = filename;
					string[] a = Filename.Split('\\');
					
					DisplayFilename(a[a.Length-1]);
					DisplayPleaseWait();
					this.Refresh();

					// Unrestricted list, so the saved image holds everything the model holds
					// regardless of bank mode.
					ArrayList l = GetAllList(false);

					m_StartCount = l.Count;

					foreach (P3BasicItem i in l)
					{
						if (i.DataSysEx == null)
							continue;
						byte[] b = MidiUtilities.SysExAsBytes(i.DataSysEx);
						Utilities.AppendByteArrayToFile(filename, b);
						m_XferCount++;
					}
					DisplayComplete();
				}
				else
					DisplayStandard();
			}
			catch
			{
				MessageBox.Show("There was an error writing the P3 data file.\nEnsure no other applications have this file open.", 
					"Error Reading Firmware", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				DisplayFailed();
			}

			this.Cursor = Cursors.Default;
			this.Refresh();
		}



		/// <summary>
		/// Loads a text SP3 file. The first line is comma separated with the format version in its
		/// second field. Version 1.01 then has 12 bank name lines, and both versions end with pairs
		/// of lines: an item name, then that item's SysEx in text form.
		/// </summary>
		private void LoadSP3(string p_FileToLoad)
		{
			try
			{
			
				m_StartCount = 0;
				m_XferCount = 0;
				m_RetriesCount = 0;
				m_ErrorsCount = 0;
				m_UnknownPacketCount = 0;

				DialogResult r = DialogResult.OK;
				string filename = "";
				DisplayFileAction("Load P3 Data SP3");
				if (p_FileToLoad == "")
				{
					this.opnFileSelect.Filter = "P3 data files (*.sp3)|*.sp3";
					this.opnFileSelect.Title = "Select P3 Data file";
					r = this.opnFileSelect.ShowDialog();
					if (r == DialogResult.OK)
						filename = opnFileSelect.FileName;
				}
				else
					filename = p_FileToLoad;

				if (filename != "")
				{
					this.Cursor = Cursors.WaitCursor;

					string Filename = filename;
					string[] a = Filename.Split('\\');
					
					DisplayFilename(a[a.Length-1]);
					DisplayPleaseWait();
					Refresh();

					// Bank names are blanked first, so a 1.00 file, which carries none, leaves all
					// twelve empty.
					for (int i=0; i<12; i++)
						m_Selected.P3.GetBankFTS().PutBankName(i, "");

					StreamReader f = new StreamReader(filename);
					try
					{
						string line = f.ReadLine();
						string[] l = line.Split(',');
						string ver = l[1].ToLower();
						string bankName = null;
						string comment = null;
						switch (ver)
						{
							case "1.01":
							{
								// A file with fewer than 12 name lines simply leaves the rest
								// blank; each name is cut to 64 characters.
								for (int i=0; i<12; i++)
								{
									bankName = f.ReadLine();
									if (bankName != null)
									{
										if (bankName.Length > 64)
											bankName = bankName.Substring(0, 64);

										m_Selected.P3.GetBankFTS().PutBankName(i, bankName);
									}
								}

								// bankName holds each pair's first line, the item name, and
								// comment the SysEx text; reading stops when either line is
								// missing, so a trailing name with no data is ignored. An empty
								// name keeps whatever name the model gave the item.
								while ((bankName = f.ReadLine()) != null 
									&& (comment = f.ReadLine()) != null)
								{
									SysExMessage msg = MidiUtilities.StringAsSysEx(comment);

									P3BasicItem item = m_Selected.P3.HandleRxedSysExPacket(msg, false);
									if (item != null)
									{
										if (bankName != "")
											item.Name = bankName;
										item.VisualItem.Refresh();
									}
									else
										m_UnknownPacketCount++;
								}
								break;
							}

							case "1.00":
							{
								while ((bankName = f.ReadLine()) != null 
									&& (comment = f.ReadLine()) != null)
								{
									SysExMessage msg = MidiUtilities.StringAsSysEx(comment);

									P3BasicItem item = m_Selected.P3.HandleRxedSysExPacket(msg, false);
									if (item != null)
									{
										if (bankName != "")
											item.Name = bankName;
										item.VisualItem.Refresh();
									}
									else
										m_UnknownPacketCount++;
								}
								break;
							}

							default:
							{
								// An unknown version aborts the load; the catch below shows the
								// error and marks the load failed, and finally closes the reader
								// first.
								throw new Exception("Version Unknown");
							}
						}
					}
					finally
					{
						if (f != null)
							f.Dispose();
					}
					DisplayComplete();
				}
				else
					DisplayStandard();
			}
			catch
			{
				MessageBox.Show("There was an error reading the SP3 file.\nEnsure no other applications have this file open.", 
					"Error Reading Firmware", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				DisplayFailed();
			}

			MainFormRenderUtils.SetCurrentMode(m_Selected);
			RenderP3Items(m_Selected);
			this.Cursor = Cursors.Default;
			this.Refresh();
		}



		/// <summary>
		/// Writes the SP3 layout LoadSP3 reads back in its 1.01 branch: 12 bank names first, then
		/// one entry per item, empty items included.
		/// </summary>
		private void SaveSP3(string p_FileToSave)
		{
			try
			{
				m_StartCount = 0;
				m_XferCount = 0;
				m_RetriesCount = 0;
				m_ErrorsCount = 0;
				m_UnknownPacketCount = 0;

				DialogResult r = DialogResult.OK;
				string filename = "";
				DisplayFileAction("Save P3 Data SP3");
				if (p_FileToSave == "")
				{
					this.sveFileSelect.Filter = "P3 data files (*.sp3)|*.sp3";
					this.sveFileSelect.Title = "Save P3 Data file";
					r = this.sveFileSelect.ShowDialog();
					if (r == DialogResult.OK)
					{
						string[] a = this.sveFileSelect.FileName.Split('\\', '/');
						if (a[a.Length-1].ToLower() == "Reset.sp3".ToLower())
						{
							MessageBox.Show("The filename Reset.SP3 is reserved.","Error",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							r = DialogResult.Cancel;
						}
						else if (a[a.Length-1].ToLower() == "Reset.syx".ToLower())
						{
							MessageBox.Show("The filename Reset.SYX is reserved.","Error",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							r = DialogResult.Cancel;
						}

						else if (sveFileSelect.FileName == "")
						{
							MessageBox.Show("Please supply a save file name","Error",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							r = DialogResult.Cancel;
						}
						else
							filename = sveFileSelect.FileName;
					}
				}
				else
					filename = p_FileToSave;

				if (filename != "")
				{
					this.Cursor = Cursors.WaitCursor;
					
					if (File.Exists(filename))
						File.Delete(filename);

					string Filename = filename;
					string[] a = Filename.Split('\\');
					
					DisplayFilename(a[a.Length-1]);
					DisplayPleaseWait();
					this.Refresh();

					for (int i=0; i<12; i++)
						Utilities.AppendStringToSP3File(
							filename, m_Selected.P3.GetBankFTS().GetBankName(i));

					ArrayList l = GetAllList(false);

					m_StartCount = l.Count;

					foreach (P3BasicItem i in l)
					{
						Utilities.AppendP3BasicItemToSP3File(filename, i);
						m_XferCount++;
					}
					DisplayComplete();
				}
				else
					DisplayStandard();
			}
			catch
			{
				MessageBox.Show("There was an error writing the P3 data file.\nEnsure no other applications have this file open.", 
					"Error Reading Firmware", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				DisplayFailed();
			}

			this.Cursor = Cursors.Default;
			this.Refresh();
		}


		/// <summary>
		/// The request helpers queue one request per item and skip the transfer when the list is
		/// empty, as when nothing is selected.
		/// </summary>
		private void RqstSelectedP3Item()
		{
			Queue rqsts = GetRqstsForList(GetSelectedItemList());
			if (rqsts.Count > 0)
				ProcessRqstList(rqsts);
		}

		private void RqstSelectedP3Track()
		{
			Queue rqsts = GetRqstsForList(GetSelectedTrackList());
			if (rqsts.Count > 0)
				ProcessRqstList(rqsts);
		}

		private void RqstSelectedP3Bank()
		{
			Queue rqsts = GetRqstsForList(GetSelectedBankList());
			if (rqsts.Count > 0)
				ProcessRqstList(rqsts);
		}

		/// <summary>
		/// A full request can change the configuration and so the bank mode, so the pane's mode
		/// controls and grid are refreshed afterwards; RqstConfig does the same.
		/// </summary>
		private void RqstAll()
		{
			Queue rqsts = GetRqstsForList(GetAllList(false));
			if (rqsts.Count > 0)
				ProcessRqstList(rqsts);

			MainFormRenderUtils.SetCurrentMode(m_Selected);
			RenderP3Items(m_Selected);
		}

		private void RqstConfig()
		{
			Queue rqsts = GetRqstsForList(GetConfigList());
			if (rqsts.Count > 0)
				ProcessRqstList(rqsts);

			MainFormRenderUtils.SetCurrentMode(m_Selected);
			RenderP3Items(m_Selected);
		}



		
		/// <summary>
		/// The transmit helpers queue only items holding data and do nothing when none do.
		/// </summary>
		private void TransmitSelectedP3Item()
		{
			Queue data = GetDataForList(GetSelectedItemList());
			if (data.Count > 0)
				TransmitData(data);
		}

		private void TransmitSelectedP3Track()
		{
			Queue data = GetDataForList(GetSelectedTrackList());
			if (data.Count > 0)
				TransmitData(data);
		}

		private void TransmitSelectedP3Bank()
		{
			Queue data = GetDataForList(GetSelectedBankList());
			if (data.Count > 0)
				TransmitData(data);
		}		
		
		private void TransmitAll()
		{
			Queue data = GetDataForList(GetAllList(false));
			if (data.Count > 0)
				TransmitData(data);
		}		
		
		private void TransmitConfig()
		{
			Queue data = GetDataForList(GetConfigList());
			if (data.Count > 0)
				TransmitData(data);
		}





		/// <summary>
		/// Sends a queue of data messages, each waiting for a good data acknowledgement, and
		/// reports the result on the LCD. The cleanup below runs whether or not an exception
		/// occurred.
		/// </summary>
		private void TransmitData(Queue p_SysExList)
		{
			try
			{
				DisplayDataLoad();
				EnableCancelButton();

				if (OpenSelectedMidiPorts())
				{
					TimeSpan ackTimeOut = new TimeSpan(0, 0, 0, 0, 300);
					TimeSpan failureTimeOut = new TimeSpan(0, 0, 0, 5, 0);
					TxRxState s = TxAckedSysExList(p_SysExList, ackTimeOut, failureTimeOut, !mnuP3Protocol.Checked, false);
					switch (s.Status)
					{
						case TxRxState.TxRxStatus.AllOK:
						{
							DisplayXferStats();
							DisplayComplete();
							break;
						}
						case TxRxState.TxRxStatus.Failed:
						{
							DisplayXferStats();
							DisplayFailed();
							break;
						}
						case TxRxState.TxRxStatus.Cancelled:
						{
							DisplayXferStats();
							DisplayCancelled();
							break;
						}
					}
				}
				else
				{
					DisplayXferStats();
					DisplayMidiError();
				}
			}
			catch
			{
				MessageBox.Show("There was an error loading the data onto the P3.", 
					"Error Reading Firmware", MessageBoxButtons.OK, MessageBoxIcon.Warning, 
					MessageBoxDefaultButton.Button1);
			}

			// Always closes the ports, restores idle controls, darkens the LEDs and clears m_TxQ
			// so the menus unlock.
			CloseMidiPorts();
			DisableCancelButton();
			InitiateDisplayStandard();
			ledRx.Active = false;
			ledTx.Active = false;
			m_TxQ.Clear();
		}

		/// <summary>
		/// Request counterpart of TransmitData. Its cleanup runs only when nothing throws, as there
		/// is no try block here.
		/// </summary>
		private void ProcessRqstList(Queue p_RqstList)
		{
			DisplayDataRequest();
			EnableCancelButton();

			if (OpenSelectedMidiPorts())
			{
				TimeSpan ackTimeOut = new TimeSpan(0, 0, 0, 0, 300);
				TimeSpan failureTimeOut = new TimeSpan(0, 0, 0, 5, 0);
				TxRxState s = TxRqstList(p_RqstList, ackTimeOut, failureTimeOut);

				switch (s.Status)
				{
					case TxRxState.TxRxStatus.AllOK:
					{
						DisplayXferStats();
						DisplayComplete();
						break;
					}
					case TxRxState.TxRxStatus.Failed:
					{
						DisplayXferStats();
						DisplayFailed();
						break;
					}
					case TxRxState.TxRxStatus.Cancelled:
					{
						DisplayXferStats();
						DisplayCancelled();
						break;
					}
				}
			}
			else
			{
				DisplayXferStats();
				DisplayMidiError();
			}

			CloseMidiPorts();
			DisableCancelButton();
			InitiateDisplayStandard();
			ledRx.Active = false;
			ledTx.Active = false;
			m_TxQ.Clear();
		}


		

		/// <summary>
		/// Sends each request in turn and feeds each matching reply into the selected pane's model.
		/// The queue becomes m_TxQ, so the list is consumed and later cleared by the caller.
		/// </summary>
		private TxRxState TxRqstList(Queue p_RqstSysExList, TimeSpan p_AckTimeOut, TimeSpan p_FailureTimeOut)
		{
			m_StartCount = p_RqstSysExList.Count;
			m_XferCount = 0;
			m_RetriesCount = 0;
			m_ErrorsCount = 0;
			m_UnknownPacketCount = 0;
			m_TxQ = p_RqstSysExList;

			TxRxState s = new TxRxState(TxRxState.TxRxStatus.Waiting);

			m_UserCancelled = false;
			m_UpdateXferStats = true;

			// Stops at the first request that fails or is cancelled; the requests still queued are
			// not sent.
			while (m_TxQ.Count > 0 
				&& s.Status != TxRxState.TxRxStatus.Cancelled 
				&& s.Status != TxRxState.TxRxStatus.Failed)
			{
				SysExMessage msg = (SysExMessage)m_TxQ.Dequeue();

				s = RqstP3Data(msg, p_AckTimeOut, p_FailureTimeOut);

				if (s.Status == TxRxState.TxRxStatus.Ack)
				{
					// The true argument differs from the file loaders, which pass false for the
					// same packets.
					P3BasicItem item = m_Selected.P3.HandleRxedSysExPacket(s.Response, true);
					if (item != null)
					{
						item.Name = "";
						item.VisualItem.Refresh();
					}
					else
						m_UnknownPacketCount++;
				}
			}
			// Status from the last request; turning Ack into AllOK gives callers one success
			// value.
			if (s.Status == TxRxState.TxRxStatus.Ack)
				s.Status = TxRxState.TxRxStatus.AllOK;

			m_UpdateXferStats = false;

			return s;
		}


		/// <summary>
		/// Repeats the request until a reply matches it, the user cancels, or the failure timeout
		/// runs out. With 300 ms tries and a 5 s limit, a silent device gets roughly sixteen sends
		/// before the result is Failed.
		/// </summary>
		private TxRxState RqstP3Data(SysExMessage p_RqstSysEx, TimeSpan p_AckTimeOut, TimeSpan p_FailureTimeOut)
		{
			TxRxState rc = new TxRxState(TxRxState.TxRxStatus.Waiting);

			// Timed from the first send of this message, so the limit covers all its retries
			// together.
			DateTime startDelayTime = DateTime.Now;

			// We wait for 2 reasons. To get an Ack or to fail/cancel
			// We retry if we do not receive an ACK
			while (rc.Status != TxRxState.TxRxStatus.Ack 
				&& rc.Status != TxRxState.TxRxStatus.Cancelled 
				&& rc.Status != TxRxState.TxRxStatus.Failed)
			{
				rc = TxAndRx(p_RqstSysEx, p_AckTimeOut);
				switch (rc.Status)
				{
					case TxRxState.TxRxStatus.Rxed:
						// A reply that does not answer this request counts as a Nak and the
						// request is sent again.
						if (P3Seq.IsMatchingResponse(p_RqstSysEx, rc.Response))
						{
							rc.Status = TxRxState.TxRxStatus.Ack;
							m_XferCount++;
						}
						else
							rc.Status = TxRxState.TxRxStatus.Nak;
						break;
				}
				// Timeouts and Naks both land here; each is either counted as a retry or, once the
				// limit has passed, turned into Failed.
				if (rc.Status != TxRxState.TxRxStatus.Ack)
				{
					if (DateTime.Now - startDelayTime > p_FailureTimeOut)
						rc.Status = TxRxState.TxRxStatus.Failed;
					else
						m_RetriesCount++;
				}
			}

			return rc;
		}




		/// <summary>
		/// Same loop as TxRqstList but for data or firmware messages, where replies are
		/// acknowledgements rather than data.
		/// </summary>
		private TxRxState TxAckedSysExList(Queue p_SysExList, TimeSpan p_AckTimeOut, TimeSpan p_FailureTimeOut, 
			bool p_ContinueOnTimeout, bool p_Firmware)
		{
			m_StartCount = p_SysExList.Count;
			m_XferCount = 0;
			m_RetriesCount = 0;
			m_ErrorsCount = 0;
			m_UnknownPacketCount = 0;
			m_TxQ = p_SysExList;

			TxRxState s = new TxRxState(TxRxState.TxRxStatus.Waiting);

			m_UserCancelled = false;
			m_UpdateXferStats = true;

			while (m_TxQ.Count > 0 
				&& s.Status != TxRxState.TxRxStatus.Cancelled 
				&& s.Status != TxRxState.TxRxStatus.Failed)
			{
				SysExMessage msg = (SysExMessage)m_TxQ.Dequeue();

				s = TxAckedSysEx(msg, p_AckTimeOut, p_FailureTimeOut, p_ContinueOnTimeout, p_Firmware);
			}
			if (s.Status == TxRxState.TxRxStatus.Ack)
				s.Status = TxRxState.TxRxStatus.AllOK;

			m_UpdateXferStats = false;

			return s;
		}


		/// <summary>
		/// Sends one message until it is acknowledged, cancelled or out of time. Firmware mode
		/// accepts a firmware acknowledgement or the all-OK acknowledgement; data mode accepts only
		/// a good data acknowledgement. Any other reply is a Nak and triggers a resend.
		/// </summary>
		private TxRxState TxAckedSysEx(SysExMessage p_SysEx, TimeSpan p_AckTimeOut, TimeSpan p_FailureTimeOut, 
			bool p_ContinueOnTimeout, bool p_Firmware)
		{
			TxRxState rc = new TxRxState(TxRxState.TxRxStatus.Waiting);
			DateTime startDelayTime = DateTime.Now;

			// We wait for 2 reasons. To get an Ack or to fail/cancel
			// We retry if we do not receive an ACK
			while (rc.Status != TxRxState.TxRxStatus.Ack 
				&& rc.Status != TxRxState.TxRxStatus.Cancelled 
				&& rc.Status != TxRxState.TxRxStatus.Failed)
			{
				rc = TxAndRx(p_SysEx, p_AckTimeOut);
				switch (rc.Status)
				{
					case TxRxState.TxRxStatus.Rxed:
						if (p_Firmware && P3Seq.IsFirmwareAck(rc.Response))
						{
							rc.Status = TxRxState.TxRxStatus.Ack;
							m_XferCount++;
						}
						else if (p_Firmware && P3Seq.IsFirmwareAllOkAck(rc.Response))
						{
							rc.Status = TxRxState.TxRxStatus.Ack;
							m_XferCount++;
						}
						else if (!p_Firmware && P3Seq.IsGoodDataAck(rc.Response))
						{
							rc.Status = TxRxState.TxRxStatus.Ack;
							m_XferCount++;
						}
						else
							rc.Status = TxRxState.TxRxStatus.Nak;
						break;
					// With p_ContinueOnTimeout set, silence counts as success and the next message
					// is sent; otherwise a timeout falls through to the retry and failure check
					// below.
					case TxRxState.TxRxStatus.Timeout:
						if (p_ContinueOnTimeout)
						{
							rc.Status = TxRxState.TxRxStatus.Ack;
							m_XferCount++;
						}
						break;
				}
				if (rc.Status != TxRxState.TxRxStatus.Ack)
				{
					if (DateTime.Now - startDelayTime > p_FailureTimeOut)
						rc.Status = TxRxState.TxRxStatus.Failed;
					else
						m_RetriesCount++;
				}
			}

			return rc;
		}


		/// <summary>
		/// Sends one message and waits for the first of cancel, timeout or a reply. Any exception,
		/// such as a send on a closed port, becomes Failed.
		/// </summary>
		private TxRxState TxAndRx(SysExMessage p_SysEx, TimeSpan p_TimeOut)
		{
			TxRxState rc = new TxRxState(TxRxState.TxRxStatus.Waiting);

			try
			{
				// Emptied before sending so no leftover message from an earlier exchange is taken
				// as this reply.
				m_RxQ.Clear();

				this.TxLedOn();
				this.outMidiOutput.Send(p_SysEx);

				DateTime startDelayTime = DateTime.Now;

				// We wait for 3 reasons. To get to a response or to cancel
				// or to time out. Let these events be the criteria for loop exit.
				while (rc.Status == TxRxState.TxRxStatus.Waiting)
				{
					// Lets the MIDI callback's BeginInvoke calls, the timers and the cancel button
					// run during the wait; it also allows other UI events, which is why menus and
					// the view checkbox are locked during transfers.
					Application.DoEvents();
					if (m_UserCancelled)
					{
						rc = new TxRxState(TxRxState.TxRxStatus.Cancelled);
					}
					else if (DateTime.Now - startDelayTime > p_TimeOut)
					{
						rc = new TxRxState(TxRxState.TxRxStatus.Timeout);
					}
					else if (m_RxQ.Count > 1)
					{
						// When several messages have arrived, the oldest are dropped one per pass
						// until one remains, and that newest one becomes the reply.
						m_RxQ.Dequeue();
					}
					else if (m_RxQ.Count == 1)
					{
						SysExMessage resp = (SysExMessage)this.m_RxQ.Dequeue();
						rc = new TxRxState(resp);
					}
				}
			}
			catch
			{
				rc = new TxRxState(TxRxState.TxRxStatus.Failed);
			}

			return rc;
		}




		/// <summary>
		/// Each pane gets its own model; these sets must exist before rendering or default loading,
		/// which use them.
		/// </summary>
		private void InitControlSets()
		{
			m_P3Top = new P3ControlSet(new P3Seq(), grdP3Top, this.trkWidthTop, 
				this.rdo3x16Top, rdo6x8Top, rdo12x4Top, cboP3Top);
			m_P3Bottom = new P3ControlSet(new P3Seq(), grdP3Bottom, this.trkWidthBottom, 
				this.rdo3x16Bottom, rdo6x8Bottom, rdo12x4Bottom, cboP3Bottom);
		}

		/// <summary>
		/// Both combos show the same definitions and start on the first; with none defined, device
		/// actions stay disabled in the menu.
		/// </summary>
		private void InitP3Selectors()
		{
			cboP3Top.Items.Clear();
			cboP3Bottom.Items.Clear();

			foreach (P3Def def in P3DefList.Instance.Values)
			{
				this.cboP3Top.Items.Add(def);
				this.cboP3Bottom.Items.Add(def);
			}

			if (this.cboP3Top.Items.Count > 0)
			{
				this.cboP3Top.SelectedIndex = 0;
				this.cboP3Bottom.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// One selection handler serves both grids, and single selection keeps
		/// GetSelectedVisualItem's first cell unambiguous.
		/// </summary>
		private void InitGrids()
		{
            this.grdP3Top.Selection.SelectionChange += new SourceGrid2.SelectionChangeEventHandler(this.Grdp3_SelectionChangeEventHandler);
            this.grdP3Bottom.Selection.SelectionChange += new SourceGrid2.SelectionChangeEventHandler(this.Grdp3_SelectionChangeEventHandler);

			this.grdP3Top.Selection.EnableMultiSelection = false;
			this.grdP3Bottom.Selection.EnableMultiSelection = false;
			
			this.grdP3Top.ContextMenu = mnuP3Menu;
			this.grdP3Bottom.ContextMenu = mnuP3Menu;

			InitGridDragDrop();
		}

		/// <summary>
		/// Drag events are wired on the grids' scrollable panels, where item cells are drawn,
		/// rather than on the grids themselves.
		/// </summary>
		private void InitGridDragDrop()
		{
			// Handle dragging
			// Setup Top
			this.grdP3Top.ScrollablePanel.AllowDrop = true;
			this.grdP3Top.ScrollablePanel.MouseDown += new MouseEventHandler(this.Scrollable_MouseDown);
			this.grdP3Top.ScrollablePanel.DragEnter += new DragEventHandler(this.ScrollablePanel_DragEnter);
			this.grdP3Top.ScrollablePanel.DragOver += new DragEventHandler(this.ScrollablePanel_DragOver);
			this.grdP3Top.ScrollablePanel.DragDrop += new DragEventHandler(this.ScrollablePanel_DragDrop);

			// Setup Bottom
			this.grdP3Bottom.ScrollablePanel.AllowDrop = true;
			this.grdP3Bottom.ScrollablePanel.MouseDown += new MouseEventHandler(this.Scrollable_MouseDown);
			this.grdP3Bottom.ScrollablePanel.DragEnter += new DragEventHandler(this.ScrollablePanel_DragEnter);
			this.grdP3Bottom.ScrollablePanel.DragOver += new DragEventHandler(this.ScrollablePanel_DragOver);
			this.grdP3Bottom.ScrollablePanel.DragDrop += new DragEventHandler(this.ScrollablePanel_DragDrop);
		}

		private void InitLCD()
		{
			pnlLCD.BackColor = lcdStatus.OffColor;

			lblRx.ForeColor = Color.White;
			lblTx.ForeColor = Color.White;
		}

		/// <summary>
		/// Range derives from the pattern template width; with the designer width of 84 the
		/// trackbars run from 84 to 252, move 21 per large step and start at 84.
		/// </summary>
		private void InitWidthSelectors()
		{
			this.trkWidthTop.Maximum = this.lblPatternTemplate1.Width * 3;
			this.trkWidthTop.Minimum = this.lblPatternTemplate1.Width;
			this.trkWidthTop.LargeChange = this.lblPatternTemplate1.Width / 4;
			this.trkWidthTop.Value = this.lblPatternTemplate1.Width;


			this.trkWidthBottom.Maximum = this.lblPatternTemplate1.Width * 3;
			this.trkWidthBottom.Minimum = this.lblPatternTemplate1.Width;
			this.trkWidthBottom.LargeChange = this.lblPatternTemplate1.Width / 4;
			this.trkWidthBottom.Value = this.lblPatternTemplate1.Width;
		}




		/// <summary>
		/// Loads a startup image into both panes, first found of Default.sp3, Default.syx,
		/// Reset.sp3, Reset.syx in the working directory. Each file is loaded twice because the
		/// loaders target m_Selected, which is left pointing at the bottom pane. Returns false when
		/// none exists.
		/// </summary>
		private bool LoadDefaultPatterns()
		{
			bool rc = true;

			if (File.Exists("Default.sp3"))
			{
				m_Selected = m_P3Top;
				LoadSP3("Default.sp3");
				m_Selected = m_P3Bottom;
				LoadSP3("Default.sp3");
			}
			else if (File.Exists("Default.syx"))
			{
				m_Selected = m_P3Top;
				LoadSyx("Default.syx");
				m_Selected = m_P3Bottom;
				LoadSyx("Default.syx");
			}
			else if (File.Exists("Reset.sp3"))
			{
				m_Selected = m_P3Top;
				LoadSP3("Reset.sp3");
				m_Selected = m_P3Bottom;
				LoadSP3("Reset.sp3");
			}
			else if (File.Exists("Reset.syx"))
			{
				m_Selected = m_P3Top;
				LoadSyx("Reset.syx");
				m_Selected = m_P3Bottom;
				LoadSyx("Reset.syx");
			}
			else
				rc = false;

			return rc;
		}


		#endregion



		#region Event_Handlers

		/// <summary>
		/// Order matters: colours and width go to the render helpers first, the definitions are
		/// read before the combos are filled, and the trackbars are set up before any render, since
		/// column widths come from their values.
		/// </summary>
		private void MainFormLoad(object sender, System.EventArgs e)
		{
			MainFormRenderUtils.BackColor1 = lblPatternTemplate1.BackColor;
			MainFormRenderUtils.BackColor2 = lblPatternTemplate2.BackColor;
			MainFormRenderUtils.BackColor3 = lblPatternTemplate3.BackColor;
			MainFormRenderUtils.BackColor4 = lblPatternTemplate4.BackColor;
			MainFormRenderUtils.BackColor5 = lblPatternTemplate5.BackColor;
			MainFormRenderUtils.BackColor6 = lblPatternTemplate6.BackColor;
			MainFormRenderUtils.BackColor7 = lblPatternTemplate7.BackColor;
			MainFormRenderUtils.BackColor8 = lblPatternTemplate8.BackColor;

			MainFormRenderUtils.ItemWidth = this.lblPatternTemplate1.Width;

			P3DefList.Instance.ReadDefinitions();

			InitControlSets();
			InitP3Selectors();
			InitGrids();
			InitLCD();
			InitWidthSelectors();

			mnuP3Protocol.Checked = true;

			DisableCancelButton();

			if (LoadDefaultPatterns())
			{
				MainFormRenderUtils.SetCurrentMode(m_P3Top);
				MainFormRenderUtils.SetCurrentMode(m_P3Bottom);
				RenderP3Items(m_P3Top);
				RenderP3Items(m_P3Bottom);
			}
			else
			{
				// Checking the radio runs its handler, which renders only if the bank mode
				// differs, so both panes are rendered explicitly afterwards.
				this.rdo3x16Top.Checked = true;
				this.rdo3x16Bottom.Checked = true;
				RenderP3Items(m_P3Top);
				RenderP3Items(m_P3Bottom);
			}

			DisplayStandard();

			this.tmrTimer.Enabled = true;

			// The designer size becomes the minimum before maximizing, so the window cannot shrink
			// below its layout.
			this.MinimumSize = this.Size;
			this.WindowState = FormWindowState.Maximized;
		}

		/// <summary>
		/// Drag mouse-down coordinates are relative to the scrollable panel, so they are converted
		/// to grid coordinates. Headers and empty positions give null.
		/// </summary>
		private P3BasicItem GetBasicItemAtScrollablePos(Grid p_Grid, int X, int Y)
		{
			P3BasicItem rc = null;

			Position pos = p_Grid.PositionAtPoint(
				p_Grid.ScrollablePanel.PointPanelToGrid(new Point(X, Y)));

			if (!pos.IsEmpty())
			{
				object o = p_Grid[pos.Row, pos.Column];
				if (o is P3VisualItem)
				{
					P3VisualItem visual = (P3VisualItem)o;
					P3BasicItem item = visual.P3Item;

					rc = item;
				}
			}

			return rc;
		}

		/// <summary>
		/// Drag event coordinates are screen coordinates, so they go through PointToClient instead.
		/// </summary>
		private P3BasicItem GetBasicItemAtGridPos(Grid p_Grid, int X, int Y)
		{
			P3BasicItem rc = null;

			Position pos = p_Grid.PositionAtPoint(
				p_Grid.PointToClient(new Point(X, Y)));

			if (!pos.IsEmpty())
			{
				object o = p_Grid[pos.Row, pos.Column];
				if (o is P3VisualItem)
				{
					P3VisualItem visual = (P3VisualItem)o;
					P3BasicItem item = visual.P3Item;

					rc = item;
				}
			}

			return rc;
		}

		/// <summary>
		/// A single left click on an item starts a move drag; double clicks are left to the
		/// DoubleClick editors.
		/// </summary>
		private void Scrollable_MouseDown(object sender, MouseEventArgs e)
		{
			GridSubPanel panel = (GridSubPanel)sender;
			Grid grid = (Grid)panel.Grid;

			if (e.Clicks < 2 && e.Button == MouseButtons.Left)
			{
				P3BasicItem dragItem = GetBasicItemAtScrollablePos(grid, e.X, e.Y);

				if (dragItem != null)
				{
					m_DraggedItem = dragItem;
					// DoDragDrop blocks until the drop ends, and the string payload only marks the
					// drag as one of these.
					grid.ScrollablePanel.DoDragDrop("abc", DragDropEffects.Move);
				}
			}
		}

		private void ScrollablePanel_DragEnter(object sender, DragEventArgs e)
		{
			if (m_DraggedItem != null)
				e.Effect = DragDropEffects.Move;
		}


		/// <summary>
		/// Scrolls the grid as the pointer nears hidden neighbours, skipping the fixed header row
		/// and column, and allows a drop only onto a different item of the same type. Works across
		/// panes, since m_DraggedItem is shared.
		/// </summary>
		private void ScrollablePanel_DragOver(object sender, DragEventArgs e)
		{
			GridSubPanel panel = (GridSubPanel)sender;
			Grid grid = (Grid)panel.Grid;

			if (e.Data.GetDataPresent(typeof(string)) && m_DraggedItem != null)
			{
				P3BasicItem dropItem = GetBasicItemAtGridPos(grid, e.X, e.Y);

				if (dropItem != null)
				{
					Position pos = grid.PositionAtPoint(grid.PointToClient(new Point(e.X, e.Y)));
					if (pos.Column < grid.Columns.Count - 1 
						&& !grid.IsCellVisible(grid[pos.Row, pos.Column+1]))
						grid.ShowCell(grid[pos.Row, pos.Column+1]);

					if (pos.Row < grid.Rows.Count - 1 
						&& !grid.IsCellVisible(grid[pos.Row+1, pos.Column]))
						grid.ShowCell(grid[pos.Row+1, pos.Column]);

					if (pos.Column > 1 
						&& !grid.IsCellVisible(grid[pos.Row, pos.Column-1]))
						grid.ShowCell(grid[pos.Row, pos.Column-1]);

					if (pos.Row > 1 
						&& !grid.IsCellVisible(grid[pos.Row-1, pos.Column]))
						grid.ShowCell(grid[pos.Row-1, pos.Column]);

					if (dropItem != m_DraggedItem && dropItem.GetType() == m_DraggedItem.GetType())
						e.Effect = DragDropEffects.Move;
					else
						e.Effect = DragDropEffects.None;
				}
				else
					e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// The drop copies the dragged item's data into the target, and the source keeps its own.
		/// </summary>
		private void ScrollablePanel_DragDrop(object sender, DragEventArgs e)
		{
			GridSubPanel panel = (GridSubPanel)sender;
			Grid grid = (Grid)panel.Grid;

			if (e.Data.GetDataPresent(typeof(string)) && m_DraggedItem != null)
			{
				P3BasicItem dropItem = GetBasicItemAtGridPos(grid, e.X, e.Y);

				if (dropItem != null && dropItem != m_DraggedItem 
					&& dropItem.GetType() == m_DraggedItem.GetType())
				{
					dropItem.CopyFrom(m_DraggedItem);
					dropItem.VisualItem.Refresh();
					m_DraggedItem = null;
				}
			}
		}



		/// <summary>
		/// Setting the cancel flag first lets a running TxAndRx loop exit; closing the form then
		/// runs MainFormClosing.
		/// </summary>
		private void BtnExitClick(object sender, System.EventArgs e)
		{
			m_UserCancelled = true;
			this.Close();
		}


		/// <summary>
		/// Channel messages only flash the RX LED; they are not queued and cannot answer a
		/// transfer. BeginInvoke moves the LED update onto the UI thread.
		/// </summary>
		private void InMidiInputChannelMessageReceived(object sender, ChannelMessageEventArgs e)
		{
			try
			{
				BeginInvoke(new MethodInvoker(RxLedOn));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Closes the ports, then stores the pattern template width under the Width key of the
		/// application settings; a failure to save is ignored so closing always continues.
		/// </summary>
		private void MainFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			CloseMidiPorts();

			try
			{
				ConfigFileAccess config = new ConfigFileAccess("exe");
				config.SetValue(
					config.NodeTagKey("appSettings", "add", "Width"), 
					this.lblPatternTemplate1.Width.ToString());
			}
			catch
			{
			}
		}

		/// <summary>
		/// Raised on the UI thread through SynchronizingObject. Each tick counts both LEDs down,
		/// and the timer stops itself once both are dark until RxLedOn or TxLedOn starts it again.
		/// </summary>
		private void tmrMidiLedDampenElapsed(object sender, ElapsedEventArgs e)
		{
			if (m_RxSmooth > 0)
				m_RxSmooth--;
			if (m_RxSmooth <= 0)
			{
				ledRx.Active = false;
				m_RxSmooth = 0;
			}
			if (m_TxSmooth > 0)
				m_TxSmooth--;
			if (m_TxSmooth <= 0)
			{
				ledTx.Active = false;
				m_TxSmooth = 0;
			}

			if (!ledRx.Active && !ledTx.Active)
				if (tmrMidiLedDampen.Enabled)
					tmrMidiLedDampen.Enabled = false;
		}

		/// <summary>
		/// The checked state decides whether acknowledgement timeouts are retried; checked means
		/// retry.
		/// </summary>
		private void MnuP3ProtocolClick(object sender, System.EventArgs e)
		{
			mnuP3Protocol.Checked = !mnuP3Protocol.Checked;
		}


		/// <summary>
		/// Runs on the MIDI input thread. It only enqueues, and TxAndRx dequeues on the UI thread;
		/// m_RxQ is a synchronised Queue, and the LED is lit on the UI thread.
		/// Exceptions are swallowed so none can escape onto the driver thread.
		/// </summary>
		private void InMidiInputSysExReceived(object sender, SysExEventArgs e)
		{
			// Queue the received message.
			// This allows this method to return quickly which gets us out of the midi thread.

			try
			{
				BeginInvoke(new MethodInvoker(RxLedOn));
				m_RxQ.Enqueue(e.Message);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The timer is disabled while the handler works and re-enabled at the end, so a slow LCD
		/// update cannot overlap the next tick.
		/// </summary>
		private void tmrTimerTick(object sender, System.EventArgs e)
		{
			// Periodically spin
			this.tmrTimer.Enabled = false;

			if (m_UpdateXferStats)
				DisplayXferStats();
			if (DateTime.Now > m_TimeForStandardDisplay)
				DisplayStandard();

			this.tmrTimer.Enabled = true;
		}

		/// <summary>
		/// CheckedChanged also fires on the radio being unchecked, so only the newly checked one
		/// acts, and only when the model's bank mode actually changes; the same rule holds for all
		/// six radio handlers.
		/// </summary>
		private void Rdo3x16TopCheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdo3x16Top.Checked && m_P3Top.P3.BankMode != P3Config.BankMode.Mode3x16)
			{
				this.m_P3Top.P3.BankMode = P3Config.BankMode.Mode3x16;
				this.RenderP3Items(m_P3Top);
			}			
		}

		private void Rdo6x8TopCheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdo6x8Top.Checked && m_P3Top.P3.BankMode != P3Config.BankMode.Mode6x8)
			{
				this.m_P3Top.P3.BankMode = P3Config.BankMode.Mode6x8;
				this.RenderP3Items(m_P3Top);
			}			
		}

		private void Rdo12x4TopCheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdo12x4Top.Checked && m_P3Top.P3.BankMode != P3Config.BankMode.Mode12x4)
			{
				this.m_P3Top.P3.BankMode = P3Config.BankMode.Mode12x4;
				this.RenderP3Items(m_P3Top);
			}			
		}

		private void Rdo3x16BottomCheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdo3x16Bottom.Checked 
				&& m_P3Bottom.P3.BankMode != P3Config.BankMode.Mode3x16)
			{
				this.m_P3Bottom.P3.BankMode = P3Config.BankMode.Mode3x16;
				this.RenderP3Items(m_P3Bottom);
			}			
		}

		private void Rdo6x8BottomCheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdo6x8Bottom.Checked && m_P3Bottom.P3.BankMode != P3Config.BankMode.Mode6x8)
			{
				this.m_P3Bottom.P3.BankMode = P3Config.BankMode.Mode6x8;
				this.RenderP3Items(m_P3Bottom);
			}			
		}

		private void Rdo12x4BottomCheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdo12x4Bottom.Checked 
				&& m_P3Bottom.P3.BankMode != P3Config.BankMode.Mode12x4)
			{
				this.m_P3Bottom.P3.BankMode = P3Config.BankMode.Mode12x4;
				this.RenderP3Items(m_P3Bottom);
			}			
		}

		/// <summary>
		/// Both trackbars write the one shared template width, which SetP3ItemsWidth applies to
		/// this pane's columns and MainFormClosing saves.
		/// </summary>
		private void TrkWidthTopValueChanged(object sender, System.EventArgs e)
		{
			this.lblPatternTemplate1.Width = this.trkWidthTop.Value;
			SetP3ItemsWidth(grdP3Top);
		}

		private void TrkWidthBottomValueChanged(object sender, System.EventArgs e)
		{
			this.lblPatternTemplate1.Width = this.trkWidthBottom.Value;
			SetP3ItemsWidth(grdP3Bottom);
		}

		private void MnuNameItemClick(object sender, System.EventArgs e)
		{
			try
			{
				EditItemName();
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("An error has occured\n\n{0}",ex.ToString()),"Error",MessageBoxButtons.OK,MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
		}


		private void MnuNameBankClick(object sender, System.EventArgs e)
		{
			try
			{
				EditBankName();
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("An error has occured\n\n{0}",ex.ToString()),"Error",MessageBoxButtons.OK,MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
		}

		private void MnuP3MenuPopup(object sender, System.EventArgs e)
		{
			SetP3MenuEnables();
		}

		/// <summary>
		/// Keeps the two panes at half the main panel's height each, bottom below top.
		/// </summary>
		private void PnlMainResize(object sender, System.EventArgs e)
		{
			this.pnlTop.Height = pnlMain.Height / 2;
			this.pnlBottom.Location = new Point(0, pnlMain.Height / 2);
			this.pnlBottom.Height = pnlMain.Height / 2;
		}

		/// <summary>
		/// A mouse-down on a grid makes its pane the target of the context menu and of every action
		/// it starts.
		/// </summary>
		private void GrdP3TopMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.m_Selected = m_P3Top;
		}

		private void GrdP3BottomMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.m_Selected = m_P3Bottom;
		}


		#endregion Event_Handlers

		/// <summary>
		/// Only raises the flag; TxAndRx notices it on its next pass and returns Cancelled.
		/// </summary>
		private void BtnCancelXferClick(object sender, System.EventArgs e)
		{
			m_UserCancelled = true;
		}

		/// <summary>
		/// Clears any selection whose focus lands on the header row or column, so those cells never
		/// count as the selected item.
		/// </summary>
		private void Grdp3_SelectionChangeEventHandler(object sender, SourceGrid2.SelectionChangeEventArgs e)
		{
			Selection selection = (Selection)sender;
			Grid g = (Grid)selection.Grid;

			if (g.FocusCell != null
				&& (g.FocusCell.Row == 0 || g.FocusCell.Column == 0))
			{
				selection.Clear();
			}
		}


		private void MnuRequestItemClick(object sender, System.EventArgs e)
		{
			RqstSelectedP3Item();
		}

		private void MnuRequestTrackClick(object sender, System.EventArgs e)
		{
			RqstSelectedP3Track();
		}

		private void MnuRequestBankClick(object sender, System.EventArgs e)
		{
			RqstSelectedP3Bank();
		}

		private void MnuRequestAllClick(object sender, System.EventArgs e)
		{
			RqstAll();
		}


		private void MnuCopyItemClick(object sender, System.EventArgs e)
		{
			CopyItem();
		}

		private void MnuCopyTrackClick(object sender, System.EventArgs e)
		{
			CopyTrack();
		}

		private void MnuCopyBankClick(object sender, System.EventArgs e)
		{
			CopyBank();
		}

		private void MnuPasteItemClick(object sender, System.EventArgs e)
		{
			PasteItem();
		}

		private void MnuPasteTrackClick(object sender, System.EventArgs e)
		{
			PasteTrack();
		}

		private void MnuPasteBankClick(object sender, System.EventArgs e)
		{
			PasteBank();
		}

		private void MnuCopyAllClick(object sender, System.EventArgs e)
		{
			CopyAll();
		}

		private void MnuPasteAllClick(object sender, System.EventArgs e)
		{
			PasteAll();
		}


		private void MnuTransmitAllClick(object sender, System.EventArgs e)
		{
			TransmitAll();
		}

		private void MnuTransmitBankClick(object sender, System.EventArgs e)
		{
			TransmitSelectedP3Bank();
		}

		private void MnuTransmitTrackClick(object sender, System.EventArgs e)
		{
			TransmitSelectedP3Track();
		}

		private void MnuTransmitItemClick(object sender, System.EventArgs e)
		{
			TransmitSelectedP3Item();
		}


		private void MnuSaveSyxClick(object sender, System.EventArgs e)
		{
			SaveSyx("");
		}

		private void MnuSaveSp3Click(object sender, System.EventArgs e)
		{
			SaveSP3("");
		}

		private void MnuLoadSyxClick(object sender, System.EventArgs e)
		{
			LoadSyx("");
		}

		private void MnuLoadSp3Click(object sender, System.EventArgs e)
		{
			LoadSP3("");
		}

		private void MnuDefineP3sClick(object sender, System.EventArgs e)
		{
			DefineP3sDialog();
		}

		private void MnuFirmwareUploadClick(object sender, System.EventArgs e)
		{
			FirmwareUpload();
		}

		/// <summary>
		/// Double-click opens the editor matching the item kind; a Yes result transmits the edited
		/// item. Items without data are ignored.
		/// </summary>
		private void GrdP3TopDoubleClick(object sender, System.EventArgs e)
		{
			P3BasicItem item = GetSelectedItem();
			if (item != null && item.DataSysEx != null)
			{
				if (item is P3Pattern)
				{
					DialogResult result = EditP3Pattern();
					if (result == DialogResult.Yes)
						TransmitSelectedP3Item();
				}
				else if (item is P3PartsPlaylists)
				{
					DialogResult result = EditP3PartsPlaylists();
					if (result == DialogResult.Yes)
						TransmitSelectedP3Item();
				}
				else
					EditItemName();
			}
		}

		private void GrdP3BottomDoubleClick(object sender, System.EventArgs e)
		{
			P3BasicItem item = GetSelectedItem();
			if (item != null && item.DataSysEx != null)
			{
				if (item is P3Pattern)
				{
					DialogResult result = EditP3Pattern();
					if (result == DialogResult.Yes)
						TransmitSelectedP3Item();
				}
				else if (item is P3PartsPlaylists)
				{
					DialogResult result = EditP3PartsPlaylists();
					if (result == DialogResult.Yes)
						TransmitSelectedP3Item();
				}
				else
					EditItemName();
			}
		}

		/// <summary>
		/// Yes from the configuration editor means save and send, so the configuration is
		/// transmitted at once.
		/// </summary>
		private void MnuEditP3ConfigurationClick(object sender, System.EventArgs e)
		{
			DialogResult r = EditP3Configuration();
			if (r == DialogResult.Yes)
				TransmitConfig();
		}

		private void MnuTransmitConfigClick(object sender, System.EventArgs e)
		{
			TransmitConfig();
		}

		private void MnuRequestConfigClick(object sender, System.EventArgs e)
		{
			RqstConfig();
		}

		/// <summary>
		/// The flag is global, so switching the view rebuilds both panes.
		/// </summary>
		private void ChkCompressedCheckedChanged(object sender, System.EventArgs e)
		{
			Consts.Instance.CompressedView = this.chkCompressed.Checked;

			RenderP3Items(m_P3Top);
			RenderP3Items(m_P3Bottom);
		}

		private void MnuEditPatternConfigurationClick(object sender, System.EventArgs e)
		{
			DialogResult r = EditP3Pattern();
			if (r == DialogResult.Yes)
				TransmitSelectedP3Item();
		}

		private void MnuEditPartPlaylistsConfigurationClick(object sender, System.EventArgs e)
		{
			DialogResult r = EditP3PartsPlaylists();
			if (r == DialogResult.Yes)
				TransmitSelectedP3Item();
		}


		#region Automated_Messaging_Routines



		private void MnuConvertAuxClick(object sender, System.EventArgs e)
		{
			ConvertAux();
		}


		#endregion

		/// <summary>
		/// Applies the drum selector's note and velocity to the selected track's patterns.
		/// </summary>
		private void MnuDrumSelectClick(object sender, System.EventArgs e)
		{
			SetTrackToNote();
		}
	}


}
