/*
 * Dialog that edits a note in a multi-line box; a caller reads Note once the dialog has returned.
 */
using System.Drawing;
using System.Windows.Forms;
using SOLNEVEX.Properties;

namespace SOLNEVEX.Window
{
    /// <summary>
    /// Multi-line editor for a thumbnail's note, with OK and Cancel.
    /// </summary>
    public class InputNote : Form
    {
        private TextBox mNoteBox;

        /// <param name="pNote">The note so far; may be null</param>
        public InputNote(string pNote)
        {
            this.Text = Resources.Text_PatternDispToolChip_Note;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(320, 200);

            // A null note starts as an empty box. AcceptsReturn makes Enter insert a line break,
            // and no AcceptButton is set, so Enter never confirms.
            this.mNoteBox = new TextBox()
            {
                Multiline = true,
                AcceptsReturn = true,
                ScrollBars = ScrollBars.Vertical,
                Text = pNote ?? "",
                Bounds = new Rectangle(10, 10, 300, 145)
            };
            Button tOk = new Button() { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(154, 165, 75, 25) };
            Button tCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(235, 165, 75, 25) };
            this.Controls.AddRange(new Control[] { this.mNoteBox, tOk, tCancel });
            // Escape closes the dialog with Cancel.
            this.CancelButton = tCancel;
        }

        /// <summary>
        /// The edited note
        /// </summary>
        public string Note
        {
            // Reads the box's live text, so it returns whatever was typed even after Cancel.
            get { return this.mNoteBox.Text; }
        }
    }
}
