/*
 * Modal picker that returns a MIDI note and velocity. The note comes either from a drum clicked in
 * a grid showing one kit per column or from a note combo box. Load fills the combos and the grid,
 * and SetEnables runs after every selection change, so the save buttons are enabled only when the
 * chosen source and a velocity are both set. The save buttons call SaveData before closing, and
 * their DialogResult values, OK or Yes, let the caller tell plain save from save and transmit
 * before reading Note and Velocity.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using P3Tools.Misc;
using P3Tools.DrumSelection;
using SourceGrid2;

namespace P3Tools
{
	public class frmDrumSelect : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton rdoNote;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cboDrumVelocity;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnSaveAndTx;
		private System.Windows.Forms.ComboBox cboDrumNote;
		private SourceGrid2.Grid grdKits;
		private System.Windows.Forms.RadioButton rdoGrid;
		private System.Windows.Forms.Button btnCancel;

		byte mNote = 0;
		byte mVelocity = 0;

		public frmDrumSelect()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.rdoGrid = new System.Windows.Forms.RadioButton();
			this.grdKits = new SourceGrid2.Grid();
			this.cboDrumNote = new System.Windows.Forms.ComboBox();
			this.btnSaveAndTx = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cboDrumVelocity = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.rdoNote = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(528, 544);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 18);
			this.btnCancel.TabIndex = 165;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
			// 
			// rdoGrid
			// 
			this.rdoGrid.Location = new System.Drawing.Point(16, 440);
			this.rdoGrid.Name = "rdoGrid";
			this.rdoGrid.Size = new System.Drawing.Size(200, 16);
			this.rdoGrid.TabIndex = 52;
			this.rdoGrid.Text = "Use drum selected above";
			// 
			// grdKits
			// 
			this.grdKits.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.grdKits.AutoSizeMinHeight = 10;
			this.grdKits.AutoSizeMinWidth = 10;
			this.grdKits.AutoStretchColumnsToFitWidth = false;
			this.grdKits.AutoStretchRowsToFitHeight = false;
			this.grdKits.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdKits.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdKits.CustomSort = false;
			this.grdKits.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.grdKits.GridToolTipActive = true;
			this.grdKits.Location = new System.Drawing.Point(16, 23);
			this.grdKits.Name = "grdKits";
			this.grdKits.Size = new System.Drawing.Size(568, 401);
			this.grdKits.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			this.grdKits.TabIndex = 11;
			this.grdKits.TabStop = true;
			// 
			// cboDrumNote
			// 
			this.cboDrumNote.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.cboDrumNote.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDrumNote.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboDrumNote.Location = new System.Drawing.Point(176, 464);
			this.cboDrumNote.Name = "cboDrumNote";
			this.cboDrumNote.Size = new System.Drawing.Size(80, 21);
			this.cboDrumNote.TabIndex = 50;
			this.cboDrumNote.SelectedIndexChanged += new System.EventHandler(this.CboDrumNoteSelectedIndexChanged);
			this.cboDrumNote.Enter += new System.EventHandler(this.CboDrumNoteEnter);
			// 
			// btnSaveAndTx
			// 
			this.btnSaveAndTx.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnSaveAndTx.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnSaveAndTx.Location = new System.Drawing.Point(352, 544);
			this.btnSaveAndTx.Name = "btnSaveAndTx";
			this.btnSaveAndTx.Size = new System.Drawing.Size(80, 18);
			this.btnSaveAndTx.TabIndex = 163;
			this.btnSaveAndTx.Text = "Save + TX";
			this.btnSaveAndTx.Click += new System.EventHandler(this.BtnSaveAndTxClick);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupBox1.Controls.Add(this.cboDrumVelocity);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.rdoNote);
			this.groupBox1.Controls.Add(this.rdoGrid);
			this.groupBox1.Controls.Add(this.grdKits);
			this.groupBox1.Controls.Add(this.cboDrumNote);
			this.groupBox1.Location = new System.Drawing.Point(8, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(600, 536);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Drum Kits";
			// 
			// cboDrumVelocity
			// 
			this.cboDrumVelocity.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.cboDrumVelocity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDrumVelocity.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboDrumVelocity.Location = new System.Drawing.Point(176, 504);
			this.cboDrumVelocity.Name = "cboDrumVelocity";
			this.cboDrumVelocity.Size = new System.Drawing.Size(80, 21);
			this.cboDrumVelocity.TabIndex = 51;
			this.cboDrumVelocity.SelectedIndexChanged += new System.EventHandler(this.CboDrumVelocitySelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(112, 504);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 54;
			this.label1.Text = "Velocity :";
			// 
			// btnSave
			// 
			this.btnSave.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnSave.Location = new System.Drawing.Point(440, 544);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(80, 18);
			this.btnSave.TabIndex = 164;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.BtnSaveClick);
			// 
			// rdoNote
			// 
			this.rdoNote.Location = new System.Drawing.Point(176, 440);
			this.rdoNote.Name = "rdoNote";
			this.rdoNote.Size = new System.Drawing.Size(200, 16);
			this.rdoNote.TabIndex = 53;
			this.rdoNote.Text = "Use note selected below";
			// 
			// frmDrumSelect
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(618, 570);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnSaveAndTx);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "frmDrumSelect";
			this.Text = "Drum Selector";
			this.Load += new System.EventHandler(this.FrmDrumSelectLoad);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public byte Note
		{
			get {return mNote;}
		}

		public byte Velocity
		{
			get {return mVelocity;}
		}

		private void RenderKits()
		{
			for (int r=0; r<grdKits.Rows.Count; r++)
				for (int c=0; c<grdKits.Columns.Count; c++)
					grdKits.RemoveCell(r, c);

			// One extra row holds the kit names. For example, kits of 12 and 9 drums give 13 rows,
			// and the shorter kit leaves its last cells empty.
			grdKits.RowsCount = DrumSet.Instance.LargestKitCount + 1;
			grdKits.ColumnsCount = DrumSet.Instance.Count;

			grdKits.FixedRows = 1;
			grdKits.FixedColumns = 0;

			SourceGrid2.VisualModels.Header headerModel = (SourceGrid2.VisualModels.Header)SourceGrid2.VisualModels.Header.ColumnHeader.Clone(false);

            grdKits.Selection.SelectionMode = GridSelectionMode.Cell;
			for (int c=0; c<DrumSet.Instance.Count; c++)
			{
				DrumKit k = DrumSet.Instance[c];
				grdKits[0, c] = new SourceGrid2.Cells.Real.ColumnHeader(k.Name, headerModel, SourceGrid2.BehaviorModels.ColumnHeader.NoSortNoResizeHeader);

				for (int r=0; r<k.Count; r++)
				{
					DrumDefinition d = k[r];
					// The cell holds the DrumDefinition itself and shows it by its ToString name,
					// so SaveData can read the note back from the focused cell.
					grdKits[r+1, c] = new SourceGrid2.Cells.Real.Cell(d);
				}
			}

			grdKits.Selection.EnableMultiSelection = false;
			grdKits.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.EnableAutoSize;
			grdKits.Columns.AutoSize(true);
		}

		private void SetEnables()
		{
			bool enable = true;
			
			bool gridSelected = false;
			bool noteSelected = false;
			bool velocitySelected = (cboDrumVelocity.SelectedIndex >= 0);

			if (cboDrumNote.SelectedIndex >= 0)
				noteSelected = true;

			if ((grdKits.FocusCell != null) && (grdKits.FocusCell.Row != 0))
				gridSelected = true;

			//
			// Determine if the velocity is selected.
			// Determine if the note radio is checked and a note has been selected
			// Determine if the grid radio is checked and a note is selected.
			//
 
			enable = ((rdoGrid.Checked && gridSelected) || (rdoNote.Checked && noteSelected)) && velocitySelected ;
			btnSaveAndTx.Enabled = enable;
			btnSave.Enabled = enable;
		}

		private void RenderData()
		{
			ScreenUtilities.FillCombo(cboDrumNote, ScreenUtilities.Instance.MidiNoteNumsDescriptionList, -1);
			ScreenUtilities.FillCombo(cboDrumVelocity, ScreenUtilities.Instance.Values0To127DescriptionList, -1);
			RenderKits();
		}

		private void SaveData()
		{
			// mNote keeps its prior value, initially 0, when the checked source has nothing
			// selected.
			if (rdoGrid.Checked && grdKits.FocusCell != null)
			{
				DrumDefinition d = (DrumDefinition)grdKits.FocusCell.Value;
				mNote = d.MidiNote;
			}
			else if (rdoNote.Checked)
				mNote = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboDrumNote);
		
			mVelocity = (byte)ScreenUtilities.GetSelectedComboItemAsInt(cboDrumVelocity);
		}

		private void BtnSaveAndTxClick(object sender, System.EventArgs e)
		{
			SaveData();
			this.Close();
		}

		private void BtnSaveClick(object sender, System.EventArgs e)
		{
			SaveData();
			this.Close();
		}

		private void BtnCancelClick(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void FrmDrumSelectLoad(object sender, System.EventArgs e)
		{
			// Grid selection changes drive the radio buttons and the button enables through the
			// handler below.
			grdKits.Selection.SelectionChange += new SelectionChangeEventHandler(GrdDrumKits_SelectionChangeEventHandler);
            grdKits.Selection.EnableMultiSelection = false;
			RenderData();
			SetEnables();
		}

		private void GrdDrumKits_SelectionChangeEventHandler(object sender, SelectionChangeEventArgs e)
		{
			Selection sel = ((Selection)sender);
			Grid g = (Grid)sel.Grid;

			if (g.FocusCell != null)
			{
				if (g.FocusCell.Row == 0)
					sel.Clear();	// Row 0 holds the column titles and is never selectable
				else
					rdoGrid.Checked = true;
			}
			SetEnables();
		}

		private void CboDrumNoteSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Choosing a note makes the combo the active source, and the grid radio unchecks
			// because both radios share groupBox1.
			rdoNote.Checked = true;
			SetEnables();
		}

		private void CboDrumNoteEnter(object sender, System.EventArgs e)
		{
			// Entering an empty combo leaves the radios alone, so tabbing through it does not
			// switch away from a grid choice.
			if (cboDrumNote.SelectedIndex >= 0)
				rdoNote.Checked = true;
			SetEnables();
		}

		private void CboDrumVelocitySelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetEnables();
		}
	}
}
