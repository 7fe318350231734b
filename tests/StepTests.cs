/*
 * Tests for the step list. They write .jst and .jtl files into a fresh folder and open a Main over
 * it. They check the listed rows and columns, renaming in a cell, deleting with the Delete key,
 * and opening a file with the configured tool. The lists returned by Support.Answer are compared
 * with the expected message texts.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SOLNEVEX.Step;
using SOLNEVEX.Xml;
using Xunit;

namespace SOLNEVEX.Tests
{
    public class StepTests : TestBase
    {
        /// <summary>Writes the author field as the step and set files scramble it.</summary>
        private static void author(byte[] file, int at, string name)
        {
            // Sets the four bytes at at + 16 to 48, then writes each character of the name,
            // scrambled, as one byte from at onward.
            for (int i = 0; i < 4; i++) file[at + 16 + i] = 48;
            for (int i = 0; i < name.Length; i++) file[at + i] = (byte)(242 + 596 - name[i]);
        }

        private static DataGridViewRow row(DataGridViewEx steps, string name)
        {
            // Finds a row by its mName cell, which holds the file name without its last extension.
            return steps.Rows.Cast<DataGridViewRow>().First(r => name == (string)r.Cells["mName"].Value);
        }

        [Fact]
        public void StepAndSetFilesAreListedWithTheirColumns()
        {
            string desktop = Support.NewFolder();
            byte[] step = new byte[2048];
            Encoding.ASCII.GetBytes("J123").CopyTo(step, 0);
            author(step, 4, "ANNA");
            File.WriteAllBytes(Path.Combine(desktop, "step.jst"), step);
            byte[] set = new byte[28200];
            // The set file holds the model in its first 16 bytes, the version in the next 16 and
            // the author at 28176. The step file holds its version in the first four bytes and the
            // author from offset 4.
            Encoding.ASCII.GetBytes("MACHINE-A".PadRight(16)).CopyTo(set, 0);
            Encoding.ASCII.GetBytes("SET-V2".PadRight(16)).CopyTo(set, 16);
            author(set, 28176, "BOB");
            File.WriteAllBytes(Path.Combine(desktop, "set.jtl"), set);
            // other.txt has the wrong extension, thirteenchars.jst has too long a name, and
            // locked.jst is held open without sharing while Main starts. None of them is expected
            // to be listed, which leaves two rows.
            File.WriteAllBytes(Path.Combine(desktop, "other.txt"), new byte[4]);
            File.WriteAllBytes(Path.Combine(desktop, "thirteenchars.jst"), step);
            using (new FileStream(Path.Combine(desktop, "locked.jst"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            using (Main main = Support.NewMain(desktop))
            {
                DataGridViewEx steps = Support.Get<DataGridViewEx>(main, "mStepView");
                Assert.Equal(2, steps.RowCount);
                DataGridViewRow s = row(steps, "step");
                Assert.Equal("J STEP", s.Cells["mKind"].Value);
                Assert.Equal("J123", s.Cells["mVersion"].Value);
                Assert.Equal("---", s.Cells["mModel"].Value);
                // The author cell may end in NUL characters, so they are trimmed before the
                // comparison.
                Assert.Equal("ANNA", ((string)s.Cells["mAuthor"].Value).TrimEnd('\0'));
                // A 2048-byte file shows as "2k".
                Assert.Equal("2k", s.Cells["mSize"].Value);
                Assert.Equal(File.GetLastWriteTime(Path.Combine(desktop, "step.jst")).ToString("yyyy/MM/dd HH:mm:ss"), s.Cells["mDate"].Value);
                Assert.NotNull(s.Cells["mImage"].Value);
                DataGridViewRow t = row(steps, "set");
                Assert.Equal("J SET", t.Cells["mKind"].Value);
                Assert.Equal("SET-V2".PadRight(16), t.Cells["mVersion"].Value);
                Assert.Equal("MACHINE-A".PadRight(16), t.Cells["mModel"].Value);
                Assert.Equal("BOB", ((string)t.Cells["mAuthor"].Value).TrimEnd('\0'));
                main.Close();
            }
        }

        [Fact]
        public void RenameInTheCellRenamesTheFileAndRefusesClashes()
        {
            string desktop = Support.NewFolder();
            File.WriteAllBytes(Path.Combine(desktop, "old.jst"), new byte[32]);
            File.WriteAllBytes(Path.Combine(desktop, "taken.jst"), new byte[32]);
            using (Main main = Support.NewMain(desktop))
            {
                DataGridViewEx steps = Support.Get<DataGridViewEx>(main, "mStepView");
                Func<string, string, System.Collections.Generic.List<string>> rename = (from, to) => Support.Answer(() =>
                {
                    steps.ClearSelection();
                    // A right press on column 1 of the row followed by the rename menu item opens
                    // the cell for editing; EndEdit commits the typed name.
                    Support.Call(steps, "cellMouseDown", steps, new DataGridViewCellMouseEventArgs(1, row(steps, from).Index, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
                    Support.Menu(steps, "rename_menu");
                    steps.EditingControl.Text = to;
                    steps.EndEdit();
                });
                Assert.Empty(rename("old", "new"));
                Assert.True(File.Exists(Path.Combine(desktop, "new.jst")));
                Assert.False(File.Exists(Path.Combine(desktop, "old.jst")));

                // Renaming onto an existing name brings up a clash message, and the row keeps its
                // old name.
                Assert.Equal(new[] { "SOLNEVEX: A file with the same name already exists." }, rename("new", "taken"));
                Assert.Equal("new", row(steps, "new").Cells["mName"].Value);
                // A name containing a slash is refused with a message, and the file stays where it
                // was.
                Assert.Equal(new[] { "SOLNEVEX: The file name is not valid." }, rename("new", "a/b"));
                Assert.True(File.Exists(Path.Combine(desktop, "new.jst")));
                // An empty name is dropped silently: no message appears, no ".jst" file is made,
                // and the row keeps "new".
                Assert.Empty(rename("new", ""));
                Assert.True(File.Exists(Path.Combine(desktop, "new.jst")));
                Assert.False(File.Exists(Path.Combine(desktop, ".jst")));
                Assert.Equal("new", row(steps, "new").Cells["mName"].Value);
                main.Close();
            }
        }

        [Fact]
        public void DeleteKeyRemovesTheFilesAndTheirRows()
        {
            string desktop = Support.NewFolder();
            File.WriteAllBytes(Path.Combine(desktop, "gone.jst"), new byte[32]);
            File.WriteAllBytes(Path.Combine(desktop, "kept.jtl"), new byte[32]);
            File.WriteAllBytes(Path.Combine(desktop, "gone.v2.jst"), new byte[32]);
            using (Main main = Support.NewMain(desktop))
            {
                DataGridViewEx steps = Support.Get<DataGridViewEx>(main, "mStepView");
                steps.ClearSelection();
                row(steps, "gone").Selected = true;
                // One Delete key press removes both selected rows and their files, while the
                // unselected .jtl file and its row stay.
                row(steps, "gone.v2").Selected = true;
                Support.Call(steps, "keyDown", steps, new KeyEventArgs(Keys.Delete));
                Assert.False(File.Exists(Path.Combine(desktop, "gone.jst")));
                Assert.False(File.Exists(Path.Combine(desktop, "gone.v2.jst")));
                Assert.True(File.Exists(Path.Combine(desktop, "kept.jtl")));
                Assert.Equal(new[] { "kept" }, steps.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["mName"].Value));
                main.Close();
            }
        }

        [Fact]
        public void OpenStartsTheStepOrSetToolWithTheFile()
        {
            string desktop = Support.NewFolder();
            string tools = Support.NewFolder();
            string step = Path.Combine(desktop, "a.jst");
            File.WriteAllBytes(step, new byte[32]);
            string stepTool = Support.Tool(tools, "GARVETIX_STEP.exe");
            // JStepPath names the tool for .jst files, and a double-click on the row is expected
            // to start it with the file's full path as its argument.
            using (Main main = Support.NewMain(desktop, new PathSetting() { JStepPath = stepTool }))
            {
                DataGridViewEx steps = Support.Get<DataGridViewEx>(main, "mStepView");
                steps.Rows[0].Selected = true;
                Support.Call(steps, "cellDoubleClick", steps, new DataGridViewCellEventArgs(1, 0));
                Assert.Equal(step, Support.ToolArgs(stepTool));
                main.Close();
            }
        }
    }
}
