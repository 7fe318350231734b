/*
 * UI tests for the pattern view. They write pattern and DXF files into fresh folders, open a Main
 * over them and read private fields through Support. The checks cover the thumbnails built, their
 * parsed names and counts, the DXF blocks, the grid layout, and selection by mouse and keys.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SOLNEVEX.Data;
using SOLNEVEX.Data.Dxf;
using SOLNEVEX.Data.Pattern;
using Xunit;

namespace SOLNEVEX.Tests
{
    public class PatternTests : TestBase
    {
        /// <summary>POINT, LINE, CIRCLE, ARC, ELLIPSE, LWPOLYLINE with a bulge, closed POLYLINE,
        /// SPLINE and an INSERT of a BLOCK, each on its own layer.</summary>
        public const string Shapes =
            "0|SECTION|2|HEADER|9|$ACADVER|1|AC1015|0|ENDSEC|" +
            "0|SECTION|2|BLOCKS|0|BLOCK|8|0|2|BLK1|10|1|20|0|0|LINE|8|0|10|1|20|0|11|11|21|0|0|ENDBLK|0|ENDSEC|" +
            "0|SECTION|2|ENTITIES|" +
            "0|POINT|8|P|10|50|20|50|" +
            "0|LINE|8|L|10|0|20|0|11|20|21|0|" +
            "0|CIRCLE|8|C|10|40|20|0|40|5|" +
            "0|ARC|8|A|10|60|20|0|40|5|50|0|51|90|" +
            "0|ELLIPSE|8|E|10|80|20|0|11|10|21|0|40|0.5|41|0|42|6.283185|" +
            "0|LWPOLYLINE|8|W|90|2|70|0|10|0|20|30|42|1|10|10|20|30|" +
            "0|POLYLINE|8|Y|66|1|70|1|0|VERTEX|8|Y|10|30|20|30|0|VERTEX|8|Y|10|40|20|30|0|VERTEX|8|Y|10|40|20|40|0|SEQEND|" +
            "0|SPLINE|8|S|70|0|72|6|73|3|74|0|40|0|40|0|40|0|40|1|40|1|40|1|10|60|20|30|10|65|20|40|10|70|20|30|" +
            "0|INSERT|8|I|2|BLK1|10|0|20|-20|" +
            "0|ENDSEC|0|EOF";

        /// <summary>
        /// Each "|" becomes a line break, so the file alternates group code lines and value lines
        /// and ends with a newline.
        /// </summary>
        public static string Dxf(string folder, string name, string pairs)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, pairs.Replace("|", "\n") + "\n");
            return path;
        }

        /// <summary>
        /// The thumbnails are reached through the private view field and its private list, which
        /// the tests index by grid position.
        /// </summary>
        public static List<Thumbnail> Thumbnails(Main main)
        {
            PictureBoxEx view = Support.Get<PictureBoxEx>(main, "mPatternView");
            return Support.Get<List<Thumbnail>>(view, "mPatternBlockList");
        }

        [Fact]
        public void PatternFileShowsAsThumbnailWithItsStitchCounts()
        {
            string desktop = Support.NewFolder();
            // "square.100.ptj" is expected to split into name "square" and number "100"; seven
            // total and four actual stitches and version "X199" are expected from this file.
            Support.Pattern(desktop, "square.100.ptj", 30, 0, 0, 30, -30, 0, 0, -30);
            using (Main main = Support.NewMain(desktop))
            {
                PatternBlock block = (PatternBlock)Thumbnails(main).Single();
                Assert.Equal("square.100.ptj", block.mFullFileName);
                Assert.Equal("square", block.mPatternName);
                Assert.Equal("100", block.mPatternNo);
                Assert.Equal("7 stitches", block.mTotalStitches);
                Assert.Equal("4 stitches", block.mActualStitches);
                Assert.Equal("X199", block.mDataVer);
                Assert.NotNull(block.Image);
                main.Close();
            }
        }

        [Fact]
        public void OnlyWellNamedCompletePatternsAreShown()
        {
            // The folder name holds a dot, and its valid files are still expected in the list.
            string folder = Directory.CreateDirectory(Path.Combine(Support.NewFolder(), "with.dot")).FullName;
            Support.Pattern(folder, "good.9999.ptj", 10, 0);
            // Each of these is expected to be left out: a two-digit number, no number at all, and
            // a thirteen-character name.
            Support.Pattern(folder, "low.99.ptj", 10, 0);
            Support.Pattern(folder, "nonumber.ptj", 10, 0);
            Support.Pattern(folder, "thirteenchars.100.ptj", 10, 0);
            // short.100.ptj is a full copy of a valid file, and x.100.ptj is then cut to its first
            // 100 bytes, so only the copy stays complete.
            File.Copy(Support.Pattern(folder, "x.100.ptj", 10, 0), Path.Combine(folder, "short.100.ptj"));
            File.WriteAllBytes(Path.Combine(folder, "x.100.ptj"), File.ReadAllBytes(Path.Combine(folder, "short.100.ptj")).Take(100).ToArray());
            byte[] noEnd = File.ReadAllBytes(Path.Combine(folder, "short.100.ptj"));
            // Zeroing the byte fifteen from the end is expected to keep noend.100.ptj out of the
            // list.
            noEnd[noEnd.Length - 15] = 0;
            File.WriteAllBytes(Path.Combine(folder, "noend.100.ptj"), noEnd);
            using (Main main = Support.NewMain(folder))
            {
                Assert.Equal(new[] { "good.9999.ptj", "short.100.ptj" }, Thumbnails(main).Select(t => t.mFullFileName).OrderBy(n => n));
                main.Close();
            }
        }

        [Fact]
        public void DxfEntitiesAreGatheredIntoBlocksThatHoldThem()
        {
            string path = Dxf(Support.NewFolder(), "shapes.dxf", Shapes);
            // Lines are paired two at a time into a code and a value for AnalysDXF. GetBlocks is
            // expected to return 0 and give one block per layer.
            List<DxfData> data = File.ReadAllLines(path).Select((line, i) => new { line, i }).GroupBy(x => x.i / 2)
                .Select(g => new DxfData(int.Parse(g.First().line), g.Last().line)).ToList();
            List<Block> blocks = new List<Block>();
            Assert.Equal(0, new AnalysDXF(data).GetBlocks(3, 2, ref blocks));

            Assert.Equal(new[] { "A", "C", "E", "I", "L", "P", "S", "W", "Y" }, blocks.Select(b => b.Layer).OrderBy(l => l));
            // Each block holds exactly one shape, and the block's bounds must enclose that shape's
            // bounds.
            foreach (Block block in blocks)
            {
                DxfBase shape = block.Data.Single();
                Assert.True(block.Min.X <= shape.Min.X && block.Min.Y <= shape.Min.Y);
                Assert.True(shape.Max.X <= block.Max.X && shape.Max.Y <= block.Max.Y);
            }
            Block bulge = blocks.Single(b => b.Layer == "W");
            // A bulge of 1 from (0,30) to (10,30) is a half circle with centre (5,30) and radius
            // 5. Its start angle is pi and its sweep is 4·atan(1) = pi, so it dips to y 25 and
            // never rises above 30.
            Assert.Equal(-5 + 30, bulge.Min.Y, 1);
            Assert.Equal(30, bulge.Max.Y, 1);
            Block spline = blocks.Single(b => b.Layer == "S");
            // Knots 0,0,0,1,1,1 with three control points make a quadratic curve; its highest
            // point, (65,35), lies at u 0.5, and it starts at x 60.
            Assert.Equal(35, spline.Max.Y, 1);
            Assert.Equal(60, spline.Min.X, 1);
            Block polyline = blocks.Single(b => b.Layer == "Y");
            // The closed polyline's path ends back at its first vertex, so the start and end X
            // match.
            Assert.Equal(polyline.Data[0].Starting.X, polyline.Data[0].Ending.X);
            Block insert = blocks.Single(b => b.Layer == "I");
            // BLK1's line runs from (1,0) to (11,0) with base point (1,0). Inserted at (0,-20), it
            // is expected at (0,-20) to (10,-20), with the base point subtracted.
            Assert.Equal(new[] { 0f, -20f, 10f, -20f }, new[] { insert.Min.X, insert.Min.Y, insert.Max.X, insert.Max.Y });
        }

        [Fact]
        public void DxfFileShowsAsThumbnail()
        {
            string desktop = Support.NewFolder();
            Dxf(desktop, "shapes.dxf", Shapes);
            using (Main main = Support.NewMain(desktop))
            {
                DxfBlock block = (DxfBlock)Thumbnails(main).Single();
                Assert.Equal("shapes.dxf", block.mFullFileName);
                Assert.Equal("AC1015", Support.Get<string>(block, "mDataVer"));
                Assert.Equal(9, Support.Get<List<Block>>(block, "mBlocks").Count);
                main.Close();
            }
        }

        [Fact]
        public void ViewColumnSetsTheGrid()
        {
            string desktop = Support.NewFolder();
            foreach (int no in new[] { 100, 200, 300 }) Support.Pattern(desktop, "p." + no + ".ptj", 10, 0);
            using (Main main = Support.NewMain(desktop))
            {
                ComboBox column = Support.Get<ComboBox>(main, "mViewColumn");
                // With two columns, the third tile goes on a second row under the first; with
                // three, all sit on one row and the tiles are narrower.
                column.SelectedItem = "2";
                Thumbnail third = Thumbnails(main)[2];
                Assert.True(third.Top > Thumbnails(main)[0].Bottom);
                Assert.Equal(Thumbnails(main)[0].Left, third.Left);
                int twoWide = third.Width;

                column.SelectedItem = "3";
                third = Thumbnails(main)[2];
                Assert.Equal(Thumbnails(main)[0].Top, third.Top);
                Assert.True(third.Width < twoWide);
                main.Close();
            }
        }

        [Fact]
        public void ClickSelectsOneCtrlASelectsAllEscapeClears()
        {
            string desktop = Support.NewFolder();
            foreach (int no in new[] { 100, 200, 300 }) Support.Pattern(desktop, "p." + no + ".ptj", 10, 0);
            using (Main main = Support.NewMain(desktop))
            {
                PictureBoxEx view = Support.Get<PictureBoxEx>(main, "mPatternView");
                List<Thumbnail> tiles = Thumbnails(main);
                Control area = Support.Get<Control>(tiles[1], "mDrawArea");
                // A left press on the second tile's drawing area selects only that tile, which
                // shows as its ControlDark back colour.
                Support.Call(area, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal(new[] { false, true, false }, tiles.Select(t => t.BackColor == System.Drawing.SystemColors.ControlDark));

                // Ctrl+A on key down selects every tile; Escape acts on key up and returns every
                // tile to the Control colour.
                Support.Call(view, "keyDown", view, new KeyEventArgs(Keys.A | Keys.Control));
                Assert.All(tiles, t => Assert.Equal(System.Drawing.SystemColors.ControlDark, t.BackColor));

                Support.Call(view, "keyUp", view, new KeyEventArgs(Keys.Escape));
                Assert.All(tiles, t => Assert.Equal(System.Drawing.SystemColors.Control, t.BackColor));
                main.Close();
            }
        }
    }
}
