using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace SOLNEVEX.Initialize
{
    /// <summary>
    /// Plain start-up splash with the program's title; it closes when its owner is shown.
    /// </summary>
    public class SplashForm : Form
    {
        /// <summary>
        /// Shows the splash over the owner and closes it once the owner is shown.
        /// </summary>
        /// <param name="pOwner">The main form</param>
        public static void ShowSplash(Form pOwner)
        {
            SplashForm tSplash = new SplashForm();
            pOwner.Shown += (sender, e) => tSplash.Close();
            tSplash.Show();
            Application.DoEvents();
            tSplash.Refresh();
        }

        private SplashForm()
        {
            AssemblyTitleAttribute tTitle = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(
                Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));

            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Size = new Size(400, 200);
            this.BackColor = Color.White;
            this.Controls.Add(new Label()
            {
                Text = tTitle.Title,
                Font = new Font(FontFamily.GenericSansSerif, 24, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill
            });
        }
    }
}
