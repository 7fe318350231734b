using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SOLNEVEX.Data;
using SOLNEVEX.Data.Dxf;
using SOLNEVEX.Data.Pattern;
using SOLNEVEX.Tree;
using SOLNEVEX.Window;
using SOLNEVEX.Xml;
using Xunit;

namespace SOLNEVEX.Tests
{
    public class ThumbnailTests : TestBase
    {
        /// <summary>Clicks the thumbnail, which shows its buttons, then presses one of them.</summary>
        private static List<string> press(Thumbnail tile, string button, params System.Action<Form>[] answers)
        {
            Support.Call(Support.Get<Control>(tile, "mDrawArea"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            return Support.Answer(() => Support.Get<ToolStripButton>(tile, button).PerformClick(), answers);
        }

        private static Thumbnail tile(Main main)
        {
            return PatternTests.Thumbnails(main).Single();
        }

        [Fact]
        public void NoteIsSavedBesideTheFileAndShown()
        {
            string desktop = Support.NewFolder();
            Support.Pattern(desktop, "a.100.ptj", 10, 0);
            using (Main main = Support.NewMain(desktop))
            {
                Assert.Equal(new[] { "Note" }, press(tile(main), "mClickMenuMemo", Support.Type("first line")));
                Assert.Equal("first line", File.ReadAllText(Path.Combine(desktop, "ptj_a.100.txt")));
                Assert.Equal("first line", Support.Get<Label>(tile(main), "mCNote").Text);

                press(tile(main), "mClickMenuMemo", Support.Press("Cancel"));
                Assert.Equal("first line", File.ReadAllText(Path.Combine(desktop, "ptj_a.100.txt")));
                main.Close();
            }
        }

        [Fact]
        public void RenameKeepsTheFileAndItsNoteInTheFolderAndRefusesClashes()
        {
            string desktop = Support.NewFolder();
            Support.Pattern(desktop, "a.100.ptj", 10, 0);
            Support.Pattern(desktop, "taken.100.ptj", 10, 0);
            File.WriteAllText(Path.Combine(desktop, "ptj_a.100.txt"), "note");
            using (Main main = Support.NewMain(desktop))
            {
                Thumbnail a = PatternTests.Thumbnails(main).First(t => t.mFullFileName == "a.100.ptj");
                Assert.Equal(new[] { "Rename" }, press(a, "mClickMenuRename", Support.Type("b.100.ptj")));
                Assert.True(File.Exists(Path.Combine(desktop, "b.100.ptj")));
                Assert.Equal("note", File.ReadAllText(Path.Combine(desktop, "ptj_b.100.txt")));
                Assert.False(File.Exists(Path.Combine(desktop, "a.100.ptj")));
                Assert.Contains("b.100.ptj", PatternTests.Thumbnails(main).Select(t => t.mFullFileName));

                Thumbnail b = PatternTests.Thumbnails(main).First(t => t.mFullFileName == "b.100.ptj");
                Assert.Equal("SOLNEVEX: A file with the same name already exists.", press(b, "mClickMenuRename", Support.Type("taken.100.ptj"))[1]);
                Assert.Equal("SOLNEVEX: The file name is not valid.", press(b, "mClickMenuRename", Support.Type("a/b.100.ptj"))[1]);
                Assert.True(File.Exists(Path.Combine(desktop, "b.100.ptj")));
                main.Close();
            }
        }

        [Fact]
        public void DeleteRemovesTheFileAndItsNote()
        {
            string desktop = Support.NewFolder();
            Support.Pattern(desktop, "a.100.ptj", 10, 0);
            File.WriteAllText(Path.Combine(desktop, "ptj_a.100.txt"), "note");
            using (Main main = Support.NewMain(desktop))
            {
                press(tile(main), "mClickMenuDelete");
                Assert.False(File.Exists(Path.Combine(desktop, "a.100.ptj")));
                Assert.False(File.Exists(Path.Combine(desktop, "ptj_a.100.txt")));
                Assert.Empty(PatternTests.Thumbnails(main));
                main.Close();
            }
        }

        [Fact]
        public void DetailsListThePatternAndLeaveTheThumbnailWhole()
        {
            string desktop = Support.NewFolder();
            Support.Pattern(desktop, "a.100.ptj", 10, 0, 10, 0);
            using (Main main = Support.NewMain(desktop))
            {
                List<string> rows = new List<string>();
                press(tile(main), "mClickMenuPatInfo", dialog =>
                {
                    DataGridView grid = (DataGridView)Support.Find(dialog, c => c is DataGridViewDetails);
                    rows.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value));
                    dialog.Close();
                });
                Assert.Equal(new[] { "Pattern No.=100", "Pattern name=a", "Total stitches=5 stitches", "Stitches=2 stitches" }, rows.Take(4));
                Assert.Contains("Type=J", rows);
                Assert.NotNull(((PatternBlock)tile(main)).Image);
                Assert.False(tile(main).IsDisposed);
                main.Close();
            }
        }

