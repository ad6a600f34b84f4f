/*
 * Dialog for editing the shared P3DefList: the grid lists each definition's name and its MIDI
 * input and output port names, and the controls below add or remove entries. On load it fills both
 * combo boxes from the MIDI devices in index order, so the index stored in a P3Def maps straight
 * back to a combo item. Definitions whose stored index no longer has a device are dropped, and the
 * list is saved again. Each add or remove rewrites the whole list to the config file, and
 * SetEnables reruns after every edit, selection change or text change.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Multimedia.Midi;
using SourceGrid2;
using SourceGrid2.Cells.Real;
using SourceGrid2.VisualModels;
using SourceGrid2.BehaviorModels;
using SourceGrid2.Cells;
using P3Tools.Misc;
using P3Tools.P3;

namespace P3Tools
{
	/// <summary>
	/// Summary description for frmDefineP3s.
	/// </summary>
	public class frmDefineP3s : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnExit;
		private Label label2;
		private Label label1;
		private GroupBox groupBox1;
		private ComboBox cboOutDevices;
		private System.Windows.Forms.Button btnRemove;
		private Label label3;
		private Grid grdDefs;
		private System.Windows.Forms.Button btnAdd;
		private ComboBox cboInDevices;
		private TextBox txtP3Name;
		private ArrayList m_InNames = new ArrayList();
		private ArrayList m_OutNames = new ArrayList();

		public frmDefineP3s()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtP3Name = new System.Windows.Forms.TextBox();
			this.cboInDevices = new System.Windows.Forms.ComboBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.grdDefs = new SourceGrid2.Grid();
			this.label3 = new System.Windows.Forms.Label();
			this.btnRemove = new System.Windows.Forms.Button();
			this.cboOutDevices = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnExit = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtP3Name
			// 
			this.txtP3Name.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.txtP3Name.Location = new System.Drawing.Point(64, 160);
			this.txtP3Name.MaxLength = 64;
			this.txtP3Name.Name = "txtP3Name";
			this.txtP3Name.Size = new System.Drawing.Size(224, 20);
			this.txtP3Name.TabIndex = 5;
			this.txtP3Name.Text = "";
			this.txtP3Name.TextChanged += new System.EventHandler(this.TxtP3NameTextChanged);
			// 
			// cboInDevices
			// 
			this.cboInDevices.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.cboInDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboInDevices.Location = new System.Drawing.Point(64, 184);
			this.cboInDevices.Name = "cboInDevices";
			this.cboInDevices.Size = new System.Drawing.Size(224, 21);
			this.cboInDevices.TabIndex = 3;
			this.cboInDevices.SelectedIndexChanged += new System.EventHandler(this.CboInDevicesSelectedIndexChanged);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnAdd.Location = new System.Drawing.Point(296, 184);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(80, 24);
			this.btnAdd.TabIndex = 9;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.BtnAddClick);
			// 
			// grdDefs
			// 
			this.grdDefs.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.grdDefs.AutoSizeMinHeight = 10;
			this.grdDefs.AutoSizeMinWidth = 10;
			this.grdDefs.AutoStretchColumnsToFitWidth = false;
			this.grdDefs.AutoStretchRowsToFitHeight = false;
			this.grdDefs.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdDefs.CustomSort = false;
			this.grdDefs.GridToolTipActive = true;
			this.grdDefs.Location = new System.Drawing.Point(8, 15);
			this.grdDefs.Name = "grdDefs";
			this.grdDefs.Size = new System.Drawing.Size(584, 129);
			this.grdDefs.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			this.grdDefs.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.label3.Location = new System.Drawing.Point(8, 160);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 16);
			this.label3.TabIndex = 8;
			this.label3.Text = "P3 Name :";
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnRemove.Location = new System.Drawing.Point(384, 184);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(80, 24);
			this.btnRemove.TabIndex = 10;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.BtnRemoveClick);
			// 
			// cboOutDevices
			// 
			this.cboOutDevices.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.cboOutDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboOutDevices.Location = new System.Drawing.Point(64, 208);
			this.cboOutDevices.Name = "cboOutDevices";
			this.cboOutDevices.Size = new System.Drawing.Size(224, 21);
			this.cboOutDevices.TabIndex = 4;
			this.cboOutDevices.SelectedIndexChanged += new System.EventHandler(this.CboOutDevicesSelectedIndexChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupBox1.Controls.Add(this.grdDefs);
			this.groupBox1.Location = new System.Drawing.Point(8, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(600, 152);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "P3\'s";
			// 
			// label1
			// 
			this.label1.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.label1.Location = new System.Drawing.Point(8, 184);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 6;
			this.label1.Text = "Midi In :";
			// 
			// label2
			// 
			this.label2.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.label2.Location = new System.Drawing.Point(8, 208);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 7;
			this.label2.Text = "Midi Out :";
			// 
			// btnExit
			// 
			this.btnExit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnExit.Location = new System.Drawing.Point(528, 184);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(80, 24);
			this.btnExit.TabIndex = 2;
			this.btnExit.Text = "Exit";
			// 
			// frmDefineP3s
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnExit;
			this.ClientSize = new System.Drawing.Size(616, 237);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.txtP3Name);
			this.Controls.Add(this.cboOutDevices);
			this.Controls.Add(this.cboInDevices);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.groupBox1);
			this.Name = "frmDefineP3s";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Define Sequentix P3\'s";
			this.Load += new System.EventHandler(this.FrmDefineP3sLoad);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void GetDeviceNames()
		{
			if (InputDevice.DeviceCount > 0)
			{
				for (int i = 0; i < InputDevice.DeviceCount; i++)
				{
					MidiInCaps caps = InputDevice.GetCapabilities(i);
					// The capability name arrives as a fixed-size byte buffer padded with nulls.
					// Splitting on '\0' and keeping the first part drops the padding.
					string [] words = System.Text.Encoding.ASCII.GetString(caps.name).Split('\0');
					string name = words[0];
					
					m_InNames.Add(name);
					// Items are added in device index order, so a combo's SelectedIndex equals the
					// device number stored in a P3Def.
					cboInDevices.Items.Add(name);
				}
			}
		  
			if(OutputDevice.DeviceCount > 0)
			{
				for(int i = 0; i < OutputDevice.DeviceCount; i++)
				{
					MidiOutCaps outCaps=OutputDevice.GetCapabilities(i);
					string [] words = System.Text.Encoding.ASCII.GetString(outCaps.name).Split('\0');
					string name = words[0];

					m_OutNames.Add(name);
					cboOutDevices.Items.Add(name);
				}
			}
		}

		/// <summary>
		/// Grows the grid by one row and fills its three cells. The load step passes false and
		/// sizes the grid once after all rows, while Add passes true to resize at once.
		/// </summary>
		private void AddRow(string p_Name, string p_InName, string p_OutName, bool p_AutoSize)
		{
			grdDefs.RowsCount += 1;
			
			Cell newCell;
			newCell = new Cell(p_Name);
			grdDefs[grdDefs.RowsCount-1, 0] = newCell;

			newCell = new Cell(p_InName);
			grdDefs[grdDefs.RowsCount-1, 1] = newCell;

			newCell = new Cell(p_OutName);
			grdDefs[grdDefs.RowsCount-1, 2] = newCell;

			if (p_AutoSize) grdDefs.AutoSize();
		}
		private bool NameRepeated()
		{
			bool bFound = false;
			if (grdDefs.RowsCount > 1)
			{
				// Starts at 1 to skip the header row. The match ignores case on the trimmed text,
				// so an existing "Main" blocks typing " main ", which is stricter than the
				// case-sensitive Hashtable key.
				for (int i=1; i<grdDefs.RowsCount; i++)
				{
					Cell g1 = (Cell)grdDefs[i,0];
					if (g1.Value.ToString().ToLower() == txtP3Name.Text.Trim().ToLower())
					{
						bFound = true;
						break;
					}
				}
			}
			return bFound;
		
		}
		private void SetEnables()
		{
			bool bAdd = true;
			bool bRemove = true;
			if (cboInDevices.Text == "") bAdd = false;
			if (cboOutDevices.Text =="")	bAdd = false;
			if (txtP3Name.Text.Trim() =="") bAdd = false;
			if (NameRepeated()) bAdd = false;

			// Row 0 is the header, so a count of 1 means there are no definitions to remove.
			if (grdDefs.RowsCount <= 1) bRemove = false;
			if (grdDefs.Selection.SelectedRows.Length < 1) bRemove = false;
			btnAdd.Enabled =bAdd;
			btnRemove.Enabled = bRemove;
		}
		private void FrmDefineP3sLoad(object sender, EventArgs e)
		{
			GetDeviceNames();

			// One fixed header row; AddRow appends the data rows below it.
			grdDefs.RowsCount = 1;
			grdDefs.ColumnsCount = 3;
			grdDefs.FixedRows = 1;
			grdDefs.FixedColumns =0;
	
			SourceGrid2.VisualModels.Header hdrTemplate = (SourceGrid2.VisualModels.Header)SourceGrid2.VisualModels.Header.ColumnHeader.Clone(false);
			grdDefs.Selection.SelectionMode =SourceGrid2.GridSelectionMode.Row;
			grdDefs.AutoStretchColumnsToFitWidth = true;
			grdDefs.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.EnableAutoSize;
			// Add header cells
			grdDefs[0, 0] = new SourceGrid2.Cells.Real.ColumnHeader("P3 Name", hdrTemplate,SourceGrid2.BehaviorModels.ColumnHeader.NoSortNoResizeHeader);
			grdDefs[0, 1] = new SourceGrid2.Cells.Real.ColumnHeader("Midi Input Port", hdrTemplate,SourceGrid2.BehaviorModels.ColumnHeader.NoSortNoResizeHeader);
			grdDefs[0, 2] = new SourceGrid2.Cells.Real.ColumnHeader("Midi Output Port", hdrTemplate,SourceGrid2.BehaviorModels.ColumnHeader.NoSortNoResizeHeader);

			grdDefs.Columns[0].Width=100;
			grdDefs.Columns[1].Width=100;
			grdDefs.Columns[2].Width=100;

			grdDefs.Selection.SelectionChange+=new SelectionChangeEventHandler(this.Grd_SelectionChangeEventHandler);

			grdDefs.Selection.EnableMultiSelection=false;

			ArrayList badDefs = new ArrayList();
			foreach (P3Def p3d in P3DefList.Instance.Values)
			{
				try
				{
					// A stored index beyond the current device list makes Items[...] throw, which
					// marks the definition as bad.
					AddRow(p3d.Name, cboInDevices.Items[p3d.InDevice].ToString(),cboOutDevices.Items[p3d.OutDevice].ToString(), false);
				}
				catch
				{
					badDefs.Add (p3d.Name);
				}
			}
			if (badDefs.Count > 0)
			{
				MessageBox.Show ("An error occured loading the definitions.\n\nA midi device probably no longer exists.", "P3 Tools Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				// Removal waits until after the loop because changing the list while enumerating
				// its Values would throw.
				foreach (string s in badDefs)
					P3DefList.Instance.Remove(s);
				WriteDefinitions();
			}
			// The grid is sized once here, after all rows are in. The form's current size then
			// becomes its minimum, so the window can be enlarged but not shrunk.
			grdDefs.AutoSize();
			// Set form minimum size to current size
			this.MinimumSize=Size;
			SetEnables();
		}

		private void BtnAddClick(object sender, System.EventArgs e)
		{
			// SetEnables keeps this button disabled for blank or repeated names, which keeps
			// P3DefList.Add from meeting a duplicate key.
			string name = txtP3Name.Text.Trim();
			AddRow(name,cboInDevices.Text, cboOutDevices.Text, true);
			// The grid shows port names, while the list stores the combo indexes, which are the
			// device numbers.
			P3DefList.Instance.Add(name, new P3Def(name, cboInDevices.SelectedIndex, cboOutDevices.SelectedIndex));
			WriteDefinitions();
			SetEnables();
		}

		private void WriteDefinitions()
		{
			// A failed save shows a warning instead of throwing. The in-memory list keeps the
			// change either way.
			if (!P3DefList.Instance.WriteDefinitions())
				MessageBox.Show ("The P3 definitions could not be saved to the configuration file.", "P3 Tools Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}

		
		private void TxtP3NameTextChanged(object sender, System.EventArgs e)
		{
			SetEnables();
		}

		private void CboInDevicesSelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetEnables();
		}

		private void CboOutDevicesSelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetEnables();
		}

		private void Grd_SelectionChangeEventHandler(object sender, SelectionChangeEventArgs e)
		{  
			SetEnables();
		}

		private void BtnRemoveClick(object sender, System.EventArgs e)
		{
			SourceGrid2.RowInfo[] rows = grdDefs.Selection.SelectedRows;
			foreach (RowInfo ri in rows)
			{
				// Each selected row is removed from the shared list first, then from the grid by
				// its index. The list is saved once after all selected rows are gone.
				P3DefList.Instance.Remove(ri.Cells[0].ToString());
				grdDefs.Rows.Remove(ri.Index);
			}
			WriteDefinitions();
			SetEnables();
		}

	}
}
