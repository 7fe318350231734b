using System.IO;
using System.Linq;
using System.Windows.Forms;
using SOLNEVEX.Data.Pattern;
using SOLNEVEX.Step;
using SOLNEVEX.Tree;
using Xunit;

namespace SOLNEVEX.Tests
{
    public class TreeTests : TestBase
    {
        [Fact]
        public void SelectingAFolderFillsTheViewsAndTheCounts()
        {
            string desktop = Support.NewFolder();
            string both = Directory.CreateDirectory(Path.Combine(desktop, "both")).FullName;
            // "both" gets one pattern and one step file. "steps" gets a step file and an empty
            // subfolder.
            Support.Pattern(both, "a.100.ptj", 10, 0, 0, 10);
            File.WriteAllBytes(Path.Combine(both, "s.jst"), new byte[32]);
            Directory.CreateDirectory(Path.Combine(desktop, "steps", "inner"));
            File.WriteAllBytes(Path.Combine(desktop, "steps", "t.jtl"), new byte[32]);
            using (Main main = Support.NewMain(desktop))
            {
                TreeViewEx tree = main.TreeView;
                TreeNode top = tree.Nodes[0];
                Assert.Equal("Desktop", top.Text);
                // Index 6 marks a folder holding both patterns and step files, while 5 marks step
                // files alone.
                Assert.Equal(6, Support.Child(top, "both").ImageIndex);
                Assert.Equal(5, Support.Child(top, "steps").ImageIndex);

                tree.SelectedNode = Support.Child(top, "both");
                Assert.Equal(1, Support.Get<PictureBoxEx>(main, "mPatternView").PatternCount);
                Assert.Equal(1, Support.Get<DataGridViewEx>(main, "mStepView").RowCount);
                // The status bar shows the counts for the selected folder.
                Assert.Equal("Patterns: 1", Support.Get<ToolStripStatusLabel>(main, "toolStripStatusLabelPattern").Text);
                Assert.Equal("Step/set files: 1", Support.Get<ToolStripStatusLabel>(main, "toolStripStatusLabelStep").Text);
                main.Close();
            }
        }

        [Fact]
        public void ExpandLoadsOneLevelAheadRefreshRebuildsAndSwitchHides()
        {
            string desktop = Support.NewFolder();
            Directory.CreateDirectory(Path.Combine(desktop, "a", "b", "c"));
            using (Main main = Support.NewMain(desktop))
            {
                TreeViewEx tree = main.TreeView;
                TreeNode a = Support.Child(tree.Nodes[0], "a");
                // Children are loaded one level below the expanded node. "a" stays empty until its
                // parent expands, and "c" appears only once "a" expands.
                Assert.Empty(a.Nodes);
                tree.Nodes[0].Expand();
                Assert.Empty(Support.Child(a, "b").Nodes);
                a.Expand();
                Assert.Equal("c", Support.Child(a, "b").Nodes[0].Text);

                // A folder created after the tree was built appears only after a refresh.
                Directory.CreateDirectory(Path.Combine(desktop, "new"));
                Support.Get<Button>(main, "mRefresh").PerformClick();
                Assert.Equal("new", Support.Child(tree.Nodes[0], "new").Text);

                SplitContainer split = Support.Get<SplitContainer>(main, "mMainSplit");
                // Each press of the switch toggles whether the tree panel is collapsed.
                Support.Get<Button>(main, "mDisplaySwitch").PerformClick();
                Assert.True(split.Panel1Collapsed);
                Support.Get<Button>(main, "mDisplaySwitch").PerformClick();
                Assert.False(split.Panel1Collapsed);
                main.Close();
            }
        }
    }
}
