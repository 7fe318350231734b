using System.IO;
using System.Linq;
using System.Windows.Forms;
using SOLNEVEX.Xml;
using Xunit;

namespace SOLNEVEX.Tests
{
    public class ToolTests : TestBase
    {
        /// <summary>
        /// Presses a button found by its control name, the same path a user's click takes.
        /// </summary>
        private static void click(Main main, string button)
        {
            Support.Get<Button>(main, button).PerformClick();
        }

        [Fact]
        public void MissingToolIsChosenStartedAndSaved()
        {
            string tools = Support.NewFolder();
            // The tool sits in its own folder, apart from the desktop folder given to Main.
            string tool = Support.Tool(tools, "PTNJX.exe");
            using (Main main = Support.NewMain(Support.NewFolder()))
            {
                // The texts are the dialogs in the order they appeared: the message box, then the
                // Open dialog where the tool is chosen.
                Assert.Equal(new[] { "SOLNEVEX: Please choose the application.", "Open" },
                    Support.Answer(() => click(main, "mPTNJX"), Support.Press("OK"), Support.Choose(tool)));
                // An empty argument file shows that the tool was started once, with no arguments.
                Assert.Equal("", Support.ToolArgs(tool));
                Assert.Equal(tool, Support.Settings().PTNJXPath);

                // Removing the argument file means the next check can only pass if a second click
                // starts the tool again.
                File.Delete(tool + ".args");
                Assert.Empty(Support.Answer(() => click(main, "mPTNJX")));
                Assert.Equal("", Support.ToolArgs(tool));
                main.Close();
            }
        }

        [Fact]
        public void StepAndSetToolsMustCarryTheirNames()
        {
            string tools = Support.NewFolder();
            string wrong = Support.Tool(tools, "OTHER.exe");
            string step = Support.Tool(tools, "GARVETIX_STEP.exe");
            string set = Support.Tool(tools, "GARVETIX_SET.exe");
            // The "gone" folder is never created, so the saved path points at nothing.
            string gone = Path.Combine(tools, "gone", "GARVETIX_STEP.exe");
            string desktop = Support.NewFolder();
            using (Main main = Support.NewMain(desktop, new PathSetting() { JStepPath = gone }))
            {
                // A file with another name is refused only after it has been chosen.
                Assert.Equal(new[] { "SOLNEVEX: The application was not found. Please choose it.", "Open", "SOLNEVEX: The chosen application does not have the expected file name." },
                    Support.Answer(() => click(main, "mJStep"), Support.Press("OK"), Support.Choose(wrong)));
                // The refused choice keeps the old saved path and starts nothing.
                Assert.Equal(gone, Support.Settings().JStepPath);
                Assert.False(File.Exists(wrong + ".args"));

                // The first context menu item only picks the application again, so no argument
                // file appears.
                ContextMenuStrip menu = Support.Get<Button>(main, "mJStep").ContextMenuStrip;
                Assert.Equal(new[] { "SOLNEVEX: Please choose the application.", "Open" },
                    Support.Answer(() => menu.Items[0].PerformClick(), Support.Press("OK"), Support.Choose(step)));
                Assert.Equal(step, Support.Settings().JStepPath);
                Assert.False(File.Exists(step + ".args"));

                Support.Answer(() => click(main, "mJSet"), Support.Press("OK"), Support.Choose(set));
                Assert.Equal("", Support.ToolArgs(set));
                Assert.Equal(set, Support.Settings().JSetPath);
                main.Close();
            }
        }

        [Fact]
        public void VersionHelpAndClose()
        {
            string desktop = Support.NewFolder();
            string folder = Directory.CreateDirectory(Path.Combine(desktop, "chosen")).FullName;
            using (Main main = Support.NewMain(desktop))
            {
                string about = null;
                // The about box's controls are joined into one text, so the version may sit in any
                // of them.
                Assert.Equal(new[] { "SOLNEVEX" }, Support.Answer(() => click(main, "mVersion"), dialog =>
                {
                    about = string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text));
                    Support.Press("OK")(dialog);
                }));
                Assert.Contains("Version " + typeof(Main).Assembly.GetName().Version, about);

                // The help file is looked for beside the running program, here the test host.
                Assert.Equal(new[] { "SOLNEVEX: The help file could not be opened." }, Support.Answer(() => click(main, "mHelp")));

                // "chosen" is the top node's only child, so closing should save its path.
                main.TreeView.SelectedNode = main.TreeView.Nodes[0].Nodes[0];
                click(main, "mClose");
                Assert.True(main.IsDisposed);
                Assert.Equal(folder, Support.Settings().DirectoryPath);
            }
        }
    }
}
