using System.Drawing;
using System.Windows.Forms;
using SOLNEVEX.Properties;
using SOLNEVEX.Data.Pattern;

namespace SOLNEVEX.Window
{
    /// <summary>
    /// Modal dialog listing a pattern's details. The grid owns and disposes the block it shows, so
    /// it is given its own copy read from the same file and the thumbnail stays alive.
    /// </summary>
    public class DispDetails : Form
    {
        public DispDetails(PatternBlock pPatternBlock)
        {
            this.Text = Resources.Text_PatternDispToolChip_Detailed;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(360, 300);

            DataGridViewDetails tGrid = new DataGridViewDetails(
                new PatternBlock(pPatternBlock.ID, pPatternBlock.FileName, pPatternBlock.Width, pPatternBlock.Height));
            tGrid.Dock = DockStyle.Fill;
            tGrid.RowHeadersVisible = false;
            this.Controls.Add(tGrid);
            tGrid.UpdateView();
        }
    }
}
