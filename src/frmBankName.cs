/*
 * Dialog for editing a bank name: the caller sets BankName before showing it, Load prefills and
 * selects the text (capped at 64 characters), and OK or Enter copies the text back, while Exit or
 * Escape closes with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace P3Tools
{
	/// <summary>
	/// The sole purpose of this form is to allow the user to enter a bank name
	/// </summary>
	public class frmBankName : Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Button btnExit;

	    public string BankName
		{
			get {return m_BankName;}
			set {m_BankName = value;}
		}
		/// <summary>
		/// Starts empty, so the box opens blank if the caller never sets BankName.
		/// </summary>
		private string m_BankName = "";
		
		public frmBankName()
		{
			InitializeComponent();
		}
		private void InitializeComponent()
		{
			btnExit = new System.Windows.Forms.Button();
			txtName = new System.Windows.Forms.TextBox();
			btnOK = new System.Windows.Forms.Button();
			SuspendLayout();
			btnExit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnExit.Location = new System.Drawing.Point(296, 48);
			btnExit.Name = "btnExit";
			btnExit.Size = new System.Drawing.Size(80, 24);
			btnExit.TabIndex = 3;
			btnExit.Text = "Exit";
			// 
			// txtName
			// 
			txtName.Location = new System.Drawing.Point(8, 8);
			txtName.Name = "txtName";
			txtName.Size = new System.Drawing.Size(368, 21);
			txtName.TabIndex = 1;
			txtName.Text = "";
			// 
			// btnOK
			// 
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			btnOK.Location = new System.Drawing.Point(200, 48);
			btnOK.Name = "btnOK";
			btnOK.Size = new System.Drawing.Size(80, 24);
			btnOK.TabIndex = 2;
			btnOK.Text = "OK";
			btnOK.Click += new System.EventHandler(BtnOKClick);
			// 
			// frmBankName
			// 
			AcceptButton = btnOK;
			AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			CancelButton = btnExit;
			ClientSize = new System.Drawing.Size(384, 85);
			Controls.Add(txtName);
			Controls.Add(btnOK);
			Controls.Add(btnExit);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			Name = "frmBankName";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Set/Edit Bank Name";
			Load += new System.EventHandler(FrmBankNameLoad);
			ResumeLayout(false);
		}
		
		/// <summary>
		/// Runs when the form is shown, so BankName must be set before then to be prefilled.
		/// </summary>
		private void FrmBankNameLoad(object sender, EventArgs e)
		{
			// limit entry to 64 chars
			txtName.MaxLength = 64;
			// prefill the text with the provided bank name
			txtName.Text = m_BankName;
			// selectall in the textbox so the user can just start typing a new name
			txtName.SelectAll();
		}

		private void BtnOKClick(object sender, EventArgs e)
		{
			// Only the OK path writes back, so cancelling leaves BankName unchanged.
			m_BankName = txtName.Text;
		}
	}
}
