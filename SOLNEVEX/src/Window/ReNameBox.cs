using System.Drawing;
using System.Windows.Forms;
using SOLNEVEX.Properties;

namespace SOLNEVEX.Window
{
    /// <summary>
    /// Asks for a new file name, prefilled with the current one, with OK and Cancel.
    /// </summary>
    public class ReNameBox : Form
    {
        private TextBox mNameBox;

        /// <param name="pName">The current file name, without its folder</param>
        public ReNameBox(string pName)
        {
            this.Text = Resources.Text_PatternDispToolChip_Rename;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(320, 75);

            this.mNameBox = new TextBox() { Text = pName, Bounds = new Rectangle(10, 10, 300, 20) };
            Button tOk = new Button() { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(154, 40, 75, 25) };
            Button tCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(235, 40, 75, 25) };
            this.Controls.AddRange(new Control[] { this.mNameBox, tOk, tCancel });
            this.AcceptButton = tOk;
            this.CancelButton = tCancel;
        }

        /// <summary>
        /// The new file name
        /// </summary>
        public string boxName
        {
            get { return this.mNameBox.Text; }
        }
    }
}
