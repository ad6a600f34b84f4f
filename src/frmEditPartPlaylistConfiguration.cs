/*
 * A dialog for editing one parts-playlist object that the caller passes in through PartsPlaylists.
 * On Load it writes the object's decoded bytes as hex into a hidden text box, copies the object's
 * fields into the controls, and enables or disables the scale options. Save and Save + TX both
 * write the controls back into that same object and close. They differ only in the dialog result
 * they return, OK or Yes. Cancel closes without writing anything. mFTSRoot holds the chosen root
 * note, so the note list can be rebuilt with flat or sharp names without losing the choice.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using P3Tools.Misc;
using P3Tools.P3;

namespace P3Tools
{
	/// <summary>
	/// frmEditPartPlaylistConfiguration - A dialog for allowing the user to configure a part playlist.
	/// </summary>
	public class frmEditPartPlaylistConfiguration : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtDebug;
        private System.Windows.Forms.Label lblTranspose;
        private CheckBox chkDisplayFlats;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.TrackBar trkGbarLength;
		private System.Windows.Forms.Label lblGbarValue;
        private System.Windows.Forms.TrackBar trkTranspose;
        private System.Windows.Forms.ComboBox cboFtsScale;
        private System.Windows.Forms.GroupBox Misc;
        private System.Windows.Forms.Button btnSaveAndTx;
        private TrackBar trkChainRepeatCount;
        private Label label1;
        private ComboBox cboFtsNote;
        private Label lblChainRepeatCount;

        /// <summary>
        /// Stays null until the caller sets PartsPlaylists, and Load dereferences it.
        /// </summary>
        private P3PartsPlaylists				m_PartPlaylists = null;
        /// <summary>
        /// Root-note value shared by the load, flats toggle and note-selection handlers.
        /// </summary>
        private byte mFTSRoot = 0;

		/// <summary>
		/// Constructor for the class.
		/// </summary>
		public frmEditPartPlaylistConfiguration()
		{
			//
			// Required for Win Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Initialize Controls
		/// </summary>
		private void InitializeComponent()
		{
            this.lblChainRepeatCount = new System.Windows.Forms.Label();
            this.cboFtsNote = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.trkChainRepeatCount = new System.Windows.Forms.TrackBar();
            this.btnSaveAndTx = new System.Windows.Forms.Button();
            this.Misc = new System.Windows.Forms.GroupBox();
            this.cboFtsScale = new System.Windows.Forms.ComboBox();
            this.trkTranspose = new System.Windows.Forms.TrackBar();
            this.lblGbarValue = new System.Windows.Forms.Label();
            this.trkGbarLength = new System.Windows.Forms.TrackBar();
            this.btnSave = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkDisplayFlats = new System.Windows.Forms.CheckBox();
            this.lblTranspose = new System.Windows.Forms.Label();
            this.txtDebug = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.trkChainRepeatCount)).BeginInit();
            this.Misc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkTranspose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkGbarLength)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblChainRepeatCount
            // 
            this.lblChainRepeatCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblChainRepeatCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblChainRepeatCount.Location = new System.Drawing.Point(10, 56);
            this.lblChainRepeatCount.Name = "lblChainRepeatCount";
            this.lblChainRepeatCount.Size = new System.Drawing.Size(490, 16);
            this.lblChainRepeatCount.TabIndex = 219;
            this.lblChainRepeatCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cboFtsNote
            // 
            this.cboFtsNote.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFtsNote.Location = new System.Drawing.Point(120, 24);
            this.cboFtsNote.Name = "cboFtsNote";
            this.cboFtsNote.Size = new System.Drawing.Size(64, 21);
            this.cboFtsNote.TabIndex = 217;
            this.cboFtsNote.SelectedIndexChanged += new System.EventHandler(this.CboFtsNoteSelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Location = new System.Drawing.Point(16, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 12);
            this.label1.TabIndex = 175;
            this.label1.Text = "Name";
            // 
            // trkChainRepeatCount
            // 
            this.trkChainRepeatCount.AutoSize = false;
            this.trkChainRepeatCount.Dock = System.Windows.Forms.DockStyle.Top;
            this.trkChainRepeatCount.LargeChange = 4;
            this.trkChainRepeatCount.Location = new System.Drawing.Point(3, 16);
            this.trkChainRepeatCount.Maximum = 128;
            this.trkChainRepeatCount.Minimum = 1;
            this.trkChainRepeatCount.Name = "trkChainRepeatCount";
            this.trkChainRepeatCount.Size = new System.Drawing.Size(506, 48);
            this.trkChainRepeatCount.TabIndex = 217;
            this.trkChainRepeatCount.TickFrequency = 4;
            this.trkChainRepeatCount.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trkChainRepeatCount.Value = 1;
            this.trkChainRepeatCount.Scroll += new System.EventHandler(this.TrkChainRepeatCountScroll);
            // 
            // btnSaveAndTx
            // 
            this.btnSaveAndTx.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.btnSaveAndTx.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnSaveAndTx.Location = new System.Drawing.Point(248, 380);
            this.btnSaveAndTx.Name = "btnSaveAndTx";
            this.btnSaveAndTx.Size = new System.Drawing.Size(80, 19);
            this.btnSaveAndTx.TabIndex = 211;
            this.btnSaveAndTx.Text = "Save + TX";
            this.btnSaveAndTx.Click += new System.EventHandler(this.BtnSaveAndTxClick);
            // 
            // Misc
            // 
            this.Misc.Controls.Add(this.txtName);
            this.Misc.Controls.Add(this.label1);
            this.Misc.Location = new System.Drawing.Point(8, 6);
            this.Misc.Name = "Misc";
            this.Misc.Size = new System.Drawing.Size(512, 58);
            this.Misc.TabIndex = 215;
            this.Misc.TabStop = false;
            this.Misc.Text = "Misc";
            // 
            // cboFtsScale
            // 
            this.cboFtsScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFtsScale.Location = new System.Drawing.Point(192, 24);
            this.cboFtsScale.Name = "cboFtsScale";
            this.cboFtsScale.Size = new System.Drawing.Size(208, 21);
            this.cboFtsScale.TabIndex = 218;
            this.cboFtsScale.SelectedIndexChanged += new System.EventHandler(this.CboFtsScaleSelectedIndexChanged);
            // 
            // trkTranspose
            // 
            this.trkTranspose.AutoSize = false;
            this.trkTranspose.Dock = System.Windows.Forms.DockStyle.Top;
            this.trkTranspose.LargeChange = 4;
            this.trkTranspose.Location = new System.Drawing.Point(3, 16);
            this.trkTranspose.Maximum = 63;
            this.trkTranspose.Minimum = -64;
            this.trkTranspose.Name = "trkTranspose";
            this.trkTranspose.Size = new System.Drawing.Size(506, 48);
            this.trkTranspose.TabIndex = 217;
            this.trkTranspose.TickFrequency = 4;
            this.trkTranspose.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trkTranspose.Scroll += new System.EventHandler(this.TrkTransposeScroll);
            // 
            // lblGbarValue
            // 
            this.lblGbarValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblGbarValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGbarValue.Location = new System.Drawing.Point(10, 56);
            this.lblGbarValue.Name = "lblGbarValue";
            this.lblGbarValue.Size = new System.Drawing.Size(490, 16);
            this.lblGbarValue.TabIndex = 219;
            this.lblGbarValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // trkGbarLength
            // 
            this.trkGbarLength.AutoSize = false;
            this.trkGbarLength.Dock = System.Windows.Forms.DockStyle.Top;
            this.trkGbarLength.LargeChange = 8;
            this.trkGbarLength.Location = new System.Drawing.Point(3, 16);
            this.trkGbarLength.Maximum = 256;
            this.trkGbarLength.Minimum = 1;
            this.trkGbarLength.Name = "trkGbarLength";
            this.trkGbarLength.Size = new System.Drawing.Size(506, 48);
            this.trkGbarLength.TabIndex = 217;
            this.trkGbarLength.TickFrequency = 8;
            this.trkGbarLength.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trkGbarLength.Value = 1;
            this.trkGbarLength.Scroll += new System.EventHandler(this.TrkGbarLengthScroll);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(346, 380);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 19);
            this.btnSave.TabIndex = 212;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.BtnSaveClick);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblGbarValue);
            this.groupBox2.Controls.Add(this.trkGbarLength);
            this.groupBox2.Location = new System.Drawing.Point(8, 120);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(512, 80);
            this.groupBox2.TabIndex = 218;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Global Bar Length";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lblChainRepeatCount);
            this.groupBox3.Controls.Add(this.trkChainRepeatCount);
            this.groupBox3.Location = new System.Drawing.Point(8, 200);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(512, 80);
            this.groupBox3.TabIndex = 219;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Part Chain Repeat Count";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lblTranspose);
            this.groupBox4.Controls.Add(this.trkTranspose);
            this.groupBox4.Location = new System.Drawing.Point(9, 280);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(512, 80);
            this.groupBox4.TabIndex = 220;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Part Transpose";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(80, 19);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(368, 20);
            this.txtName.TabIndex = 12;
            this.txtName.Text = "";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(442, 380);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 19);
            this.btnCancel.TabIndex = 213;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cboFtsScale);
            this.groupBox1.Controls.Add(this.cboFtsNote);
            this.groupBox1.Controls.Add(this.chkDisplayFlats);
            this.groupBox1.Location = new System.Drawing.Point(8, 64);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(512, 56);
            this.groupBox1.TabIndex = 216;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Force To Scale";
            // 
            // chkDisplayFlats
            // 
            this.chkDisplayFlats.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkDisplayFlats.Location = new System.Drawing.Point(8, 24);
            this.chkDisplayFlats.Name = "chkDisplayFlats";
            this.chkDisplayFlats.Size = new System.Drawing.Size(96, 24);
            this.chkDisplayFlats.TabIndex = 221;
            this.chkDisplayFlats.Text = "Display Flats";
            this.chkDisplayFlats.CheckedChanged += new System.EventHandler(this.ChkDisplayFlatsCheckedChanged);
            // 
            // lblTranspose
            // 
            this.lblTranspose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblTranspose.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTranspose.Location = new System.Drawing.Point(10, 56);
            this.lblTranspose.Name = "lblTranspose";
            this.lblTranspose.Size = new System.Drawing.Size(490, 16);
            this.lblTranspose.TabIndex = 219;
            this.lblTranspose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtDebug
            // 
            this.txtDebug.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtDebug.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDebug.Location = new System.Drawing.Point(8, 372);
            this.txtDebug.Multiline = true;
            this.txtDebug.Name = "txtDebug";
            this.txtDebug.Size = new System.Drawing.Size(232, 36);
            this.txtDebug.TabIndex = 214;
            this.txtDebug.Text = "";
            this.txtDebug.Visible = false;
            // 
            // frmEditPartPlaylistConfiguration
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(530, 410);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Misc);
            this.Controls.Add(this.btnSaveAndTx);
            this.Controls.Add(this.txtDebug);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmEditPartPlaylistConfiguration";
            this.Text = "Edit Part/Playlist Configuration";
            this.Load += new System.EventHandler(this.FrmEditPartPlaylistConfigurationLoad);
            ((System.ComponentModel.ISupportInitialize)(this.trkChainRepeatCount)).EndInit();
            this.Misc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trkTranspose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkGbarLength)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#region Properties

        /// <summary>
        /// Write-only, and it must be set before the form is shown.
        /// </summary>
        public P3PartsPlaylists PartsPlaylists
        {
            set { m_PartPlaylists = value; }
        }
		#endregion

        
        #region Screen-Specific methods

        /// <summary>
        /// btnCancel has DialogResult.Cancel, so the caller sees Cancel and the object is left
        /// unchanged.
        /// </summary>
        private void BtnCancelClick(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This writes the same fields as Save, but the button's DialogResult.Yes lets the caller
        /// tell the two apart.
        /// </summary>
        private void BtnSaveAndTxClick(object sender, System.EventArgs e)
        {
            SaveData();
            Close();
        }

        private void BtnSaveClick(object sender, System.EventArgs e)
        {
            SaveData();
            Close();
        }

        private void FrmEditPartPlaylistConfigurationLoad(object sender, System.EventArgs e)
        {
            // The controls must be filled by RenderData before SetEnables reads the selected
            // scale.
            DumpData();
            RenderData();
            SetEnables();
        }

        /// <summary>
        /// Dumps part playlist data to the screen for debugging.
        /// </summary>
        private void DumpData()
        {
            // Writes 16 two-digit hex bytes per line. Trim drops the leading space before the
            // first byte of each line. With 20 bytes the text is a newline, then 16 bytes, then a
            // newline and the last 4. With 0 bytes it stays empty.
            txtDebug.Text = "";
            string temp = "";
            int count = 0;

            foreach(byte b in m_PartPlaylists.DecodedDataBytes)
            {
                temp += " " + b.ToString("X2");
                temp = temp.Trim();
                count++;
                if (count == 16)
                {
                    txtDebug.Text += "\r\n" + temp;
                    count = 0;
                    temp = "";
                }
            }

            // This separator is added only if at least one full line was written, so a short dump
            // of fewer than 16 bytes has no leading newline.
            if (txtDebug.Text != "")
                txtDebug.Text += "\r\n";
            txtDebug.Text += temp;
            count = 0;
            temp = "";
        }

        private void SetEnables()
        {
            // A scale value of 0 disables the root note and flats options, and any other scale
            // enables them.
            if (ScreenUtilities.GetSelectedComboItemAsInt(cboFtsScale) == 0)
            {
                cboFtsNote.Enabled = false;
                chkDisplayFlats.Enabled = false;
            }
            else
            {
                cboFtsNote.Enabled = true;
                chkDisplayFlats.Enabled = true;
            }
        }

        /// <summary>
        /// Renders part playlist data to the screen.
        /// </summary>
        private void RenderData()
        {
            // Any exception is swallowed. If a stored value lies outside a track bar's range (bar
            // length 1–256, repeat count 1–128, transpose −64 to 63), the remaining controls keep
            // their defaults.
            try
            {
                // We have to be able to support 64 character Part Playlist Names.
                txtName.MaxLength = 64;
                txtName.Text = m_PartPlaylists.Name;
                chkDisplayFlats.Checked = m_PartPlaylists.FTSDisplayFlats;
                // The root is cached before the note combo is filled, so the handler for the flats
                // toggle can reselect it later.
                mFTSRoot = m_PartPlaylists.FTSRoot;

                if (chkDisplayFlats.Checked)
                    ScreenUtilities.FillCombo(cboFtsNote, ScreenUtilities.Instance.FTSFlatRootNotesDescriptionList, ((int)mFTSRoot));
                else
                    ScreenUtilities.FillCombo(cboFtsNote, ScreenUtilities.Instance.FTSSharpRootNotesDescriptionList, ((int)mFTSRoot));

                ScreenUtilities.FillCombo(cboFtsScale, ScreenUtilities.Instance.FTSScaleLongNamesDescriptionList, ((int)m_PartPlaylists.FTSScale));
                trkGbarLength.Value = m_PartPlaylists.GlobalBarLength;
                lblGbarValue.Text = trkGbarLength.Value.ToString();
                trkChainRepeatCount.Value = m_PartPlaylists.PartChainRepeatCount;
                lblChainRepeatCount.Text = trkChainRepeatCount.Value.ToString();

                trkTranspose.Value = m_PartPlaylists.Transpose;
                lblTranspose.Text = trkTranspose.Value.ToString();
            }
            catch
            {}
        }

        /// <summary>
        /// Saves screen data into the part playlist object.
        /// </summary>
        private void SaveData()
        {
            m_PartPlaylists.Name = txtName.Text;
            m_PartPlaylists.FTSDisplayFlats = chkDisplayFlats.Checked;
            // The combo values are narrowed to bytes, matching how the root and scale were read as
            // byte values when loading.
            m_PartPlaylists.FTSRoot = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboFtsNote);
            m_PartPlaylists.FTSScale = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboFtsScale);
            m_PartPlaylists.GlobalBarLength = trkGbarLength.Value;
            m_PartPlaylists.PartChainRepeatCount = trkChainRepeatCount.Value;
            // The track bar's range of −64 to 63 fits in sbyte, so this cast cannot wrap.
            m_PartPlaylists.Transpose = (sbyte)trkTranspose.Value;
        }

        #endregion

        void CboFtsScaleSelectedIndexChanged(object sender, System.EventArgs e)
        {
            SetEnables();
        }

        void TrkGbarLengthScroll(object sender, System.EventArgs e)
        {
        	lblGbarValue.Text = trkGbarLength.Value.ToString();
        }

        void TrkChainRepeatCountScroll(object sender, System.EventArgs e)
        {
            lblChainRepeatCount.Text = trkChainRepeatCount.Value.ToString();
        }

        void TrkTransposeScroll(object sender, System.EventArgs e)
        {
            lblTranspose.Text = trkTranspose.Value.ToString();
        }

        /// <summary>
        /// Rebuilds the note list with flat or sharp names and keeps mFTSRoot selected, so the same
        /// root stays chosen and only its spelling changes.
        /// </summary>
        void ChkDisplayFlatsCheckedChanged(object sender, System.EventArgs e)
        {
            if (chkDisplayFlats.Checked)
                ScreenUtilities.FillCombo(cboFtsNote, ScreenUtilities.Instance.FTSFlatRootNotesDescriptionList, ((int)mFTSRoot));
            else
                ScreenUtilities.FillCombo(cboFtsNote, ScreenUtilities.Instance.FTSSharpRootNotesDescriptionList, ((int)mFTSRoot));
        }

        void CboFtsNoteSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Keeps mFTSRoot in step with the user's pick, so that toggling the flats option
            // afterwards preserves the new choice rather than the loaded one.
            mFTSRoot = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboFtsNote);
        }
    }
}