        [Fact]
        public void EditAndDoubleClickStartTheConfiguredTools()
        {
            string desktop = Support.NewFolder();
            string tools = Support.NewFolder();
            string pattern = Support.Pattern(desktop, "a.100.ptj", 10, 0);
            string drawing = PatternTests.Dxf(desktop, "b.dxf", PatternTests.Shapes);
            string ptnjx = Support.Tool(tools, "PTNJX.exe");
            string dxf = Support.Tool(tools, "DxfConverter_J.exe");
            using (Main main = Support.NewMain(desktop, new PathSetting() { PTNJXPath = ptnjx, DXFConverterJPath = dxf }))
            {
                List<Thumbnail> tiles = PatternTests.Thumbnails(main);
                press(tiles.OfType<PatternBlock>().Single(), "mClickMenuEdit");
                Assert.Equal(pattern, Support.ToolArgs(ptnjx));
                File.Delete(ptnjx + ".args");

                Support.Call(tiles.OfType<PatternBlock>().Single(), "mCLabelCommonPat_MouseDoubleClick", null, new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
                Assert.Equal(pattern, Support.ToolArgs(ptnjx));

                press(tiles.OfType<DxfBlock>().Single(), "mClickMenuEdit");
                Assert.Equal(drawing, Support.ToolArgs(dxf));
                main.Close();
            }
        }

        /// <summary>Drags the thumbnail over the node and drops it, as Windows Forms does.</summary>
        private static List<string> drop(TreeViewEx tree, TreeNode target, Control tile, bool ctrl)
        {
            DataObject data = new DataObject(new List<Control> { tile });
            Point at = tree.PointToScreen(new Point(target.Bounds.X + 2, target.Bounds.Y + 2));
            int keys = ctrl ? 8 : 1;
            DragDropEffects allowed = DragDropEffects.Copy | DragDropEffects.Move;
            Support.Call(tree, "OnDragEnter", new DragEventArgs(data, keys, at.X, at.Y, allowed, DragDropEffects.None));
            DragEventArgs over = new DragEventArgs(data, keys, at.X, at.Y, allowed, DragDropEffects.None);
            Support.Call(tree, "OnDragOver", over);
            Assert.Same(target, tree.SelectedNode);
            return Support.Answer(() => Support.Call(tree, "OnDragDrop", new DragEventArgs(data, keys, at.X, at.Y, allowed, over.Effect)));
        }

        [Fact]
        public void DropOnAFolderMovesTheFileWithItsNoteAndCtrlCopies()
        {
            string desktop = Support.NewFolder();
            string target = Directory.CreateDirectory(Path.Combine(desktop, "target")).FullName;
            Support.Pattern(desktop, "a.100.ptj", 10, 0);
            Support.Pattern(desktop, "b.200.ptj", 10, 0);
            File.WriteAllText(Path.Combine(desktop, "ptj_a.100.txt"), "note");
            using (Main main = Support.NewMain(desktop))
            {
                TreeViewEx tree = main.TreeView;
                tree.Nodes[0].Expand();
                TreeNode folder = tree.Nodes[0].Nodes[0];
                Assert.Empty(drop(tree, folder, PatternTests.Thumbnails(main).First(t => t.mFullFileName == "a.100.ptj"), false));
                Assert.True(File.Exists(Path.Combine(target, "a.100.ptj")));
                Assert.Equal("note", File.ReadAllText(Path.Combine(target, "ptj_a.100.txt")));
                Assert.False(File.Exists(Path.Combine(desktop, "a.100.ptj")));
                Assert.False(File.Exists(Path.Combine(desktop, "ptj_a.100.txt")));
                Assert.Same(tree.Nodes[0], tree.SelectedNode);
                Assert.Equal(4, folder.ImageIndex);

                Assert.Empty(drop(tree, folder, PatternTests.Thumbnails(main)[0], true));
                Assert.True(File.Exists(Path.Combine(target, "b.200.ptj")));
                Assert.True(File.Exists(Path.Combine(desktop, "b.200.ptj")));

                Assert.Equal(new[] { "SOLNEVEX: The files are already in this folder." }, drop(tree, tree.Nodes[0], PatternTests.Thumbnails(main)[0], false));
                Assert.True(File.Exists(Path.Combine(desktop, "b.200.ptj")));
                main.Close();
            }
        }

        [Fact]
        public void DragOfAControlWiderThanAnImageListStarts()
        {
            using (Form owner = new Form())
            {
                Panel wide = new Panel() { Size = new Size(300, 40) };
                owner.Controls.Add(wide);
                owner.Show();
                ElveMex.DragDrop.DragDropSender sender = new ElveMex.DragDrop.DragDropSender(typeof(Panel), owner);
                sender.Attach(wide);
                // Mono's drag loop ends on Escape, which is waiting in the queue.
                System.Type msg = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
                typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(System.IntPtr), msg, typeof(System.IntPtr), typeof(System.IntPtr) }, null)
                    .Invoke(null, new object[] { owner.Handle, System.Enum.ToObject(msg, 0x100), (System.IntPtr)27, System.IntPtr.Zero });
                Support.Call(sender, "mouseDown", wide, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Null(Record.Exception(() => Support.Call(sender, "mouseMove", wide, new MouseEventArgs(MouseButtons.Left, 0, 50, 5, 0))));
            }
        }
    }
}
