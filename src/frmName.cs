/*
 * A small dialog for editing a name. The caller sets ItemName, and loading copies it into a text
 * box limited to 64 characters. Only OK copies the text back, so Exit leaves ItemName unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace P3Tools {
	/// <summary>
	/// Description of frmName.
	/// </summary>
	public class frmName : Form {
		private Button btnOK;
		private TextBox txtName;
		private Button btnExit;
	
		private string m_ItemName = "";


		public string ItemName {
			get { return m_ItemName; }
            set { m_ItemName = value; }
		}

		public frmName()
		{
			InitializeComponent();
		}

		private void InitializeComponent(){
			this.btnExit = new Button();
			this.txtName = new TextBox();
			this.btnOK = new Button();
			this.SuspendLayout();

			this.btnExit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnExit.DialogResult = DialogResult.Cancel;
			this.btnExit.Location = new Point(296, 48);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new Size(80, 24);
			this.btnExit.TabIndex = 3;
			this.btnExit.Text = "Exit";

			this.txtName.Location = new Point(8, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new Size(368, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "";

			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(200, 48);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(80, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.BtnOKClick);

			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new Size(5, 13);
			this.CancelButton = this.btnExit;
			this.ClientSize = new Size(384, 85);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnExit);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "frmName";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Set/Edit Name";
			this.Load += new EventHandler(this.FrmNameLoad);
			this.ResumeLayout(false);
		}
		void FrmNameLoad(object sender, EventArgs e)
		{
			this.txtName.MaxLength = Consts.MAX_NAME_LENGTH;
			this.txtName.Text = m_ItemName;
			this.txtName.SelectAll();
		}
		
		void BtnOKClick(object sender, EventArgs e)
		{
			m_ItemName = txtName.Text;
		}
	}
}
