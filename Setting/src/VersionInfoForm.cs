/*
 * Fills a fixed dialog with version text when it loads, then closes on OK. Each label's designer
 * text is a format string whose {0} receives a value: the program version, the receiver firmware
 * version, and one line per enabled pen. A pen is listed only when the driver returns its version,
 * and that version is also stored on the pen's entry.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Setting
{
    /// <summary>
    /// Versions of the program, of the receiver's firmware and of each paired pen's firmware.
    /// </summary>
    public partial class VersionInfoForm : Form
    {
        public VersionInfoForm()
        {
            InitializeComponent();
        }

        private void VersionInfoForm_Load(object sender, EventArgs e)
        {
            labelAppVersion.Text = string.Format(labelAppVersion.Text, Application.ProductVersion);
            labelDongleVersion.Text = string.Format(labelDongleVersion.Text, FormatVersion(Program.DongleData.Version));
            StringBuilder text = new StringBuilder();
            foreach (TouchPenList.TouchPenInfo pen in Program.TouchPenList.EnableItems())
            {
                byte[] version = new byte[4];
                // The driver fills the four-byte buffer, and a pen whose query fails is left out
                // of the text.
                if (PenIODllAPI.GetPenVersion(pen.PenID, version) == PenIODllAPI.DLL_SUCCEEDED)
                {
                    // Replaces any earlier version held on the pen's list entry with the bytes
                    // just read.
                    pen.Version = version;
                    text.AppendLine(string.Format("{0} {1}: {2}", Properties.Resources.TOUCHPEN, pen.PenID, FormatVersion(version)));
                }
            }
            labelPenVersion.Text = text.ToString();
        }

        /// <summary>
        /// A firmware version as DongleForm shows it: its four bytes are characters.
        /// </summary>
        public static string FormatVersion(byte[] version)
        {
            return String.Format("{0}.{1}.{2}.{3}", (char)version[0], (char)version[1], (char)version[2], (char)version[3]);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
