/*
 * Edits the settings of one P3Pattern in a dialog. The caller assigns Pattern, and on Load the
 * form writes the pattern's decoded bytes as hex into a hidden debug box, then copies each setting
 * into text, check and combo controls. Each Aux check box switches its combo between a MIDI
 * controller value list and the sorted P3AuxEvent list, and the combo's selection fills the
 * matching description label in the format for that mode. Save and Save + TX both copy the
 * controls back into the pattern with SaveData and close; they differ only in the DialogResult
 * their buttons return, and Cancel closes without writing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using P3Tools.P3;
using P3Tools.Misc;

namespace P3Tools
{
	public class frmEditPatternConfiguration : Form
	{
		private GroupBox groupBox2;
		private ComboBox cboLimitBehaveNote;
		private GroupBox groupBox8;
		private CheckBox chkAuxDAccDisconnect;
		private GroupBox groupBox6;
		private GroupBox groupBox5;
		private GroupBox groupBox4;
		private GroupBox groupBox3;
		private Label lblAuxADesc;
		private GroupBox groupBox1;
		private ComboBox cboAuxD;
		private ComboBox cboAuxC;
		private ComboBox cboAuxB;
		private ComboBox cboAuxA;
		private ComboBox cboResultBehaveNote;
		private ComboBox cboTimebase;
		private ComboBox cboResultBehaveVelocity;
		private ComboBox cboDirection;
		private Label lblAuxCDesc;
		private Label label3;
		private Label label2;
		private Label label1;
		private Label label7;
		private Label label6;
		private Label label5;
		private Label label4;
		private Label label9;
		private ComboBox cboLimitBehaveAuxD;
		private Button btnSaveAndTx;
		private Label label12;
		private Label label13;
		private Label label10;
		private Label label11;
		private GroupBox Misc;
		private ComboBox cboLimitBehaveVelocity;
		private Button btnSave;
		private Label label8;
		private TextBox txtName;
		private Label lblAuxDDesc;
		private ComboBox cboResultBehaveAuxD;
		private CheckBox chkResetOnPatternSelect;
		private GroupBox groupBox7;
		private TextBox txtDebug;
		private Label lblAuxBDesc;
		private CheckBox chkAuxA;
		private ComboBox cboLimitNote;
		private CheckBox chkAuxC;
		private CheckBox chkAuxB;
		private ComboBox cboLaststep;
		private CheckBox chkAuxD;
		private ComboBox cboLimitVelocity;
		private Button btnCancel;
		private ComboBox cboLimitAuxD;
		
		/// <summary>
		/// Pattern being edited. It must be assigned through Pattern before the form loads, because
		/// DumpData reads it outside any try block.
		/// </summary>
		P3Pattern m_Pattern = null;
		
		public frmEditPatternConfiguration()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Builds the layout. btnSave returns OK, btnSaveAndTx returns Yes and btnCancel returns
		/// Cancel as the dialog result, and Esc maps to btnCancel through CancelButton.
		/// </summary>
		private void InitializeComponent() {
			this.cboLimitAuxD = new System.Windows.Forms.ComboBox();
			this.lblAuxCDesc = new System.Windows.Forms.Label();
			this.cboAuxC = new System.Windows.Forms.ComboBox();
			this.chkAuxC = new System.Windows.Forms.CheckBox();
			this.cboLimitVelocity = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.lblAuxADesc = new System.Windows.Forms.Label();
			this.cboDirection = new System.Windows.Forms.ComboBox();
			this.cboAuxA = new System.Windows.Forms.ComboBox();
			this.chkAuxA = new System.Windows.Forms.CheckBox();
			this.cboResultBehaveVelocity = new System.Windows.Forms.ComboBox();
			this.lblAuxBDesc = new System.Windows.Forms.Label();
			this.cboTimebase = new System.Windows.Forms.ComboBox();
			this.txtDebug = new System.Windows.Forms.TextBox();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.chkResetOnPatternSelect = new System.Windows.Forms.CheckBox();
			this.cboResultBehaveAuxD = new System.Windows.Forms.ComboBox();
			this.lblAuxDDesc = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.cboResultBehaveNote = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.cboLimitBehaveVelocity = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.Misc = new System.Windows.Forms.GroupBox();
			this.label11 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.btnSaveAndTx = new System.Windows.Forms.Button();
			this.cboLimitBehaveAuxD = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.chkAuxD = new System.Windows.Forms.CheckBox();
			this.cboAuxD = new System.Windows.Forms.ComboBox();
			this.chkAuxB = new System.Windows.Forms.CheckBox();
			this.cboAuxB = new System.Windows.Forms.ComboBox();
			this.cboLaststep = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.chkAuxDAccDisconnect = new System.Windows.Forms.CheckBox();
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.cboLimitBehaveNote = new System.Windows.Forms.ComboBox();
			this.cboLimitNote = new System.Windows.Forms.ComboBox();
			this.Misc.SuspendLayout();
			this.groupBox7.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox8.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			
			// cboLimitAuxD
			
			this.cboLimitAuxD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLimitAuxD.Location = new System.Drawing.Point(104, 12);
			this.cboLimitAuxD.Name = "cboLimitAuxD";
			this.cboLimitAuxD.Size = new System.Drawing.Size(160, 21);
			this.cboLimitAuxD.TabIndex = 142;
			
			// lblAuxCDesc
			
			this.lblAuxCDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblAuxCDesc.Location = new System.Drawing.Point(8, 42);
			this.lblAuxCDesc.Name = "lblAuxCDesc";
			this.lblAuxCDesc.Size = new System.Drawing.Size(440, 32);
			this.lblAuxCDesc.TabIndex = 55;
			
			// cboAuxC
			
			this.cboAuxC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAuxC.Location = new System.Drawing.Point(80, 18);
			this.cboAuxC.Name = "cboAuxC";
			this.cboAuxC.Size = new System.Drawing.Size(368, 21);
			this.cboAuxC.TabIndex = 54;
			this.cboAuxC.SelectedIndexChanged += new System.EventHandler(this.CboAuxCSelectedIndexChanged);
			
			// chkAuxC
			
			this.chkAuxC.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkAuxC.Location = new System.Drawing.Point(8, 18);
			this.chkAuxC.Name = "chkAuxC";
			this.chkAuxC.Size = new System.Drawing.Size(56, 15);
			this.chkAuxC.TabIndex = 52;
			this.chkAuxC.Text = "Event";
			this.chkAuxC.CheckedChanged += new System.EventHandler(this.ChkAuxCCheckedChanged);
			
			// cboLimitVelocity
			
			this.cboLimitVelocity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLimitVelocity.Location = new System.Drawing.Point(104, 12);
			this.cboLimitVelocity.Name = "cboLimitVelocity";
			this.cboLimitVelocity.Size = new System.Drawing.Size(160, 21);
			this.cboLimitVelocity.TabIndex = 132;
			
			// label6
			
			this.label6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label6.Location = new System.Drawing.Point(8, 30);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 12);
			this.label6.TabIndex = 185;
			this.label6.Text = "Limit Behaviour";
			
			// lblAuxADesc
			
			this.lblAuxADesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblAuxADesc.Location = new System.Drawing.Point(8, 42);
			this.lblAuxADesc.Name = "lblAuxADesc";
			this.lblAuxADesc.Size = new System.Drawing.Size(440, 32);
			this.lblAuxADesc.TabIndex = 35;
			
			// cboDirection
			
			this.cboDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDirection.Location = new System.Drawing.Point(240, 45);
			this.cboDirection.Name = "cboDirection";
			this.cboDirection.Size = new System.Drawing.Size(208, 21);
			this.cboDirection.TabIndex = 16;
			
			// cboAuxA
			
			this.cboAuxA.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAuxA.Location = new System.Drawing.Point(80, 18);
			this.cboAuxA.Name = "cboAuxA";
			this.cboAuxA.Size = new System.Drawing.Size(368, 21);
			this.cboAuxA.TabIndex = 34;
			this.cboAuxA.SelectedIndexChanged += new System.EventHandler(this.CboAuxASelectedIndexChanged);
			
			// chkAuxA
			
			this.chkAuxA.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkAuxA.Location = new System.Drawing.Point(8, 18);
			this.chkAuxA.Name = "chkAuxA";
			this.chkAuxA.Size = new System.Drawing.Size(56, 15);
			this.chkAuxA.TabIndex = 32;
			this.chkAuxA.Text = "Event";
			this.chkAuxA.CheckedChanged += new System.EventHandler(this.ChkAuxACheckedChanged);
			
			// cboResultBehaveVelocity
			
			this.cboResultBehaveVelocity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboResultBehaveVelocity.Location = new System.Drawing.Point(104, 47);
			this.cboResultBehaveVelocity.Name = "cboResultBehaveVelocity";
			this.cboResultBehaveVelocity.Size = new System.Drawing.Size(160, 21);
			this.cboResultBehaveVelocity.TabIndex = 134;
			
			// lblAuxBDesc
			
			this.lblAuxBDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblAuxBDesc.Location = new System.Drawing.Point(8, 42);
			this.lblAuxBDesc.Name = "lblAuxBDesc";
			this.lblAuxBDesc.Size = new System.Drawing.Size(440, 32);
			this.lblAuxBDesc.TabIndex = 45;
			
			// cboTimebase
			
			this.cboTimebase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTimebase.Location = new System.Drawing.Point(80, 45);
			this.cboTimebase.Name = "cboTimebase";
			this.cboTimebase.Size = new System.Drawing.Size(72, 21);
			this.cboTimebase.TabIndex = 14;
			
			// txtDebug
			
			this.txtDebug.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDebug.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtDebug.Location = new System.Drawing.Point(8, 428);
			this.txtDebug.Multiline = true;
			this.txtDebug.Name = "txtDebug";
			this.txtDebug.Size = new System.Drawing.Size(456, 36);
			this.txtDebug.TabIndex = 210;
			this.txtDebug.Text = "";
			this.txtDebug.Visible = false;
			
			// groupBox7
			
			this.groupBox7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox7.Controls.Add(this.cboResultBehaveAuxD);
			this.groupBox7.Controls.Add(this.label8);
			this.groupBox7.Controls.Add(this.cboLimitBehaveAuxD);
			this.groupBox7.Controls.Add(this.label9);
			this.groupBox7.Controls.Add(this.label10);
			this.groupBox7.Controls.Add(this.cboLimitAuxD);
			this.groupBox7.Location = new System.Drawing.Point(472, 256);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size(272, 83);
			this.groupBox7.TabIndex = 140;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "AuxD Accumulator";
			
			// chkResetOnPatternSelect
			
			this.chkResetOnPatternSelect.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkResetOnPatternSelect.Location = new System.Drawing.Point(8, 18);
			this.chkResetOnPatternSelect.Name = "chkResetOnPatternSelect";
			this.chkResetOnPatternSelect.Size = new System.Drawing.Size(184, 15);
			this.chkResetOnPatternSelect.TabIndex = 92;
			this.chkResetOnPatternSelect.Text = "Reset On Pattern Select";
			
			// cboResultBehaveAuxD
			
			this.cboResultBehaveAuxD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboResultBehaveAuxD.Location = new System.Drawing.Point(104, 47);
			this.cboResultBehaveAuxD.Name = "cboResultBehaveAuxD";
			this.cboResultBehaveAuxD.Size = new System.Drawing.Size(160, 21);
			this.cboResultBehaveAuxD.TabIndex = 146;
			
			// lblAuxDDesc
			
			this.lblAuxDDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblAuxDDesc.Location = new System.Drawing.Point(8, 42);
			this.lblAuxDDesc.Name = "lblAuxDDesc";
			this.lblAuxDDesc.Size = new System.Drawing.Size(440, 32);
			this.lblAuxDDesc.TabIndex = 65;
			
			// txtName
			
			this.txtName.Location = new System.Drawing.Point(80, 19);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(368, 20);
			this.txtName.TabIndex = 12;
			this.txtName.Text = "";
			
			// cboResultBehaveNote
			
			this.cboResultBehaveNote.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboResultBehaveNote.Location = new System.Drawing.Point(104, 47);
			this.cboResultBehaveNote.Name = "cboResultBehaveNote";
			this.cboResultBehaveNote.Size = new System.Drawing.Size(160, 21);
			this.cboResultBehaveNote.TabIndex = 126;
			
			// label5
			
			this.label5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label5.Location = new System.Drawing.Point(8, 47);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(96, 12);
			this.label5.TabIndex = 187;
			this.label5.Text = "Result Behaviour";
			
			// label8
			
			this.label8.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label8.Location = new System.Drawing.Point(8, 47);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(96, 12);
			this.label8.TabIndex = 187;
			this.label8.Text = "Result Behaviour";
			
			// btnSave
			
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnSave.Location = new System.Drawing.Point(568, 436);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(80, 19);
			this.btnSave.TabIndex = 202;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.BtnSaveClick);
			
			// cboLimitBehaveVelocity
			
			this.cboLimitBehaveVelocity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLimitBehaveVelocity.Location = new System.Drawing.Point(104, 30);
			this.cboLimitBehaveVelocity.Name = "cboLimitBehaveVelocity";
			this.cboLimitBehaveVelocity.Size = new System.Drawing.Size(160, 21);
			this.cboLimitBehaveVelocity.TabIndex = 134;
			
			// label7
			
			this.label7.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label7.Location = new System.Drawing.Point(8, 12);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(56, 12);
			this.label7.TabIndex = 184;
			this.label7.Text = "Limit";
			
			// Misc
			
			this.Misc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.Misc.Controls.Add(this.cboLaststep);
			this.Misc.Controls.Add(this.cboDirection);
			this.Misc.Controls.Add(this.cboTimebase);
			this.Misc.Controls.Add(this.label13);
			this.Misc.Controls.Add(this.label12);
			this.Misc.Controls.Add(this.label11);
			this.Misc.Controls.Add(this.txtName);
			this.Misc.Controls.Add(this.label1);
			this.Misc.Location = new System.Drawing.Point(8, 8);
			this.Misc.Name = "Misc";
			this.Misc.Size = new System.Drawing.Size(736, 71);
			this.Misc.TabIndex = 10;
			this.Misc.TabStop = false;
			this.Misc.Text = "Misc";
			
			// label11
			
			this.label11.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label11.Location = new System.Drawing.Point(16, 45);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(56, 12);
			this.label11.TabIndex = 176;
			this.label11.Text = "Timebase";
			
			// label10
			
			this.label10.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label10.Location = new System.Drawing.Point(8, 12);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(56, 12);
			this.label10.TabIndex = 184;
			this.label10.Text = "Limit";
			
			// label13
			
			this.label13.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label13.Location = new System.Drawing.Point(472, 45);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(56, 12);
			this.label13.TabIndex = 178;
			this.label13.Text = "Last Step";
			
			// label12
			
			this.label12.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label12.Location = new System.Drawing.Point(184, 45);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(56, 12);
			this.label12.TabIndex = 177;
			this.label12.Text = "Direction";
			
			// btnSaveAndTx
			
			this.btnSaveAndTx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSaveAndTx.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnSaveAndTx.Location = new System.Drawing.Point(472, 436);
			this.btnSaveAndTx.Name = "btnSaveAndTx";
			this.btnSaveAndTx.Size = new System.Drawing.Size(80, 19);
			this.btnSaveAndTx.TabIndex = 200;
			this.btnSaveAndTx.Text = "Save + TX";
			this.btnSaveAndTx.Click += new System.EventHandler(this.BtnSaveAndTxClick);
			
			// cboLimitBehaveAuxD
			
			this.cboLimitBehaveAuxD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLimitBehaveAuxD.Location = new System.Drawing.Point(104, 30);
			this.cboLimitBehaveAuxD.Name = "cboLimitBehaveAuxD";
			this.cboLimitBehaveAuxD.Size = new System.Drawing.Size(160, 21);
			this.cboLimitBehaveAuxD.TabIndex = 144;
			
			// label9
			
			this.label9.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label9.Location = new System.Drawing.Point(8, 30);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(96, 12);
			this.label9.TabIndex = 185;
			this.label9.Text = "Limit Behaviour";
			
			// label4
			
			this.label4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label4.Location = new System.Drawing.Point(8, 47);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 12);
			this.label4.TabIndex = 187;
			this.label4.Text = "Result Behaviour";
			
			// label3
			
			this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label3.Location = new System.Drawing.Point(8, 30);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 12);
			this.label3.TabIndex = 185;
			this.label3.Text = "Limit Behaviour";
			
			// label1
			
			this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label1.Location = new System.Drawing.Point(16, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 12);
			this.label1.TabIndex = 175;
			this.label1.Text = "Name";
			
			// label2
			
			this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label2.Location = new System.Drawing.Point(8, 12);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 12);
			this.label2.TabIndex = 184;
			this.label2.Text = "Limit";
			
			// btnCancel
			
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(664, 436);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 19);
			this.btnCancel.TabIndex = 204;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
			
			// chkAuxD
			
			this.chkAuxD.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkAuxD.Location = new System.Drawing.Point(8, 18);
			this.chkAuxD.Name = "chkAuxD";
			this.chkAuxD.Size = new System.Drawing.Size(56, 15);
			this.chkAuxD.TabIndex = 62;
			this.chkAuxD.Text = "Event";
			this.chkAuxD.CheckedChanged += new System.EventHandler(this.ChkAuxDCheckedChanged);
			
			// cboAuxD
			
			this.cboAuxD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAuxD.Location = new System.Drawing.Point(80, 18);
			this.cboAuxD.Name = "cboAuxD";
			this.cboAuxD.Size = new System.Drawing.Size(368, 21);
			this.cboAuxD.TabIndex = 64;
			this.cboAuxD.SelectedIndexChanged += new System.EventHandler(this.CboAuxDSelectedIndexChanged);
			
			// chkAuxB
			
			this.chkAuxB.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkAuxB.Location = new System.Drawing.Point(8, 18);
			this.chkAuxB.Name = "chkAuxB";
			this.chkAuxB.Size = new System.Drawing.Size(56, 15);
			this.chkAuxB.TabIndex = 42;
			this.chkAuxB.Text = "Event";
			this.chkAuxB.CheckedChanged += new System.EventHandler(this.ChkAuxBCheckedChanged);
			
			// cboAuxB
			
			this.cboAuxB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAuxB.Location = new System.Drawing.Point(80, 18);
			this.cboAuxB.Name = "cboAuxB";
			this.cboAuxB.Size = new System.Drawing.Size(368, 21);
			this.cboAuxB.TabIndex = 44;
			this.cboAuxB.SelectedIndexChanged += new System.EventHandler(this.CboAuxBSelectedIndexChanged);
			
			// cboLaststep
			
			this.cboLaststep.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLaststep.Location = new System.Drawing.Point(528, 45);
			this.cboLaststep.Name = "cboLaststep";
			this.cboLaststep.Size = new System.Drawing.Size(72, 21);
			this.cboLaststep.TabIndex = 18;
			
			// groupBox1
			
			this.groupBox1.Controls.Add(this.lblAuxADesc);
			this.groupBox1.Controls.Add(this.chkAuxA);
			this.groupBox1.Controls.Add(this.cboAuxA);
			this.groupBox1.Location = new System.Drawing.Point(8, 80);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(456, 83);
			this.groupBox1.TabIndex = 30;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Aux A";
			
			// groupBox2
			
			this.groupBox2.Controls.Add(this.lblAuxBDesc);
			this.groupBox2.Controls.Add(this.chkAuxB);
			this.groupBox2.Controls.Add(this.cboAuxB);
			this.groupBox2.Location = new System.Drawing.Point(8, 168);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(456, 83);
			this.groupBox2.TabIndex = 40;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Aux B";
			
			// groupBox3
			
			this.groupBox3.Controls.Add(this.lblAuxCDesc);
			this.groupBox3.Controls.Add(this.chkAuxC);
			this.groupBox3.Controls.Add(this.cboAuxC);
			this.groupBox3.Location = new System.Drawing.Point(8, 256);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(456, 83);
			this.groupBox3.TabIndex = 50;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Aux C";
			
			// groupBox4
			
			this.groupBox4.Controls.Add(this.lblAuxDDesc);
			this.groupBox4.Controls.Add(this.chkAuxD);
			this.groupBox4.Controls.Add(this.cboAuxD);
			this.groupBox4.Location = new System.Drawing.Point(8, 344);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(456, 83);
			this.groupBox4.TabIndex = 60;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Aux D";
			
			// groupBox5
			
			this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox5.Controls.Add(this.cboResultBehaveNote);
			this.groupBox5.Controls.Add(this.label4);
			this.groupBox5.Controls.Add(this.cboLimitBehaveNote);
			this.groupBox5.Controls.Add(this.label3);
			this.groupBox5.Controls.Add(this.label2);
			this.groupBox5.Controls.Add(this.cboLimitNote);
			this.groupBox5.Location = new System.Drawing.Point(472, 80);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(272, 83);
			this.groupBox5.TabIndex = 120;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Note Accumulator";
			
			// groupBox6
			
			this.groupBox6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox6.Controls.Add(this.cboResultBehaveVelocity);
			this.groupBox6.Controls.Add(this.label5);
			this.groupBox6.Controls.Add(this.cboLimitBehaveVelocity);
			this.groupBox6.Controls.Add(this.label6);
			this.groupBox6.Controls.Add(this.label7);
			this.groupBox6.Controls.Add(this.cboLimitVelocity);
			this.groupBox6.Location = new System.Drawing.Point(472, 168);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(272, 83);
			this.groupBox6.TabIndex = 130;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Velocity Accumulator";
			
			// chkAuxDAccDisconnect
			
			this.chkAuxDAccDisconnect.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkAuxDAccDisconnect.Location = new System.Drawing.Point(8, 36);
			this.chkAuxDAccDisconnect.Name = "chkAuxDAccDisconnect";
			this.chkAuxDAccDisconnect.Size = new System.Drawing.Size(184, 16);
			this.chkAuxDAccDisconnect.TabIndex = 94;
			this.chkAuxDAccDisconnect.Text = "Aux D Accumulator Disconnect";
			
			// groupBox8
			
			this.groupBox8.Controls.Add(this.chkAuxDAccDisconnect);
			this.groupBox8.Controls.Add(this.chkResetOnPatternSelect);
			this.groupBox8.Location = new System.Drawing.Point(472, 344);
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Size = new System.Drawing.Size(272, 83);
			this.groupBox8.TabIndex = 90;
			this.groupBox8.TabStop = false;
			this.groupBox8.Text = "Accumulator Options";
			
			// cboLimitBehaveNote
			
			this.cboLimitBehaveNote.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLimitBehaveNote.Location = new System.Drawing.Point(104, 30);
			this.cboLimitBehaveNote.Name = "cboLimitBehaveNote";
			this.cboLimitBehaveNote.Size = new System.Drawing.Size(160, 21);
			this.cboLimitBehaveNote.TabIndex = 124;
			
			// cboLimitNote
			
			this.cboLimitNote.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLimitNote.Location = new System.Drawing.Point(104, 12);
			this.cboLimitNote.Name = "cboLimitNote";
			this.cboLimitNote.Size = new System.Drawing.Size(160, 21);
			this.cboLimitNote.TabIndex = 122;
			// 
			// frmEditPatternConfiguration
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(754, 466);
			this.Controls.Add(this.Misc);
			this.Controls.Add(this.groupBox8);
			this.Controls.Add(this.groupBox7);
			this.Controls.Add(this.groupBox6);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnSaveAndTx);
			this.Controls.Add(this.txtDebug);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "frmEditPatternConfiguration";
			this.Text = "Edit Pattern Configuration";
			this.Load += new System.EventHandler(this.FrmEditPatternConfigurationLoad);
			this.Misc.ResumeLayout(false);
			this.groupBox7.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox8.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// Write-only; the form keeps the assigned pattern, and SaveData writes the edited values
		/// into it.
		/// </summary>
		public P3Pattern Pattern {
			set { m_Pattern = (P3Pattern)value; }
		}

		/// <summary>
		/// DumpData runs first and outside RenderData's try block, so an unassigned pattern fails
		/// here before any control is filled.
		/// </summary>
		void FrmEditPatternConfigurationLoad(object sender, EventArgs e) {
			DumpData();
			RenderData();
		}
		void BtnCancelClick(object sender, EventArgs e) {
			Close();
		}

		void BtnSaveClick(object sender, EventArgs e) {
			SaveData();
			Close();
		}
		/// <summary>
		/// Same work as BtnSaveClick; the caller tells the two apart only by the Yes dialog result
		/// set on this button.
		/// </summary>
		void BtnSaveAndTxClick(object sender, EventArgs e) {
			SaveData();
			Close();
		}
		/// <summary>
		/// Refills the combo for the new mode and selects the value stored in the pattern, so a
		/// selection made in the other mode is not carried over.
		/// </summary>
		void ChkAuxACheckedChanged(object sender, EventArgs e) {
			// The combo is refilled, because controller numbers and event Ids are different lists.
			if (!chkAuxA.Checked)
				ScreenUtilities.FillCombo(cboAuxA, ScreenUtilities.Instance.MidiCtrlValuesDescriptionList, (int)m_Pattern.AuxAValue);
			else
				SetAuxEvents(cboAuxA, m_Pattern.AuxAValue);
		}
		void ChkAuxBCheckedChanged(object sender, EventArgs e) {
			if (!chkAuxB.Checked)
				ScreenUtilities.FillCombo(cboAuxB, ScreenUtilities.Instance.MidiCtrlValuesDescriptionList, (int)m_Pattern.AuxBValue);
			else
				SetAuxEvents(cboAuxB, m_Pattern.AuxBValue);
		}
		void ChkAuxCCheckedChanged(object sender, EventArgs e) {
			if (!chkAuxC.Checked)
				ScreenUtilities.FillCombo(cboAuxC, ScreenUtilities.Instance.MidiCtrlValuesDescriptionList, (int)m_Pattern.AuxCValue);
			else
				SetAuxEvents(cboAuxC, m_Pattern.AuxCValue);
		}
		void ChkAuxDCheckedChanged(object sender, EventArgs e) {
			if (!chkAuxD.Checked)
				ScreenUtilities.FillCombo(cboAuxD, ScreenUtilities.Instance.MidiCtrlValuesDescriptionList, (int)m_Pattern.AuxDValue);
			else
				SetAuxEvents(cboAuxD, m_Pattern.AuxDValue);
		}
		/// <summary>
		/// Chooses the label format from the check box, so the check must already be in its new
		/// state when the combo is refilled, as RenderData and the CheckedChanged handlers ensure.
		/// </summary>
		void CboAuxASelectedIndexChanged(object sender, EventArgs e) {
			if (chkAuxA.Checked)
				lblAuxADesc.Text = DescriptionAndRange(cboAuxA);
			else
				lblAuxADesc.Text = MidiController(cboAuxA);
		}
		void CboAuxBSelectedIndexChanged(object sender, EventArgs e) {
			if (chkAuxB.Checked)
				lblAuxBDesc.Text = DescriptionAndRange(cboAuxB);
			else
				lblAuxBDesc.Text = MidiController(cboAuxB);
		}
		void CboAuxCSelectedIndexChanged(object sender, EventArgs e) {
			if (chkAuxC.Checked)
				lblAuxCDesc.Text = DescriptionAndRange(cboAuxC);
			else
				lblAuxCDesc.Text = MidiController(cboAuxC);
		}
		void CboAuxDSelectedIndexChanged(object sender, EventArgs e) {
			if (chkAuxD.Checked)
				lblAuxDDesc.Text = DescriptionAndRange(cboAuxD);
			else
				lblAuxDDesc.Text = MidiController(cboAuxD);
		}

		// Useful functions
		void DumpData() {
			txtDebug.Text = "";
			string s = "";
			int c = 0;
			// Bytes are written 16 per row, each full row preceded by CRLF. For 3 bytes 0A 1B 2C
			// the count never reaches 16 and the final append gives "0A 1B 2C"; for 20 bytes the
			// result is CRLF, 16 bytes, CRLF, 4 bytes.
			foreach (byte b in m_Pattern.DecodedDataBytes) {
				s = s + " " + b.ToString("X2");
				// Trim only drops the leading space added before the first byte of a row.
				s = s.Trim();
				c++;
				if (c == 16) {
					txtDebug.Text += "\r\n" + s;
					c = 0;
					s = "";
				}
			}
			if (txtDebug.Text != "")
				txtDebug.Text += "\r\n";
			txtDebug.Text += s;
			s = "";
			c = 0;
		}
		
		void RenderData() {
			// Any exception ends rendering at that point and is discarded, so the controls after
			// the failing one keep their previous contents.
			try {
				// MaxLength limits what the user types; assigning Text below is not cut to it.
				txtName.MaxLength = 64;
				txtName.Text = m_Pattern.Name;

				ScreenUtilities.FillCombo(cboTimebase, ScreenUtilities.Instance.TimeBaseDescriptionList, (int)m_Pattern.Timebase);
				ScreenUtilities.FillCombo(cboDirection, ScreenUtilities.Instance.DirectionDescriptionList, (int)m_Pattern.Direction);
				ScreenUtilities.FillCombo(cboLaststep, ScreenUtilities.Instance.LastStepDescriptionList, (int)m_Pattern.LastStep);
	
				// Checked is set before the combo is filled, so the SelectedIndexChanged handler
				// formats the label for the right mode. If the value changes, CheckedChanged has
				// already filled the combo once and the fill below repeats it.
				chkAuxA.Checked = m_Pattern.AuxAIsEvent;
				if (!chkAuxA.Checked)
					ScreenUtilities.FillCombo(cboAuxA, ScreenUtilities.Instance.MidiCtrlValuesDescriptionList, (int)m_Pattern.AuxAValue);
				else
					SetAuxEvents(cboAuxA, m_Pattern.AuxAValue);

				chkAuxB.Checked = m_Pattern.AuxBIsEvent;
				if (!chkAuxB.Checked)
					ScreenUtilities.FillCombo(cboAuxB, ScreenUtilities.Instance.MidiCtrlValuesDescriptionList, (int)m_Pattern.AuxBValue);
				else
					SetAuxEvents(cboAuxB, m_Pattern.AuxBValue);
	
				chkAuxC.Checked = m_Pattern.AuxCIsEvent;
				if (!chkAuxC.Checked)
					ScreenUtilities.FillCombo(cboAuxC, ScreenUtilities.Instance.MidiCtrlValuesDescriptionList, (int)m_Pattern.AuxCValue);
				else
					SetAuxEvents(cboAuxC, m_Pattern.AuxCValue);
	
				chkAuxD.Checked = m_Pattern.AuxDIsEvent;
				if (!chkAuxD.Checked)
					ScreenUtilities.FillCombo(cboAuxD, ScreenUtilities.Instance.MidiCtrlValuesDescriptionList, (int)m_Pattern.AuxDValue);
				else
					SetAuxEvents(cboAuxD, m_Pattern.AuxDValue);
	
				chkResetOnPatternSelect.Checked = m_Pattern.ResetOnPatternSelect;
				chkAuxDAccDisconnect.Checked = m_Pattern.AuxDAccDisconnect;
				// Limits use the 0..127 value list, while the behaviour combos get the enum value
				// cast to int as their selection.
				ScreenUtilities.FillCombo(cboLimitNote, ScreenUtilities.Instance.Values0To127DescriptionList, (int)m_Pattern.NoteAccLimit);
				ScreenUtilities.FillCombo(cboLimitVelocity, ScreenUtilities.Instance.Values0To127DescriptionList, (int)m_Pattern.VelocityAccLimit);
				ScreenUtilities.FillCombo(cboLimitAuxD, ScreenUtilities.Instance.Values0To127DescriptionList, (int)m_Pattern.AuxDAccLimit);
				ScreenUtilities.FillCombo(cboLimitBehaveNote, ScreenUtilities.Instance.AccLimitBehaviourDescriptionList, (int)m_Pattern.NoteAccLimitBehave);
				ScreenUtilities.FillCombo(cboLimitBehaveVelocity, ScreenUtilities.Instance.AccLimitBehaviourDescriptionList, (int)m_Pattern.VelocityAccLimitBehave);
				ScreenUtilities.FillCombo(cboLimitBehaveAuxD, ScreenUtilities.Instance.AccLimitBehaviourDescriptionList, (int)m_Pattern.AuxDAccLimitBehave);
				ScreenUtilities.FillCombo(cboResultBehaveNote, ScreenUtilities.Instance.AccResultBehaviourDescriptionList, (int)m_Pattern.NoteAccResultBehave);
				ScreenUtilities.FillCombo(cboResultBehaveVelocity, ScreenUtilities.Instance.AccResultBehaviourDescriptionList, (int)m_Pattern.VelocityAccResultBehave);
				ScreenUtilities.FillCombo(cboResultBehaveAuxD, ScreenUtilities.Instance.AccResultBehaviourDescriptionList, (int)m_Pattern.AuxDAccResultBehave);
			} catch {}
		}
		void SaveData() {
			m_Pattern.Name = txtName.Text;

			// Selections are read back as ints and cast to byte, keeping only the low 8 bits.
			m_Pattern.Timebase = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboTimebase);
			m_Pattern.Direction = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboDirection);
			m_Pattern.LastStep = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboLaststep);

			m_Pattern.ResetOnPatternSelect = chkResetOnPatternSelect.Checked;
			m_Pattern.AuxDAccDisconnect = chkAuxDAccDisconnect.Checked;

			// In event mode the stored value is the selected P3AuxEvent's Id, not its position,
			// because the event list is sorted. In controller mode the selected item's int value
			// is used.
			m_Pattern.AuxAIsEvent = chkAuxA.Checked;
			if (!chkAuxA.Checked)
				m_Pattern.AuxAValue = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboAuxA);
			else {
				P3AuxEvent a = (P3AuxEvent)cboAuxA.Items[cboAuxA.SelectedIndex];
				m_Pattern.AuxAValue = a.Id;
			}
			m_Pattern.AuxBIsEvent = chkAuxB.Checked;
			if (!chkAuxB.Checked)
				m_Pattern.AuxBValue = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboAuxB);
			else {
				P3AuxEvent b = (P3AuxEvent)cboAuxB.Items[cboAuxB.SelectedIndex];
				m_Pattern.AuxBValue = b.Id;
			}
			m_Pattern.AuxCIsEvent = chkAuxC.Checked;
			if (!chkAuxC.Checked)
				m_Pattern.AuxCValue = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboAuxC);
			else {
				P3AuxEvent c = (P3AuxEvent)cboAuxC.Items[cboAuxC.SelectedIndex];
				m_Pattern.AuxCValue = c.Id;
			}
			m_Pattern.AuxDIsEvent = chkAuxD.Checked;
			if (!chkAuxD.Checked)
				m_Pattern.AuxDValue = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboAuxD);
			else {
				P3AuxEvent d = (P3AuxEvent)cboAuxD.Items[cboAuxD.SelectedIndex];
				m_Pattern.AuxDValue = d.Id;
			}
			m_Pattern.NoteAccLimit = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboLimitNote);
			m_Pattern.VelocityAccLimit = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboLimitVelocity);
			m_Pattern.AuxDAccLimit = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboLimitAuxD);
			m_Pattern.NoteAccLimitBehave = (P3Pattern.LimitBehaviour)ScreenUtilities.GetSelectedComboItemAsInt(cboLimitBehaveNote);
			m_Pattern.VelocityAccLimitBehave = (P3Pattern.LimitBehaviour)ScreenUtilities.GetSelectedComboItemAsInt(cboLimitBehaveVelocity);
			m_Pattern.AuxDAccLimitBehave = (P3Pattern.LimitBehaviour)ScreenUtilities.GetSelectedComboItemAsInt(cboLimitBehaveAuxD);
			m_Pattern.NoteAccResultBehave = (P3Pattern.ResultBehaviour)ScreenUtilities.GetSelectedComboItemAsInt(cboResultBehaveNote);
			m_Pattern.VelocityAccResultBehave = (P3Pattern.ResultBehaviour)ScreenUtilities.GetSelectedComboItemAsInt(cboResultBehaveVelocity);
			m_Pattern.AuxDAccResultBehave = (P3Pattern.ResultBehaviour)ScreenUtilities.GetSelectedComboItemAsInt(cboResultBehaveAuxD);
		}
		/// <summary>
		/// Items are sorted as they are added, so an event's position differs from its order in
		/// P3AuxEventList, and the selection is found by matching Id. The first item is the default
		/// when nothing matches, and with duplicate Ids the last match wins. Example: if Id 5 sorts
		/// to position 3, SelectedIndex ends at 3.
		/// </summary>
		void SetAuxEvents(ComboBox p_ComboBox, byte EventValue) {
			p_ComboBox.Items.Clear();
			p_ComboBox.Sorted = true;
			foreach (P3AuxEvent e in P3AuxEventList.Instance)
				p_ComboBox.Items.Add(e);
			int x = 0;
			p_ComboBox.SelectedIndex = x;
			foreach (P3AuxEvent e in p_ComboBox.Items) {
				if (e.Id == EventValue)
					p_ComboBox.SelectedIndex = x;
				x ++;
			}
		}
		/// <summary>
		/// Joins the trimmed description with a period and a bracketed range, skipping empty parts.
		/// For example, Description "Level " and Range "0-127" give "Level. [Range = 0-127]".
		/// Returns empty when nothing is selected.
		/// </summary>
		string DescriptionAndRange(ComboBox comboBox) {
			string d = "";
			if (comboBox.SelectedIndex > -1) {
				P3AuxEvent a = (P3AuxEvent)comboBox.Items[comboBox.SelectedIndex];
				if (a.Description != "")
					d = d + a.Description.Trim() + ".";
				if (a.Range != "")
					d = d + " [Range = " + a.Range.Trim() + "]";
			}
			return d;
		}
		/// <summary>
		/// Uses the selected item's ToString; an item shown as 7 gives "Midi Controller 7", and no
		/// selection gives an empty string.
		/// </summary>
		string MidiController(ComboBox comboBox) {
			string r = "";
			if (comboBox.SelectedIndex > -1)
				r = string.Format("Midi Controller {0}", comboBox.Items [comboBox.SelectedIndex]);
			return r;
		}
	}
}
