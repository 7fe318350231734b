using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SOLNEVEX.Step;
using SOLNEVEX.Tree;
using Xunit;

namespace SOLNEVEX.Tests
{
    public class TreeMenuTests : TestBase
    {
        /// <summary>Renames the selected node as the user does: F2, a new label, Enter.</summary>
        private static List<string> rename(TreeViewEx tree, string label)
        {
            // Returns the texts of any dialogs raised. An empty list means the rename went through
            // silently.
            return Support.Answer(() =>
            {
                // F2 goes straight to the tree's keyUp handler, which opens the label editor that
                // is found next.
                Support.Call(tree, "keyUp", tree, new KeyEventArgs(Keys.F2));
                Support.Find(tree, c => c is TextBox).Text = label;
                // False commits the new label, as Enter does.
                tree.SelectedNode.EndEdit(false);
            });
        }

        [Fact]
        public void RenameMovesTheFolderAndRefusesADuplicate()
        {
            string desktop = Support.NewFolder();
            Directory.CreateDirectory(Path.Combine(desktop, "old"));
            // A second folder lets a rename onto an existing name be tried.
            Directory.CreateDirectory(Path.Combine(desktop, "other"));
            using (Main main = Support.NewMain(desktop))
            {
                TreeViewEx tree = main.TreeView;
                tree.SelectedNode = Support.Child(tree.Nodes[0], "old");
                Assert.Empty(rename(tree, "new"));
                Assert.True(Directory.Exists(Path.Combine(desktop, "new")));
                Assert.False(Directory.Exists(Path.Combine(desktop, "old")));
                Assert.NotNull(Support.Child(tree.Nodes[0], "new"));

                Assert.Equal(new[] { "SOLNEVEX: A folder with the same name already exists." }, rename(tree, "other"));
                Assert.True(Directory.Exists(Path.Combine(desktop, "new")));
                // A trailing blank is enough to make the name invalid. The folder stays as it was.
                Assert.Equal(new[] { "SOLNEVEX: The folder name is not valid." }, rename(tree, "blank "));
                Assert.True(Directory.Exists(Path.Combine(desktop, "new")));
                main.Close();
            }
        }

        [Fact]
        public void CreateDeleteAndExploreFolder()
        {
            string desktop = Support.NewFolder();
            using (Main main = Support.NewMain(desktop))
            {
                TreeViewEx tree = main.TreeView;
                tree.SelectedNode = tree.Nodes[0];
                // A new folder opens in label edit. Cancelling the edit keeps the default name
                // "Folder".
                Support.Menu(tree, "createFolder_menu");
                tree.SelectedNode.EndEdit(true);
                Assert.True(Directory.Exists(Path.Combine(desktop, "Folder")));
                TreeNode folder = Support.Child(tree.Nodes[0], "Folder");
                Assert.NotNull(folder);

                tree.SelectedNode = folder;
                // Deleting raises no dialog.
                Assert.Empty(Support.Answer(() => Support.Menu(tree, "deleteFolder_menu")));
                Assert.False(Directory.Exists(Path.Combine(desktop, "Folder")));
                Assert.Null(Support.Child(tree.Nodes[0], "Folder"));

                string opener = Support.Opener();
                tree.SelectedNode = tree.Nodes[0];
                Support.Menu(tree, "explore_menu");
                // Explore starts the opener with the folder path as its only argument.
                Assert.Equal(desktop, Support.ToolArgs(opener));
                main.Close();
            }
        }

        [Fact]
        public void PasteMovesCutStepFilesAndCopiesCopiedOnes()
        {
            string desktop = Support.NewFolder();
            File.WriteAllBytes(Path.Combine(desktop, "cut.jst"), new byte[32]);
            File.WriteAllBytes(Path.Combine(desktop, "copy.jtl"), new byte[32]);
            string target = Directory.CreateDirectory(Path.Combine(desktop, "target")).FullName;
            using (Main main = Support.NewMain(desktop))
            {
                TreeViewEx tree = main.TreeView;
                DataGridViewEx steps = Support.Get<DataGridViewEx>(main, "mStepView");
                // The desktop folder is also reached from the root drive, by its path.
                TreeNode byPath = tree.getNodeFromPath(desktop);
                // Image index 5 marks a folder that holds step files and no patterns.
                Assert.Equal(5, byPath.ImageIndex);

                steps.SelectAll();
                Support.Call(steps, "keyDown", steps, new KeyEventArgs(Keys.Control | Keys.X));
                tree.SelectedNode = Support.Child(tree.Nodes[0], "target");
                Support.Menu(tree, "paste_menu");
                Assert.True(File.Exists(Path.Combine(target, "cut.jst")));
                Assert.False(File.Exists(Path.Combine(desktop, "cut.jst")));
                // Both the target node and the node reached by path change their icon, so every
                // node for a folder is updated after a paste.
                Assert.Equal(5, tree.SelectedNode.ImageIndex);
                Assert.Equal(2, byPath.ImageIndex);

                steps.ClearSelection();
                steps.Rows.Cast<DataGridViewRow>().First(r => "copy" == (string)r.Cells["mName"].Value).Selected = true;
                steps.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "Copy (append)").PerformClick();
                // A copy leaves the source in place, so the file ends up in both folders.
                tree.SelectedNode = tree.Nodes[0];
                Support.Menu(tree, "paste_menu");
                Assert.True(File.Exists(Path.Combine(target, "copy.jtl")));
                Assert.True(File.Exists(Path.Combine(desktop, "copy.jtl")));
                Assert.Equal(1, steps.RowCount);
                main.Close();
            }
        }
    }
}
