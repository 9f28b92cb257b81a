/*
 * Reads the board's part and serial number descriptors when the dialog loads, shows them for
 * editing, and writes back only the values the user changed. The load handler caches what it read
 * in part and serial. The Store handler compares the trimmed text against that cache and asks
 * before overwriting a non-empty stored value. It updates the cache only when a write returns
 * non-null.
 */
namespace LorriLix {
    using System;
    using System.Data;
    using System.Text;
    using System.Windows.Forms;

    public partial class FormSetSerialNumber : Form {
        /// <summary>
        /// Last values read from or written to the board: null if the read reply was null, empty if
        /// the reply held no text.
        /// </summary>
        public string part, serial;

        public FormSetSerialNumber() {
            InitializeComponent();
        }

        void SetSerialNumber_Load(object sender, EventArgs e) {
            this.textInstruction.Text =
                "You are going to store Part Number (PN) and Serial Number (SN) to a new board."
                + "\r\nSpecify the same PN and SN exactly as you see on the board sticker, including all zeros and punctuation."
                + "\r\nDouble check the numbers before clicking Store button, as the stored numbers hardly can be overriden.";
            // The reply's first two bytes are skipped and the rest is read as ASCII, so a 7-byte
            // reply gives a 5-character string and a reply of 2 bytes or fewer gives "".
            byte[] reply = Form1.Comm.ExecuteCommand((byte)Communication.Command.GetDescriptor, 0, (byte)Communication.Descriptors.PartNumber, false);
            this.textPart.Text = part = reply == null ? null :
                reply.Length <= 2 ? "" : System.Text.Encoding.ASCII.GetString(reply, 2, reply.Length - 2);
            reply = Form1.Comm.ExecuteCommand((byte)Communication.Command.GetDescriptor, 0, (byte)Communication.Descriptors.SerialNumber, false);
            this.textSerial.Text = serial = reply == null ? null :
                reply.Length <= 2 ? "" : System.Text.Encoding.ASCII.GetString(reply, 2, reply.Length - 2);
        }

        private void buttonStore_Click(object sender, EventArgs e) {
            string part_new = this.textPart.Text.Trim();
            string serial_new = this.textSerial.Text.Trim();
            // A null cached value never equals the trimmed text, so it counts as changed and is
            // written without a confirmation prompt.
            if (this.part != part_new) {
                if (string.IsNullOrEmpty(this.part) || System.Windows.Forms.MessageBox.Show("Part number " + this.part
                            + " was already assigned.\r\nDo you want to change part number to " + part_new + "?",
                            "Override Part Number?", System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes) {
                    // A null result means the write failed, and the cached value is then left as
                    // it was.
                    if (Form1.Comm.SetDescriptor((byte)Communication.Descriptors.PartNumber, part_new) != null) {
                        this.part = part_new;
                    } else {
                        System.Windows.Forms.MessageBox.Show("Writing Part Number failed!",
                                "Error", System.Windows.Forms.MessageBoxButtons.OK);
                    }
                }
            }
            if (this.serial != serial_new) {
                if (string.IsNullOrEmpty(this.serial) || System.Windows.Forms.MessageBox.Show("Serial number " + this.serial
                            + " was already assigned.\r\nDo you want to change serial number to " + serial_new + "?",
                            "Override Serial Number?", System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes) {
                    if (Form1.Comm.SetDescriptor((byte)Communication.Descriptors.SerialNumber, serial_new) != null) {
                        this.serial = serial_new;
                    } else {
                        System.Windows.Forms.MessageBox.Show("Writing Serial Number failed!",
                                "Error", System.Windows.Forms.MessageBoxButtons.OK);
                    }
                }
            }
            // Reached even after a declined or failed write, so the caller always gets OK from
            // Store.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
