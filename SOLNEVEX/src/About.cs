/*
 * Shows a fixed-size dialog with the executing assembly's title and version and a single OK button
 * that closes it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace SOLNEVEX
{
    /// <summary>
    /// Version dialog: the assembly's title and version with an OK button.
    /// </summary>
    public class About : Form
    {
        public About()
        {
            Assembly tAssembly = Assembly.GetExecutingAssembly();
            // The assembly must carry a title attribute, because its Title is read for both the
            // caption and the label.
            AssemblyTitleAttribute tTitle = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(
                tAssembly, typeof(AssemblyTitleAttribute));

            this.Text = tTitle.Title;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(300, 110);

            Label tLabel = new Label()
            {
                Text = tTitle.Title + Environment.NewLine + "Version " + tAssembly.GetName().Version,
                TextAlign = ContentAlignment.MiddleCenter,
                Bounds = new Rectangle(10, 10, 280, 50)
            };
            // Setting DialogResult lets a click close a dialog opened with ShowDialog and return
            // OK, without a click handler.
            Button tOk = new Button() { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(113, 70, 75, 25) };
            this.Controls.Add(tLabel);
            this.Controls.Add(tOk);
            // AcceptButton makes Enter act as a click on OK.
            this.AcceptButton = tOk;
        }
    }
}
