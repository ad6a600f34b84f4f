/*
 * Lets the user pick one MIDI input device and one MIDI output device by index. The constructor
 * checks the starting indices against the device counts. On load, each drop-down is filled with
 * device names and the starting index is selected. Selection changes copy the chosen index into a
 * field, and the two read-only properties return those fields once OK or Cancel sets DialogResult.
 */
using Multimedia.Midi;
using System;
using System.Windows.Forms;


namespace P3Tools
{
    public class MidiDeviceDialog : System.Windows.Forms.Form
    {
        #region Data members

        private System.Windows.Forms.GroupBox grpInDevices;
        private System.Windows.Forms.ComboBox cboOutDevices;
        private System.Windows.Forms.GroupBox grpOutDevices;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ComboBox cboInDevices;

        private int inDevID = 0;
        private int outDevID = 0;

        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.Container components = null;
        #endregion

        #region Constructor


        /// <summary>
        /// Each index must lie in 0 to DeviceCount-1. With no devices of a kind, even 0 fails (0
        /// &lt; 0 is false), so the dialog cannot be built.
        /// </summary>
        public MidiDeviceDialog(int inDeviceId, int outDeviceId)
        {
            InitializeComponent();
            if (inDeviceId >= 0 && inDeviceId < InputDevice.DeviceCount)
                this.inDevID = inDeviceId;
            else
                throw new ArgumentOutOfRangeException();

            if (outDeviceId >= 0 && outDeviceId < OutputDevice.DeviceCount)
                this.outDevID = outDeviceId;
            else
                throw new ArgumentOutOfRangeException();
        }
        #endregion

        #region Methods
        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cboInDevices = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpOutDevices = new System.Windows.Forms.GroupBox();
            this.cboOutDevices = new System.Windows.Forms.ComboBox();
            this.grpInDevices = new System.Windows.Forms.GroupBox();
            this.grpOutDevices.SuspendLayout();
            this.grpInDevices.SuspendLayout();
            this.SuspendLayout();
            // 
            // cboInDevices
            // 
            this.cboInDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInDevices.Location = new System.Drawing.Point(16, 24);
            this.cboInDevices.Name = "cboInDevices";
            this.cboInDevices.Size = new System.Drawing.Size(224, 21);
            this.cboInDevices.TabIndex = 0;
            this.cboInDevices.SelectedIndexChanged += new System.EventHandler(this.cboInDevices_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(48, 160);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(160, 160);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grpOutDevices
            // 
            this.grpOutDevices.Controls.Add(this.cboOutDevices);
            this.grpOutDevices.Location = new System.Drawing.Point(16, 80);
            this.grpOutDevices.Name = "grpOutDevices";
            this.grpOutDevices.Size = new System.Drawing.Size(256, 64);
            this.grpOutDevices.TabIndex = 3;
            this.grpOutDevices.TabStop = false;
            this.grpOutDevices.Text = "Midi Output Devices";
            // 
            // cboOutDevices
            // 
            this.cboOutDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOutDevices.Location = new System.Drawing.Point(16, 24);
            this.cboOutDevices.Name = "cboOutDevices";
            this.cboOutDevices.Size = new System.Drawing.Size(224, 21);
            this.cboOutDevices.TabIndex = 0;
            this.cboOutDevices.SelectedIndexChanged += new System.EventHandler(this.cboOutDevices_SelectedIndexChanged);
            // 
            // grpInDevices
            // 
            this.grpInDevices.Controls.Add(this.cboInDevices);
            this.grpInDevices.Location = new System.Drawing.Point(16, 8);
            this.grpInDevices.Name = "grpInDevices";
            this.grpInDevices.Size = new System.Drawing.Size(256, 64);
            this.grpInDevices.TabIndex = 2;
            this.grpInDevices.TabStop = false;
            this.grpInDevices.Text = "Midi Input Devices";
            // 
            // MidiDeviceDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(288, 198);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpInDevices);
            this.Controls.Add(this.grpOutDevices);
            this.Name = "MidiDeviceDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Midi Devices";
            this.Load += new System.EventHandler(this.DevForm_Load);
            this.grpOutDevices.ResumeLayout(false);
            this.grpInDevices.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        #region Events

        private void DevForm_Load(object sender, System.EventArgs e)
        {
            // get input devices
            if (InputDevice.DeviceCount > 0)
            {
                for (int i = 0; i < InputDevice.DeviceCount; i++)
                {
                    MidiInCaps caps = InputDevice.GetCapabilities(i);
                    // The capability name bytes are decoded as ASCII as-is, with no trimming, and
                    // that string is what appears in the list.
                    string name = System.Text.Encoding.ASCII.GetString(caps.name);
                    cboInDevices.Items.Add(name);
                }
                // Setting SelectedIndex raises SelectedIndexChanged, which writes the same index
                // back into inDevID. The list position equals the device index because items are
                // added in index order.
                cboInDevices.SelectedIndex = this.inDevID;
            }

            // get output devices
            if (OutputDevice.DeviceCount > 0)
            {
                for (int i = 0; i < OutputDevice.DeviceCount; i++)
                {
                    MidiOutCaps caps = OutputDevice.GetCapabilities(i);
                    string name = System.Text.Encoding.ASCII.GetString(caps.name);
                    cboOutDevices.Items.Add(name);
                }
                // Same as for input: list position is the output device index.
                cboOutDevices.SelectedIndex = this.outDevID;
            }
        }

        private void cboInDevices_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.inDevID = cboInDevices.SelectedIndex;
        }

        private void cboOutDevices_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.outDevID = cboOutDevices.SelectedIndex;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it and returns this
            // value to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the last selected index whichever button closed the dialog, because the
        /// selection handlers update the field immediately.
        /// </summary>
        public int InputDeviceId
        {
            get
            {
                return this.inDevID;
            }
        }

        public int OutputDeviceId
        {
            get
            {
                return this.outDevID;
            }
        }
        #endregion
    }
}
