/*
 * Shows one stitch-pattern file as a clickable thumbnail tile. The constructor accepts a file name
 * of three dot-separated parts with extension ptj and a number from 100 to 9999, builds the child
 * labels, hidden toolbar, picture box and context menu, then reads the file through a format
 * reader that checks the header and exact length and converts the bytes with GarveTix1 routines
 * into the JAData array mStitchDatas. The count up to the first control-31 record (mBADataCount)
 * bounds all later work: updatePosition derives bounds and centre, and Draw calls GDataChanged to
 * create mImage before DrawPatternImage scales the stitch path into it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SOLNEVEX.Data.Pattern;
using SOLNEVEX.PLK;
using SOLNEVEX.Properties;
using SOLNEVEX.Window;

namespace SOLNEVEX.Data.Pattern
{
    /// <summary>
    /// Every label and the picture box subscribe to the shared mCLabelCommon click, mouse and
    /// double-click handlers, which the tile itself also gets after a successful read, so a press
    /// anywhere on the tile is handled alike; the toolbar and the context menu both route to the
    /// same five note, edit, delete, rename and detail handlers.
    /// </summary>
    public class PatternBlock : Thumbnail, Drawing
    {
        /// <summary>
        /// Paired caption and value labels: relayoutControl stacks the five captions in the left
        /// half and the values in the right half under the picture box. The captions get their
        /// localized text only after a successful read in readPatternData; mCTitleFileName gets the
        /// pattern-name caption in updateText.
        /// </summary>
        private Label mCTitlePatternNo;
        private Label mCTitleFileName;
        private Label mCTitleDataType;
        private Label mCTitleSewingNo;
        private Label mCTotalStitch;
        private Label mCPatternNo;
        private Label mCFileName;
        private Label mCDataType;
        private Label mCSewingNo;

        public const int BLOCK_WIDTH = 70;
        public const int BLOCK_HEIGHT = 70;
        /// <summary>
        /// Side length in pixels of each needle square; drawOrgBlock doubles it, so each arm of the
        /// origin cross reaches 10 pixels from the origin.
        /// </summary>
        public const int NEEDLE_POINT = 5;
        /// <summary>
        /// Diameter in pixels of the filled circle drawCodes puts on records whose masked control
        /// is 6.
        /// </summary>
        public const int DSP2HP_POINT = 10;
        /// <summary>
        /// Diameter in pixels of the outlined circle drawCodes puts on records whose masked control
        /// falls to its default case.
        /// </summary>
        public const int DSPCODE_POINT = 10;
        /// <summary>
        /// Label height used by updateText and the toolbar height; relayoutControl also subtracts
        /// it from the tile width to size the note label.
        /// </summary>
        public const int MARGIN = 20;
        /// <summary>
        /// Public brushes, so callers may change the marker colours; DSPCODE_COLOR is wrapped in a
        /// one-pixel Pen for the outlined circles, while DSP2HP_COLOR fills the solid ones.
        /// </summary>
        public Brush DSP2HP_COLOR = Brushes.Magenta;
        public Brush DSPCODE_COLOR = Brushes.Magenta;
        /// <summary>
        /// mNeedleColor starts as NORMAL_NEEDLE and colours both the stitch lines and the ordinary
        /// needle squares; tacking squares use BACKTACKING_NEEDLE and the origin cross uses
        /// ORIGIN_COLOR.
        /// </summary>
        private Color NORMAL_NEEDLE = Color.White;
        private Color SELECTED_NEEDLE = Color.Yellow;
        private Color UNDECIDED_NEEDLE = Color.Red;
        private Color BACKTACKING_NEEDLE = Color.SkyBlue;
        private Color ORIGIN_COLOR = Color.Red;

        /// <summary>
        /// Bitmap the pattern is rendered into and then shown by mDrawArea; GDataChanged replaces
        /// it at the picture box's size, and drawPatternImage and getImageFitZoomRate read its
        /// size, so it must exist before either runs.
        /// </summary>
        private Bitmap mImage;
        private stHead_J mHeader;
        /// <summary>
        /// Fixed-capacity record array of GarveTix1.MAX_JASTITCHDATA_SIZE entries, written index by
        /// index by the readers; only the first mBADataCount entries are drawn or measured.
        /// </summary>
        private JAData[] mStitchDatas;
        /// <summary>
        /// Midpoint of mMin and mMax, set by updatePosition; drawPatternImage subtracts it from
        /// mStartPosition so the pattern's centre lands on the centre of the target area.
        /// </summary>
        private PointF mCenter;
        /// <summary>
        /// Point where position accumulation begins in updatePosition and drawPatternImage;
        /// together with mIsFirstBlock it decides whether leading move records are skipped when
        /// drawing.
        /// </summary>
        private PointF mStartPosition;
        /// <summary>
        /// Bounding box of the accumulated record positions in record units, start point included;
        /// every updatePosition call recomputes it from scratch.
        /// </summary>
        private PointF mMin;
        private PointF mMax;
        private float mZoomRate;
        /// <summary>
        /// Starts true; while it is true and mStartPosition is (0,0), drawPatternImage draws every
        /// record from the origin instead of skipping the leading move records.
        /// </summary>
        public bool mIsFirstBlock;
        /// <summary>
        /// When true, drawNeedles goes on to drawCodes, which marks records with circles; it is
        /// consulted only when needles are drawn at all.
        /// </summary>
        private bool mIsDispCode;
        /// <summary>
        /// Number of records in use: the index of the first record whose unmasked control equals
        /// 31, plus one, so that record is included. Zero, when no such record exists, makes
        /// drawPatternImage return without drawing.
        /// </summary>
        private short mBADataCount;
        private Color mNeedleColor;
        /// <summary>
        /// When set, drawPatternImage frames the tile bounds in red after drawing; mIsBoxed adds a
        /// black frame around the whole bitmap, drawn both by drawOrgBlock and at the end of
        /// drawPatternImage.
        /// </summary>
        private bool mIsActive;
        private bool mIsBoxed;
        /// <summary>
        /// Format chosen from the file name; readPatternData resets it to None when reading fails,
        /// and PatDataType exposes it.
        /// </summary>
        private PatternDataType mPatDataType;

        /// <summary>
        /// Display strings read by the details dialog, which receives this tile; readPatternData
        /// resets the size, version, thickness and table fields to "-" before each read, and the
        /// format readers fill them only as far as conversion succeeds.
        /// </summary>
        public string mPatternNo = null;
        public string mPatternName = null;
        public string mTotalStitches = null;
        public string mActualStitches = null;
        public string mType = null;
        public string mDate = null;
        public string mGDataSize = null;
        public string mADataSize = null;
        public string mDataVer = null;
        public string mThickness = null;
        public string mTableNo = null;

        /// <summary>
        /// checkPatternFileName only ever yields JData or None; readPatternData dispatches on the
        /// value to readJData, readGData or readEData.
        /// </summary>
        public enum PatternDataType
        {
            EData,
            GData,
            JData,
            None
        }

        /// <summary>
        /// Needle marker: the square drawn at one path point and whether it is filled in the
        /// tacking colour. Being a struct, list elements are copies, so drawPatternImage reads an
        /// element, changes its Rect and stores it back.
        /// </summary>
        private struct NeedlePoint
        {
            private RectangleF mRect;
            private bool mIsTacking;
            
            public RectangleF Rect
            {
                get { return this.mRect; }
                set { this.mRect = value; }
            }
            public bool IsTacking
            {
                get { return this.mIsTacking; }
                set { this.mIsTacking = value; }
            }
        }

        /// <summary>
        /// Builds the tile in two gated stages. If the file name fails checkPatternFileName, the
        /// constructor returns having set only mPatDataType: no size, children or handlers. If the
        /// name passes but readPatternData fails, the children and labels exist but the paint
        /// styles and the shared mouse handlers are not attached. Only full success registers
        /// everything; mID keeps pID for the caller.
        /// </summary>
        public PatternBlock(int pID, string pFileName, int pWidth, int pHeight)
        {
            int result;
            PatternDataType pdt = PatternDataType.None;

            int patternNo = 0;

            // Returns 0 only when the name passes; pdt and patternNo come back through ref and are
            // used for the read below.
            result = checkPatternFileName(pFileName, ref pdt, ref patternNo);
            mPatDataType = pdt;

            if(result == 0)
            {
                mFilePathName = pFileName;
                // Size is set before initializeComponent because relayoutControl, called at its
                // end, positions every child from this.Width.
                this.Size = new Size(pWidth, pHeight);
                this.Click += new EventHandler(click);
                // Children must exist before updateText and readPatternData, which write their
                // Text.
                initializeComponent();

                updateText();

                // Allocated here because readJData, readGData and readEData copy into the existing
                // array element by element rather than creating one.
                mStitchDatas = new JAData[GarveTix1.MAX_JASTITCHDATA_SIZE];
                mMin = new PointF();     // 初期化
                mMax = new PointF();     // 初期化
                mZoomRate = 1;          // 初期化
                mIsFirstBlock = true;   // 初期化
                mNeedleColor = NORMAL_NEEDLE;

                mIsDispCode = true;     // 初期化

                mID = pID;              // 初期化

                result = readPatternData(pFileName, pdt, patternNo);
                if(result == 0)
                {
                    // Scans the raw, unmasked Control for the first record equal to 31. Example:
                    // codes 1, 3, 1, 31 at indices 0 to 3 give mBADataCount 4, so the terminating
                    // record is counted; no 31 anywhere leaves the count at zero.
                    for (int i = 0; i < mStitchDatas.Length; i++)
                    {
                        if (31 == mStitchDatas[i].Control)
                        {
                            mBADataCount = (short)(i + 1);
                            break;
                        }
                    }

                    // Must follow the scan above, because updatePosition walks exactly
                    // mBADataCount records.
                    updatePosition();

                    // User painting with double buffering and redraw on resize; transparency
                    // support lets the tile's back colour be transparent.
                    this.SetStyle(ControlStyles.UserPaint, true);
                    this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                    this.SetStyle(ControlStyles.ResizeRedraw, true);
                    this.DoubleBuffered = true;

                    // A second Click handler joins the one registered before initializeComponent,
                    // so a click on the tile body reaches both.
                    this.Click += new EventHandler(mCLabelCommon_Click);
                    this.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
                    this.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
                    this.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
                    this.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
                    this.Disposed += new EventHandler(PatternBlock_Disposed);
                }
            }
        }

        /// <summary>
        /// Releases the bitmap when the control is disposed and drops the record array, so neither
        /// is held after disposal.
        /// </summary>
        private void PatternBlock_Disposed(object sender, EventArgs e)
        {
            mImage?.Dispose();
            mImage = null;
            mStitchDatas = null;
        }

        /// <summary>
        /// Renders the stitch path into mImage and shows it in the picture box. pWidth and pHeight
        /// are extents in record units; Draw passes half the bounding box size.
        /// </summary>
        public void DrawPatternImage(float pWidth, float pHeight)
        {
            float thisZoomRate = this.mZoomRate;

            if (this.Width < pWidth || this.Height < pHeight)
            {
                if (pHeight < pWidth)
                {
                    thisZoomRate = (float)this.Width / pWidth;
                }
                else
                {
                    thisZoomRate = (float)this.Height / pHeight;
                }
                thisZoomRate = thisZoomRate * 0.9f;
            }

            // Zoom is the smaller of the two image-to-extent ratios, reduced by 10 % to leave a
            // margin. Example: mImage 200 x 150 and extents 50 x 25 give ratios 4 and 6, so the
            // zoom is 4 x 0.9 = 3.6.
            thisZoomRate = getImageFitZoomRate(pWidth, pHeight) * 0.9f;

            // Because mImage's own width and height are passed, drawPatternImage takes its direct
            // branch: it clears the bitmap to transparent and draws straight into it, with needles
            // shown and no offsets.
            using (var g = Graphics.FromImage(mImage))
            {
                drawPatternImage(mImage.Width, mImage.Height, thisZoomRate, true, g, false, false, new PointF());
            }
            // The black back colour shows through the transparent areas left by the clear.
            mDrawArea.BackColor = Color.Black;
            mDrawArea.Image = mImage;
        }
        /// <summary>
        /// Prepares a redraw after data or size changes: re-lays out the children, replaces mImage
        /// with a fresh bitmap sized to the re-laid-out picture box, and recomputes mMin, mMax and
        /// mCenter. The old bitmap is disposed before the new one is created.
        /// </summary>
        public void GDataChanged()
        {
            relayoutControl();

            mImage?.Dispose();
            // DxfBitmap.GetBitmap is given the picture box size just set by relayoutControl, which
            // is why the relayout comes first.
            mImage = DxfBitmap.GetBitmap(mDrawArea.Width, mDrawArea.Height);           
            updatePosition();

        }

        /// <summary>
        /// Order matters: GDataChanged creates mImage and refreshes Min and Max, from which the
        /// extents passed next are computed. Example: Min (-100,-40) and Max (100,40) pass extents
        /// 100 x 40.
        /// </summary>
        public void Draw()
        {
            GDataChanged();
            DrawPatternImage((Max.X - Min.X) / 2, (Max.Y - Min.Y) / 2);
        }

        public Bitmap Image
        {
            get
            {
                return mImage;
            }
        }

        /// <summary>
        /// Settable from outside, but the next updatePosition, run by GDataChanged and therefore by
        /// Draw, overwrites both Min and Max.
        /// </summary>
        public PointF Min
        {
            get
            {
                return mMin;
            }
            set
            {
                mMin = value;
            }
        }

        public PointF Max
        {
            get
            {
                return mMax;
            }
            set
            {
                mMax = value;
            }
        }

        public PatternDataType PatDataType
        {
            get
            {
                return mPatDataType;
            }
        }



        /// <summary>
        /// Opens the details dialog modally with this tile as its source and disposes it once
        /// ShowDialog returns.
        /// </summary>
        private void mPatternInfo_Click(object sender, EventArgs e)
        {
            DispDetails form = new DispDetails(this);
            form.ShowDialog();
            form.Dispose();
        }

        #region

        /// <summary>
        /// Creates every child control, wires each to the shared handlers and adds it to Controls.
        /// The file-name label is created before the toolbar because the toolbar's position is
        /// computed from its location and height. All placeholder texts are replaced later by
        /// updateText and readPatternData, and relayoutControl at the end positions everything from
        /// this.Width.
        /// </summary>
        private void initializeComponent()
        {
            //ボタンの表示変更
            //クリックされたときに起こるイベントを登録する
            //フォームにボタンを追加する
            mCTotalStitch = new Label();
            // Right-aligned red label at the top right for the total count; updateText and
            // readPatternData fill it.
            mCTotalStitch.Font = new Font(FontFamily.GenericSansSerif, 8);
            mCTotalStitch.Text = "TotalStitch";
            mCTotalStitch.TextAlign = ContentAlignment.TopRight;
            mCTotalStitch.ForeColor = Color.Red;
            mCTotalStitch.BackColor = Color.Transparent;
            // Same handler set as every other child, so clicks and drags on the label act on the
            // tile.
            mCTotalStitch.Click += new EventHandler(mCLabelCommon_Click);
            mCTotalStitch.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mCTotalStitch.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mCTotalStitch.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mCTotalStitch.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            this.Controls.Add(mCTotalStitch);

            // Blue file-name label at the top left; its measured text width sets its size in
            // updateText and relayoutControl.
            mCSafeFileName = new Label();
            mCSafeFileName.Font = new Font(FontFamily.GenericSansSerif, 8);
            mCSafeFileName.Text = "FileName";
            mCSafeFileName.ForeColor = Color.Blue;
            mCSafeFileName.BackColor = Color.Transparent;
            mCSafeFileName.Click += new EventHandler(mCLabelCommon_Click);
            mCSafeFileName.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mCSafeFileName.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mCSafeFileName.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mCSafeFileName.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            this.Controls.Add(mCSafeFileName);

            // Hidden toolbar offering the same five commands as the context menu, placed just
            // below the file-name label with a 5 + 2 pixel gap; relayoutControl recomputes that
            // position with LabelMargin + 2.
            mClickMenu = new ToolStrip();
            mClickMenu.Size = new System.Drawing.Size(80, MARGIN);
            mClickMenu.Location = new System.Drawing.Point(7, mCSafeFileName.Location.Y + mCSafeFileName.Height + 5 + 2);
            mClickMenu.Dock = DockStyle.None;
            mClickMenu.GripStyle = ToolStripGripStyle.Hidden;
            mClickMenu.Visible = false;

            mClickMenuMemo = new ToolStripButton();
            // The icon's top-left pixel is used as its transparent colour, here and for the four
            // buttons below.
            System.Drawing.Bitmap mClickMenuMemobmp = Resources.b16_Rem;
            mClickMenuMemo.Image = mClickMenuMemobmp;
            mClickMenuMemo.ImageTransparentColor = mClickMenuMemobmp.GetPixel(0, 0);
            mClickMenuMemo.ToolTipText = SOLNEVEX.Properties.Resources.Text_PatternDispToolChip_Note;
            mClickMenuMemo.Click += new EventHandler(mInputNote_Click);
            mClickMenu.Items.Add(mClickMenuMemo);

            mClickMenuEdit = new ToolStripButton();
            System.Drawing.Bitmap mClickMenuEditbmp = Resources.b16_Edit;
            mClickMenuEdit.Image = mClickMenuEditbmp;
            mClickMenuEdit.ImageTransparentColor = mClickMenuEditbmp.GetPixel(0, 0);
            mClickMenuEdit.ToolTipText = SOLNEVEX.Properties.Resources.Text_PatternDispToolChip_Edit;
            mClickMenuEdit.Click += new EventHandler(mClickMenuEditPattern_Click);
            mClickMenu.Items.Add(mClickMenuEdit);

            mClickMenuDelete = new ToolStripButton();
            System.Drawing.Bitmap mClickMenuDeletebmp = Resources.b16_DELETE;
            mClickMenuDelete.Image = mClickMenuDeletebmp;
            mClickMenuDelete.ImageTransparentColor = mClickMenuDeletebmp.GetPixel(0, 0);
            mClickMenuDelete.ToolTipText = SOLNEVEX.Properties.Resources.Text_PatternDispToolChip_Delete;
            mClickMenuDelete.Click += new EventHandler(mClickMenuDelete_Click);
            mClickMenu.Items.Add(mClickMenuDelete);

            mClickMenuRename = new ToolStripButton();
            System.Drawing.Bitmap mClickMenuRenamebmp = Resources.b16_RENAME;
            mClickMenuRename.Image = mClickMenuRenamebmp;
            mClickMenuRename.ImageTransparentColor = mClickMenuRenamebmp.GetPixel(0, 0);
            mClickMenuRename.ToolTipText = SOLNEVEX.Properties.Resources.Text_PatternDispToolChip_Rename;
            mClickMenuRename.Click += new EventHandler(mClickMenuRename_Click);
            mClickMenu.Items.Add(mClickMenuRename);

            mClickMenuPatInfo = new ToolStripButton();
            System.Drawing.Bitmap mClickMenuPatInfobmp = Resources.b16_Details2;
            mClickMenuPatInfo.Image = mClickMenuPatInfobmp;
            mClickMenuPatInfo.ImageTransparentColor = mClickMenuPatInfobmp.GetPixel(0, 0);
            mClickMenuPatInfo.ToolTipText = SOLNEVEX.Properties.Resources.Text_PatternDispToolChip_Detailed;
            mClickMenuPatInfo.Click += new EventHandler(mPatternInfo_Click);
            mClickMenu.Items.Add(mClickMenuPatInfo);

            // Picture box that displays mImage; relayoutControl gives it a 4:3 shape and
            // GDataChanged sizes mImage to match it.
            mDrawArea = new PictureBox();
            mDrawArea.BorderStyle = BorderStyle.None;
            mDrawArea.Click += new EventHandler(mCLabelCommon_Click);
            mDrawArea.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mDrawArea.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mDrawArea.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mDrawArea.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            this.Controls.Add(mDrawArea);

            // Caption and value pairs below the picture box; the placeholder texts are overwritten
            // by updateText, then by readPatternData on success.
            mCTitlePatternNo = new Label();
            mCTitlePatternNo.Font = new Font(FontFamily.GenericSansSerif, 8);
            mCTitlePatternNo.Text = "PatternNo";
            mCTitlePatternNo.ForeColor = Color.Black;
            mCTitlePatternNo.Click += new EventHandler(mCLabelCommon_Click);
            mCTitlePatternNo.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mCTitlePatternNo.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mCTitlePatternNo.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mCTitlePatternNo.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            this.Controls.Add(mCTitlePatternNo);

            mCPatternNo = new Label();
            mCPatternNo.Font = new Font(FontFamily.GenericSansSerif, 8);
            mCPatternNo.Text = "PatternNo";
            mCPatternNo.ForeColor = Color.Black;
            mCPatternNo.Click += new EventHandler(mCLabelCommon_Click);
            mCPatternNo.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mCPatternNo.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mCPatternNo.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mCPatternNo.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            this.Controls.Add(mCPatternNo);

            // Caption for the pattern name; updateText sets its text, and mCFileName beside it
            // shows the name taken from the file name.
            mCTitleFileName = new Label();
            mCTitleFileName.Font = new Font(FontFamily.GenericSansSerif, 8);
            mCTitleFileName.Text = "DataType";
            mCTitleFileName.ForeColor = Color.Black;
            mCTitleFileName.Click += new EventHandler(mCLabelCommon_Click);
            mCTitleFileName.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mCTitleFileName.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mCTitleFileName.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mCTitleFileName.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            this.Controls.Add(mCTitleFileName);

            mCFileName = new Label();
            mCFileName.Font = new Font(FontFamily.GenericSansSerif, 8);
            mCFileName.Text = "DataType";
            mCFileName.ForeColor = Color.Black;
            mCFileName.Click += new EventHandler(mCLabelCommon_Click);
            mCFileName.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mCFileName.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mCFileName.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mCFileName.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            this.Controls.Add(mCFileName);

            mCTitleDataType = new Label();
            mCTitleDataType.Font = new Font(FontFamily.GenericSansSerif, 8);
            mCTitleDataType.Text = "DataType";
            mCTitleDataType.ForeColor = Color.Black;
            mCTitleDataType.Click += new EventHandler(mCLabelCommon_Click);
            mCTitleDataType.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mCTitleDataType.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mCTitleDataType.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mCTitleDataType.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            this.Controls.Add(mCTitleDataType);

            mCDataType = new Label();
            mCDataType.Font = new Font(FontFamily.GenericSansSerif, 8);
            mCDataType.Text = "DataType";
            mCDataType.ForeColor = Color.Black;
            mCDataType.Click += new EventHandler(mCLabelCommon_Click);
            mCDataType.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mCDataType.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mCDataType.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mCDataType.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            this.Controls.Add(mCDataType);

            mCTitleSewingNo = new Label();
            mCTitleSewingNo.Font = new Font(FontFamily.GenericSansSerif, 8);
            mCTitleSewingNo.Text = "SewingNo";
            mCTitleSewingNo.ForeColor = Color.Black;
            mCTitleSewingNo.Click += new EventHandler(mCLabelCommon_Click);
            mCTitleSewingNo.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mCTitleSewingNo.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mCTitleSewingNo.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mCTitleSewingNo.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            this.Controls.Add(mCTitleSewingNo);

            mCSewingNo = new Label();
            mCSewingNo.Font = new Font(FontFamily.GenericSansSerif, 8);
            mCSewingNo.Text = "SewingNo";
            mCSewingNo.ForeColor = Color.Black;
            mCSewingNo.Click += new EventHandler(mCLabelCommon_Click);
            mCSewingNo.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mCSewingNo.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mCSewingNo.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mCSewingNo.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            this.Controls.Add(mCSewingNo);

            // Note caption and a two-row-high value label spanning nearly the full tile width; the
            // value is set only when readNote succeeds.
            mCTitleNote = new Label();
            mCTitleNote.Font = new Font(FontFamily.GenericSansSerif, 8);
            mCTitleNote.Text = "Note";
            mCTitleNote.ForeColor = Color.Black;
            mCTitleNote.Click += new EventHandler(mCLabelCommon_Click);
            mCTitleNote.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mCTitleNote.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mCTitleNote.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mCTitleNote.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            this.Controls.Add(mCTitleNote);

            mCNote = new Label();
            mCNote.Font = new Font(FontFamily.GenericSansSerif, 8);
            mCNote.Text = "Note";
            mCNote.ForeColor = Color.Black;
            mCNote.Click += new EventHandler(mCLabelCommon_Click);
            mCNote.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
            mCNote.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
            mCNote.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
            mCNote.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
            this.Controls.Add(mCNote);

            // relayoutControl needs every child above to exist; the context menu repeats the
            // toolbar commands with text captions.
            relayoutControl();
            this.ContextMenuStrip = makeSelectMenu();
        }

        #endregion

        /// <summary>
        /// Draws the record path with pGraphics. Positions accumulate record deltas from an origin
        /// placed so the pattern's centre meets the target's centre; Y deltas are subtracted, X
        /// deltas added. Unless the block is first and starts at (0,0), leading records with raw
        /// control 3 or 27 are left out of the drawn path and their summed delta shifts every drawn
        /// point instead. The path is then split into sewing and non-sewing runs for drawNeedles. A
        /// target equal to mImage's size is drawn directly; other sizes render to a temporary
        /// bitmap scaled into the tile.
        /// </summary>
        private void drawPatternImage(float pWidth, float pHeight, float pZoomRate, bool pDrawNeedle,
            Graphics pGraphics, bool pHasInternalOffset, bool pHasExternalOffset, PointF pExternalOffset)
        {
            // Nothing to draw when no control-31 record was found.
            if (0 >= (mBADataCount))
            {
                return;
            }

            PointF[] mLinePoint = null;
            if (mLinePoint == null)
            {
                mLinePoint = new PointF[mBADataCount];
            }

            if (mLinePoint.Length != (mBADataCount))
            {
                Array.Resize(ref mLinePoint, mBADataCount);
            }

            PointF ipo;
            PointF mTokiPoint = new PointF();
            int j = 0;
            List<PointF> linePointList = new List<PointF>();
            List<bool> isSewingList = new List<bool>();
            List<NeedlePoint> needlePointList = new List<NeedlePoint>();
            // Centre of the target area, converted with Unit.DrawToPLK into the units the path is
            // built in; Unit.PLKToDraw converts the finished points back.
            PointF sizeOffset = new PointF(pWidth / 2, pHeight / 2);
            sizeOffset = Unit.DrawToPLK(sizeOffset);
            ipo = new PointF(mStartPosition.X - mCenter.X, mStartPosition.Y - mCenter.Y);    //ズーム率により使用する原点座標が異なるため、原点座標の補正を行う
            // Example: mStartPosition (0,0), mCenter (10,-5) and zoom 2 give ipo (-20,10); the
            // origin then sits at sizeOffset.X - 20 and sizeOffset.Y - 10, so the point (10,-5)
            // lands exactly on sizeOffset.
            ipo.X *= pZoomRate;
            ipo.Y *= pZoomRate;

            // Index 0 of the three parallel lists is the origin: a point, an empty needle, and a
            // sewing flag that is later overwritten from index 1.
            linePointList.Add(new PointF());
            needlePointList.Add(new NeedlePoint());
            isSewingList.Add(false);
            linePointList[0] = new PointF(sizeOffset.X + ipo.X, sizeOffset.Y - ipo.Y);
            mLinePoint[0] = new PointF(sizeOffset.X + ipo.X, sizeOffset.Y - ipo.Y);

            // j counts the leading records whose raw control is 3 or 27 and mTokiPoint sums their
            // deltas. Example: deltas (5,0) and (0,5) with control 3, then a control-1 record,
            // give j = 2 and mTokiPoint (5,5). A first block starting at (0,0) keeps j at 0, so
            // nothing is skipped.
            if (!((mIsFirstBlock == true) && ((0f == mStartPosition.X) && (0f == mStartPosition.Y))))
            {
                for (; j < mBADataCount; j++)
                {
                    if ((3 != mStitchDatas[j].Control) && (27 != mStitchDatas[j].Control))
                    {
                        // Stops at the first record whose raw control is neither 3 nor 27; that
                        // record is the first one added to the drawn path.
                        break;
                    }
                    mTokiPoint.X += mStitchDatas[j].XPos;
                    mTokiPoint.Y += mStitchDatas[j].YPos;
                }
            }

            PointF vel = new PointF();
            PointF point = new PointF();
            // Record cnt-1 supplies the delta for point cnt, so the last record, the control-31
            // one, never adds a point. Records below index j are left out of the lists; from
            // record j on, each adds one entry to each list, so list entry k of 1 or more is the
            // position after record j+k-1.
            for (int cnt = 1; cnt < mBADataCount; cnt++)
            {
                NeedlePoint needlePoint = new NeedlePoint();
                needlePoint.Rect = new RectangleF();
                needlePoint.IsTacking = false;
                // The low five bits of Control pick the case: 1 adds a sewing segment, 3 and 27 a
                // non-sewing segment, and every other code repeats the previous point, giving a
                // zero-length non-sewing segment that still gets its own needle square.
                switch (31 & mStitchDatas[cnt - 1].Control)
                {
                    case 1:
                        {
                            mLinePoint[cnt] = new PointF();

                            point.X += mStitchDatas[cnt - 1].XPos;
                            point.Y += mStitchDatas[cnt - 1].YPos;
                            mLinePoint[cnt].X = mLinePoint[0].X + (point.X * pZoomRate);
                            mLinePoint[cnt].Y = mLinePoint[0].Y - (point.Y * pZoomRate);

                            if (!((j + 1) > cnt))
                            {
                                // vel sums only the deltas from record j on, so list points are
                                // relative to the origin entry; the skipped deltas come back
                                // through mTokiPoint after the loop.
                                vel.X += mStitchDatas[cnt - 1].XPos;
                                vel.Y += mStitchDatas[cnt - 1].YPos;
                                linePointList.Add(new PointF(linePointList[0].X + (vel.X * pZoomRate),
                                                                linePointList[0].Y - (vel.Y * pZoomRate)));
                                // The needle added here is a default NeedlePoint; its square is
                                // filled in after the loop, once the point's final position is
                                // known.
                                needlePointList.Add(needlePoint);
                                isSewingList.Add(true);
                            }
                            break;
                        }
                    case 3:
                    case 27:
                        {
                            mLinePoint[cnt] = new PointF();

                            point.X += mStitchDatas[cnt - 1].XPos;
                            point.Y += mStitchDatas[cnt - 1].YPos;
                            mLinePoint[cnt].X = mLinePoint[0].X + (point.X * pZoomRate);
                            mLinePoint[cnt].Y = mLinePoint[0].Y - (point.Y * pZoomRate);

                            if (!((j + 1) > cnt))
                            {
                                vel.X += mStitchDatas[cnt - 1].XPos;
                                vel.Y += mStitchDatas[cnt - 1].YPos;
                                linePointList.Add(new PointF(linePointList[0].X + (vel.X * pZoomRate),
                                                                linePointList[0].Y - (vel.Y * pZoomRate)));
                                needlePointList.Add(needlePoint);
                                isSewingList.Add(false);
                            }
                            break;
                        }
                    default:
                        {
                            mLinePoint[cnt].X = mLinePoint[cnt - 1].X;
                            mLinePoint[cnt].Y = mLinePoint[cnt - 1].Y;

                            if (!((j + 1) > cnt))
                            {
                                // Repeats the last list point, which ignores the skipped leading
                                // deltas just as every list point does until mTokiPoint is added.
                                linePointList.Add(new PointF(linePointList[linePointList.Count - 1].X,
                                                                linePointList[linePointList.Count - 1].Y));
                                needlePointList.Add(needlePoint);
                                isSewingList.Add(false);
                            }
                            break;
                        }
                }
            }

            var drawPoints = new PointF[linePointList.Count];
            // Shift by the skipped leading deltas, X added and Y subtracted like the others; with
            // j = 0 it is (0,0). Example: mTokiPoint (5,5) at zoom 2 adds 10 to every X and
            // subtracts 10 from every Y before the PLKToDraw conversion.
            var tempDrawOrg = new PointF(mTokiPoint.X * pZoomRate, mTokiPoint.Y * pZoomRate);
            float needleLength = NEEDLE_POINT;

            for (int cnt = 0; cnt < linePointList.Count; cnt++)
            {
                PointF tempDrawPoint = new PointF(linePointList[cnt].X + tempDrawOrg.X,
                                                    linePointList[cnt].Y - tempDrawOrg.Y);
                // Converted back to drawing units only now, after the zoom and both origin shifts
                // were applied in Unit.DrawToPLK units.
                linePointList[cnt] = Unit.PLKToDraw(tempDrawPoint);

                drawPoints[cnt] = linePointList[cnt];

                // Each needle square is NEEDLE_POINT wide and centred on its point; for example, a
                // point at (100,50) gets the square from (97.5,47.5) to (102.5,52.5).
                var tempNeedlePoint = needlePointList[cnt];
                var tempNeedleRect = tempNeedlePoint.Rect;
                tempNeedleRect.X = linePointList[cnt].X - needleLength / 2;
                tempNeedleRect.Y = linePointList[cnt].Y - needleLength / 2;
                tempNeedleRect.Width = needleLength;
                tempNeedleRect.Height = needleLength;
                tempNeedlePoint.Rect = tempNeedleRect;

                needlePointList[cnt] = tempNeedlePoint;
            }

            for (int i = 0; i < mBADataCount; i++)
            {
                mLinePoint[i] = Unit.PLKToDraw(mLinePoint[i]);
            }

            for (int i = 0; i < j; i++)
            {
                mLinePoint[i].X = mLinePoint[j].X;
                mLinePoint[i].Y = mLinePoint[j].Y;
            }

            // The internal offset moves points and squares by this control's Location, for drawing
            // onto a surface in the parent's coordinates; the external offset then adds
            // pExternalOffset on top. Neither changes the sewing flags.
            if (pHasInternalOffset)
            {
                for (int i = 0; i < drawPoints.Length; i++)
                {
                    drawPoints[i].X += (this.Location.X);
                    drawPoints[i].Y += (this.Location.Y);
                }
                for (int i = 0; i < needlePointList.Count; i++)
                {
                    var tempNeedlePoint = needlePointList[i];
                    var tempNeedleRect = tempNeedlePoint.Rect;
                    tempNeedleRect.X += (this.Location.X);
                    tempNeedleRect.Y += (this.Location.Y);
                    tempNeedlePoint.Rect = tempNeedleRect;

                    needlePointList[i] = tempNeedlePoint;
                }
            }

            if (pHasExternalOffset)
            {
                for (int i = 0; i < drawPoints.Length; i++)
                {
                    drawPoints[i].X += (pExternalOffset.X);
                    drawPoints[i].Y += (pExternalOffset.Y);
                }
                for (int i = 0; i < needlePointList.Count; i++)
                {
                    var tempNeedlePoint = needlePointList[i];
                    var tempNeedleRect = tempNeedlePoint.Rect;
                    tempNeedleRect.X += (pExternalOffset.X);
                    tempNeedleRect.Y += (pExternalOffset.Y);
                    tempNeedlePoint.Rect = tempNeedleRect;

                    needlePointList[i] = tempNeedlePoint;
                }
            }

            // Splits the points into runs of equal sewing flag. Flag 0 copies flag 1, so the first
            // run takes its first segment's kind. At each change the run so far is closed and the
            // next starts with the previous point, so runs share end points and every run has at
            // least two points. Example: flags F,T,T,F,F become T,T,T,F,F, giving runs p0-p2 and
            // p2-p4.
            List<PointF[]> polyLinePointsList = new List<PointF[]>();
            List<PointF> pointTemp = new List<PointF>();
            var side = false;

            if (1 < isSewingList.Count)
            {
                isSewingList[0] = isSewingList[1];

                for (int i = 0; i < drawPoints.Length; i++)
                {
                    if (1 <= i)
                    {
                        if (isSewingList[i - 1] != isSewingList[i])
                        {
                            side = true;
                        }
                        else
                        {
                            side = false;
                        }
                    }
                    else
                    {
                        side = false;
                    }

                    if (side)
                    {
                        // Closing happens before point i is added, so the finished run ends at
                        // point i-1 and the new run begins with that same point.
                        polyLinePointsList.Add(pointTemp.ToArray());
                        pointTemp.Clear();
                        pointTemp.Add(drawPoints[i - 1]);
                        pointTemp.Add(drawPoints[i]);
                    }
                    else
                    {
                        pointTemp.Add(drawPoints[i]);
                    }
                }
            }
            // With only the origin point the split above is skipped, pointTemp stays empty and no
            // run is added.
            if (0 < pointTemp.Count)
            {
                polyLinePointsList.Add(pointTemp.ToArray());
            }


            var tempGraphics = pGraphics;

            // Direct branch, used when the target is mImage itself: the clear happens only without
            // offsets, so offset drawing overlays what is already on the surface.
            if ((mImage.Width == pWidth) && (mImage.Height == pHeight))
            {
                if ((false == (pHasInternalOffset)) && (false == (pHasExternalOffset)))
                {
                    tempGraphics.Clear(System.Drawing.Color.Transparent);
                }
                // drawPoints[0] is the origin entry shifted by the skipped deltas and any offsets,
                // so the cross marks where drawing begins.
                drawOrgBlock(tempGraphics, drawPoints[0]);
                drawNeedles(tempGraphics, polyLinePointsList, isSewingList, needlePointList, j, pDrawNeedle, j);
            }
            else
            {
                // Other sizes render at pWidth x pHeight into a temporary bitmap, then draw it
                // into pGraphics centred in the tile and shrunk to fit when larger. Example: 400 x
                // 200 into a 200 x 150 tile scales by 200 / 400 = 0.5 to 200 x 100 at offset
                // (0,25).
                using (var imageTemp = DxfBitmap.GetBitmap(pWidth, pHeight))
                {
                    float actX, actY;
                    float offsetY, offsetX;
                    float drawZoomRate;

                    using (var g = Graphics.FromImage(imageTemp))
                    {
                        g.Clear(Color.Transparent);
                        // The first point of the first run is drawPoints[0], so the cross sits
                        // where it does in the direct branch.
                        drawOrgBlock(g, polyLinePointsList[0][0]);

                        drawNeedles(g, polyLinePointsList, isSewingList, needlePointList, j, pDrawNeedle, j);
                    }

                    actX = imageTemp.Width;
                    actY = imageTemp.Height;
                    offsetY = (this.Height - actY) / 2;
                    offsetX = (this.Width - actX) / 2;
                    drawZoomRate = 1;
                    if (this.Width < actX || this.Height < actY)
                    {
                        if (actY < actX)
                        {
                            drawZoomRate = this.Width / actX;
                        }
                        else
                        {
                            drawZoomRate = this.Height / actY;
                        }
                        actX *= drawZoomRate;
                        actY *= drawZoomRate;

                        offsetY = (this.Height - actY) / 2;
                        offsetX = (this.Width - actX) / 2;
                    }
                    tempGraphics.DrawImage(imageTemp, offsetX, offsetY, actX, actY);
                }
            }
            // Frames are drawn last so they lie on top of the path: black around the whole bitmap
            // when boxed, red one pixel inside the tile bounds when active.
            if (mIsBoxed)
            {
                tempGraphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, mImage.Width - 1, mImage.Height - 1));
            }
            if (mIsActive)
            {
                // Uses this.Width and this.Height rather than mImage's size, so the red frame
                // follows the tile's own bounds.
                tempGraphics.DrawRectangle(Pens.Red, new Rectangle(1, 1, this.Width - 2, this.Height - 2));
            }
        }

        /// <summary>
        /// Draws each run with one pen: solid when its sewing flag is set, dashed 5 on and 5 off
        /// otherwise. currentPointNo follows the list index of each run's second point, the flag
        /// that run was built from. Needle squares and then code markers follow only when
        /// pDrawNeedle is true; ordinary squares are filled before tacking ones so tacking squares
        /// lie on top.
        /// </summary>
        private void drawNeedles(Graphics pGraphics, List<PointF[]> pLinePointsList, List<bool> pIsSewingLine,
            List<NeedlePoint> pNeedles, int pOffset, bool pDrawNeedle, int pNeedleOffset)
        {
            Pen drawPen;
            int currentPointNo = 1;
            drawPen = new Pen(mNeedleColor);

            foreach (PointF[] linePoints in pLinePointsList)
            {
                // After a run of length L the index advances by L - 1; with runs p0-p2 and p2-p4
                // it reads flag 1, then flag 3.
                if (pIsSewingLine[currentPointNo])
                {
                    drawPen.DashStyle = DashStyle.Solid;
                }
                else
                {
                    // Setting DashPattern switches the pen to custom dashing; setting DashStyle
                    // back to Solid for a later sewing run restores solid lines.
                    drawPen.DashPattern = new float[] { 5f, 5f };
                }
                pGraphics.DrawLines(drawPen, linePoints);
                currentPointNo += linePoints.Length - 1;
            }
            drawPen.Dispose();

            if (true != pDrawNeedle)
            {
                return;
            }
            SolidBrush drawBrush;
            SolidBrush selectedDrawBrush;
            SolidBrush undecidedDrawBrush;
            SolidBrush backTackingBrush;

            drawBrush = new SolidBrush(mNeedleColor);
            selectedDrawBrush = new SolidBrush(SELECTED_NEEDLE);
            undecidedDrawBrush = new SolidBrush(UNDECIDED_NEEDLE);
            backTackingBrush = new SolidBrush(BACKTACKING_NEEDLE);

            for (int i = 0; i < pNeedles.Count; i++)
            {
                if (false == pNeedles[i].IsTacking)
                {
                    pGraphics.FillRectangle(drawBrush, pNeedles[i].Rect.Left, pNeedles[i].Rect.Top,
                                           pNeedles[i].Rect.Width, pNeedles[i].Rect.Height);
                }
            }
            for (int i = 0; i < pNeedles.Count; i++)
            {
                if (true == pNeedles[i].IsTacking)
                {
                    pGraphics.FillRectangle(backTackingBrush, pNeedles[i].Rect.Left, pNeedles[i].Rect.Top,
                                           pNeedles[i].Rect.Width, pNeedles[i].Rect.Height);
                }
            }
            drawBrush.Dispose();
            selectedDrawBrush.Dispose();
            undecidedDrawBrush.Dispose();
            backTackingBrush.Dispose();
            // pNeedleOffset is j from drawPatternImage, which maps record indices onto needle
            // indices inside drawCodes.
            drawCodes(pGraphics, pNeedles, pNeedleOffset);
        }

        /// <summary>
        /// Marks records with circles centred on needle squares. Record i uses square i -
        /// pNeedleOffset, the point where that record starts. The leading records skipped when
        /// drawing all have control 3 or 27 and hit an empty case, as does every masked 30 or 31
        /// including the last record, so the index stays within the list. Code 6 gets a filled
        /// DSP2HP_COLOR circle; any code outside the empty cases gets an outlined DSPCODE_COLOR
        /// circle.
        /// </summary>
        private void drawCodes(Graphics pGraphics, List<NeedlePoint> pNeedles, int pNeedleOffset)
        {
            if (mIsDispCode)
            {
                RectangleF drawRect;
                // Walks every record up to mBADataCount, including the skipped leading ones, which
                // fall into the empty case.
                for (int i = 0; i < mBADataCount; i++)
                {
                    switch (31 & mStitchDatas[i].Control)
                    {
                        case 1:
                        case 3:
                        case 27:
                            {
                                break;
                            }
                        case 6:
                            {
                                // Example: a square at x 97.5 with width 5 has its centre at 100;
                                // 97.5 - 10 / 2 + 5 / 2 = 95, so the 10-pixel circle spans 95 to
                                // 105 around that centre.
                                drawRect = new RectangleF(pNeedles[i - pNeedleOffset].Rect.X - DSP2HP_POINT / 2 + (pNeedles[i - pNeedleOffset].Rect.Width / 2),
                                                            pNeedles[i - pNeedleOffset].Rect.Y - DSP2HP_POINT / 2 + (pNeedles[i - pNeedleOffset].Rect.Height / 2),
                                                            DSP2HP_POINT, DSP2HP_POINT);
                                pGraphics.FillEllipse(DSP2HP_COLOR, drawRect.Left, drawRect.Top, drawRect.Width, drawRect.Height);
                                break;
                            }
                        case 30:
                        case 31:
                            {
                                break;
                            }
                        default:
                            {
                                drawRect = new RectangleF(pNeedles[i - pNeedleOffset].Rect.X - DSPCODE_POINT / 2 + (pNeedles[i - pNeedleOffset].Rect.Width / 2),
                                                            pNeedles[i - pNeedleOffset].Rect.Y - DSPCODE_POINT / 2 + (pNeedles[i - pNeedleOffset].Rect.Height / 2),
                                                            DSPCODE_POINT, DSPCODE_POINT);
                                var codePen = new Pen(DSPCODE_COLOR, 1);
                                pGraphics.DrawEllipse(codePen, drawRect.Left, drawRect.Top, drawRect.Width, drawRect.Height);
                                codePen.Dispose();
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Draws a cross of two 20-pixel lines centred on pOrgPoint, each arm NEEDLE_POINT * 2 = 10
        /// pixels long, plus the black bitmap frame when boxed.
        /// </summary>
        private void drawOrgBlock(Graphics pGraphics, PointF pOrgPoint)
        {
            var orgPen = new Pen(ORIGIN_COLOR);

            pGraphics.DrawLine(orgPen, pOrgPoint.X - NEEDLE_POINT * 2, pOrgPoint.Y,
                                        pOrgPoint.X + NEEDLE_POINT * 2, pOrgPoint.Y);
            pGraphics.DrawLine(orgPen, pOrgPoint.X, pOrgPoint.Y - NEEDLE_POINT * 2,
                                        pOrgPoint.X, pOrgPoint.Y + NEEDLE_POINT * 2);
            orgPen.Dispose();
            if (mIsBoxed)
            {
                pGraphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, mImage.Width - 1, mImage.Height - 1));
            }
        }

        /// <summary>
        /// Walks the first mBADataCount records from mStartPosition, adding deltas only for masked
        /// controls 1, 3 and 27, and widens the box after every record; leading move records are
        /// included here, unlike in drawing. Example: start (0,0) and deltas (10,0), (0,-20),
        /// (-5,5) visit (10,0), (10,-20), (5,-15), giving Min (0,-20), Max (10,0) and centre
        /// (5,-10).
        /// </summary>
        private void updatePosition()
        {
            int opCode = 0;
            PointF tokiPoint;

            // The box starts collapsed on the start point, so a pattern with no moves has Min
            // equal to Max and the start is always inside.
            mMax.X = mStartPosition.X;
            mMax.Y = mStartPosition.Y;
            mMin.X = mStartPosition.X;
            mMin.Y = mStartPosition.Y;

            tokiPoint = new PointF(mStartPosition.X, mStartPosition.Y);

            for (int i = 0; i < mBADataCount; i++)
            {
                opCode = mStitchDatas[i].Control;
                switch (31 & opCode)
                {
                    case 1:
                    case 3:
                    case 27:
                        {
                            tokiPoint.X += mStitchDatas[i].XPos;
                            tokiPoint.Y += mStitchDatas[i].YPos;
                            break;
                        }
                }

                // The comparison runs after every record, including ones that do not move, which
                // leaves the box unchanged for them.
                if (tokiPoint.X < mMin.X)
                {
                    mMin.X = tokiPoint.X;
                }
                if (tokiPoint.Y < mMin.Y)
                {
                    mMin.Y = tokiPoint.Y;
                }
                if (mMax.X < tokiPoint.X)
                {
                    mMax.X = tokiPoint.X;
                }
                if (mMax.Y < tokiPoint.Y)
                {
                    mMax.Y = tokiPoint.Y;
                }
            }
            mCenter = new PointF((mMin.X + ((mMax.X - mMin.X) / 2)), (mMin.Y + ((mMax.Y - mMin.Y) / 2)));
        }

        #region getImageFitZoomRate()
        /// <summary>
        /// Returns the smaller of the width and height ratios so the whole extent fits both ways.
        /// Example: a 190 x 142 image with extents 95 x 20 gives ratios 2 and 7.1, so 2.
        /// </summary>
        private float getImageFitZoomRate(float pWidth, float pHeight)
        {
            // Float division: a zero extent makes its ratio infinite, so the other ratio is
            // returned.
            float zoomRateW = (float)mImage.Width / pWidth;
            float zoomRateH = (float)mImage.Height / pHeight;
            float val;

            if (zoomRateH < zoomRateW)
            {
                val = zoomRateH;
            }
            else
            {
                val = zoomRateW;
            }
            return val;
        }
        #endregion

        #region checkPatternFileName()
        /// <summary>
        /// Accepts a name only when the part after the last directory separator splits on dots into
        /// exactly three pieces, the third is ptj in any case and the second parses to 100 through
        /// 9999. Example: ABC.0123.PTJ gives pattern 123 and JData; ABC.12.ptj and A.B.0123.ptj
        /// fail. Returns 0 on success and -1 otherwise; patternNo keeps the parsed value even when
        /// the range check fails.
        /// </summary>
        private int checkPatternFileName(string pFileName, ref PatternDataType pdt, ref int patternNo)
        {
            int result = 0;
            patternNo = 0;
            pdt = PatternDataType.None;

            // LastIndexOf returns -1 for a name without a separator, so the + 1 removes nothing.
            var wFileName = pFileName.Remove(0, pFileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            var wstrSplit = wFileName.Split('.');

            if (3 == wstrSplit.Count())
            {
                if (true == ("ptj" == wstrSplit[2].ToLower()))
                {
                    if (false == int.TryParse(wstrSplit[1], out patternNo))
                    {
                        // -1 lies outside the accepted range, so an unparsable number falls
                        // through to None.
                        patternNo = -1;
                    }
                    // パターン番号チェック
                    if ((100 <= patternNo) && (patternNo <= 9999))
                    {
                        pdt = PatternDataType.JData;
                    }
                    else
                    {
                        pdt = PatternDataType.None;
                    }
                }
                else
                {
                    pdt = PatternDataType.None;
                }
            }
            else
            {
                pdt = PatternDataType.None;
            }

            // Any path that leaves pdt as None returns -1, which makes the constructor skip
            // building the tile.
            if (PatternDataType.None == pdt)
            {
                result = -1;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Fills display strings and labels for one file. The date comes from the file's last write
        /// time before reading, so it is set even when reading fails. On success the captions get
        /// localized text and the pattern number, counts and note are shown; on failure it returns
        /// -1 and resets the type to None. The return value is the reader's code, not the stitch
        /// count held in result.
        /// </summary>
        private int readPatternData(string pFileName, PatternDataType pdt, int patternNo)
        {
            int result = 0;
            int res = 0;

            // The type label is cleared first and set only when the reader succeeds.
            mCDataType.Text = "";
            mPatDataType = pdt;

            mDate = File.GetLastWriteTime(pFileName).ToString();
            mGDataSize = "-";
            mADataSize = "-";
            mDataVer = "-";
            mThickness = "-";
            mTableNo = "-";
            mType = "";

            switch (pdt)
            {
                // Each reader writes the converted records into mStitchDatas and returns 0 on
                // success.
                case ( PatternDataType.JData): { res = readJData(pFileName, ref mStitchDatas); mType = "J"; break;}
                case ( PatternDataType.GData): { res = readGData(pFileName, ref mStitchDatas); mType = "G"; break;}
                case ( PatternDataType.EData): { res = readEData(pFileName, ref mStitchDatas); mType = "E"; break;}
                default: res = -1; break;
            }

            if (res == 0)
            {
                mCDataType.Text = mType;
            }

            if ((PatternDataType.None != pdt) && (res == 0))
            {
                mCTitlePatternNo.Text = SOLNEVEX.Properties.Resources.Text_PatternDisp_PatternNo;
                mCTitleDataType.Text = SOLNEVEX.Properties.Resources.Text_PatternDisp_Type;
                mCTitleSewingNo.Text = SOLNEVEX.Properties.Resources.Text_PatternDisp_ActualStitches;
                mCTitleNote.Text = SOLNEVEX.Properties.Resources.Text_PatternDisp_Note;

                // Shows the parsed number, so leading zeros in the file name vanish: 0123 displays
                // as 123.
                mCPatternNo.Text = mPatternNo = System.Convert.ToString(patternNo);
                if ((mType != "BA") && (mType != "A"))
                {
                    // Counts records up to and including the first masked 30 or 31, then appends
                    // the localized unit text.
                    mTotalStitches = getTotalJACount(ref mStitchDatas).ToString() + SOLNEVEX.Properties.Resources.Text_PatternDetailed_UnitStitches;
                    mCTotalStitch.Text = mTotalStitches;
                }

                // result is reused here for the count of masked control-1 records.
                result = getJDataNuiCount(ref mStitchDatas);
                mCSewingNo.Text = mActualStitches = System.Convert.ToString(result) + SOLNEVEX.Properties.Resources.Text_PatternDetailed_UnitStitches;

                string str = "";
                // The note is applied only when readNote returns 0; otherwise the note label stays
                // empty from updateText.
                int noteResult = readNote(pFileName, ref str);
                if (noteResult == 0)
                {
                    mCNote.Text = mNote = str;
                }
            }
            else
            {
                // Forcing res to -1 makes the constructor skip the drawing setup whichever check
                // failed.
                res = -1;
                mPatDataType = PatternDataType.None;
            }

            return res;
        }

        #region readJData()
        /// <summary>
        /// Reads a J file: opens it, rejects files shorter than J_HEADER_SIZE, parses the header
        /// and requires the length to equal exactly the header, the J block, one J_TAIOU_DATA_SIZE
        /// entry per JA_DATA_SIZE record of JA data, and the JA data itself. Only the J block is
        /// read; GarveTix1.pd_jj2ja_Making converts it to JA records, copied field by field into
        /// pJAData. Every failure, including exceptions, gives -1.
        /// </summary>
        private int readJData(string pFileName, ref JAData[] pJAData)
        {
            int res;
            int result = 0;

            JAData[] gad = new JAData[GarveTix1.MAX_JASTITCHDATA_SIZE];
            TaiouJData[] shrJAT = new TaiouJData[GarveTix1.MAX_JASTITCHDATA_SIZE];
            JData[] jda = new JData[GarveTix1.MAX_JBLOCKDATA_SIZE];
            InPos[] ChoP = new InPos[GarveTix1.MAX_INPOS_SIZE];
            StrJDll yjd;
            yjd = new StrJDll();

            byte[] hoge = new byte[1];
            stHead_J _stHead;
            FileStream fsTarget = null;

            try
            {
                // An open failure returns -1 at once, with no stream to close.
                fsTarget = new FileStream(pFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            }
            catch (System.Exception)  // ファイルが存在しない場合
            {
                result = -1;
                return result;
            }

            // ヘッダからサイズチェック
            if (GarveTix1.J_HEADER_SIZE > fsTarget.Length)
            {
                result = -1;
            }

            try
            {
                try
                {
                    if (result == 0)
                    {
                        // jHeadGet reads from the stream's current position, which is 0 right
                        // after opening.
                        _stHead = jHeadGet(fsTarget);

                        // The version string is decoded as ASCII from the header's version bytes.
                        mDataVer = System.Text.Encoding.ASCII.GetString(_stHead.bytVersion);

                        // The displayed table number is the header value plus one: 0 shows as 1.
                        mTableNo = (_stHead.ushTableNo + 1).ToString();

                        // Example with symbolic sizes: three JA records make uinJADataSize 3 *
                        // JA_DATA_SIZE, so the file must also hold 3 * J_TAIOU_DATA_SIZE bytes of
                        // per-record entries on top of the header, J block and JA data.
                        uint size = GarveTix1.J_HEADER_SIZE + (_stHead.uinJSize + ((_stHead.uinJADataSize / GarveTix1.JA_DATA_SIZE) * GarveTix1.J_TAIOU_DATA_SIZE) + _stHead.uinJADataSize);
                        if (fsTarget.Length == (size))
                        {
                            // Buffer sized exactly to the J block; it is the only part of the file
                            // carried into the conversion stage.
                            hoge = new byte[_stHead.uinJSize];
                            Array.Clear(hoge, 0, hoge.Length);

                            // The explicit seek starts the J block at J_HEADER_SIZE regardless of
                            // how many bytes jHeadGet consumed.
                            fsTarget.Seek(GarveTix1.J_HEADER_SIZE, System.IO.SeekOrigin.Begin);
                            fsTarget.Read(hoge, 0, (int)_stHead.uinJSize);
                        }
                        else
                        {
                            // A length mismatch is thrown only to reach the catch below, which
                            // turns it into -1; the finally still closes the stream.
                            throw new System.Exception();
                        }
                    }
                }
                catch (System.Exception)
                {
                    result = -1;
                }
            }
            finally
            {
                // Runs on every path after opening, including the short-file case where result is
                // already -1.
                fsTarget.Close();
                fsTarget.Dispose();
            }

            try
            {
                if (result == 0)
                {
                    // Splits the J block into 16-byte JData records in a fresh array of
                    // MAX_JBLOCKDATA_SIZE entries.
                    gBufToJdata(hoge, ref jda, GarveTix1.MAX_JBLOCKDATA_SIZE);

                    byte[] b = new byte[4];
                    b[0] = (byte)'X';
                    b[1] = (byte)'1';
                    b[2] = (byte)'9';
                    b[3] = (byte)'9';

                    // The four-byte code is passed unchanged; a nonzero return marks failure.
                    short sw1 = GarveTix1.pd_jj2ja_Making(ref (gad[0]), ref (shrJAT[0]), ref (jda[0]), ref (ChoP[0]), ref yjd, b);
                    if (sw1 != 0)
                    {
                        result = -1;
                    }
                    else
                    {
                        // Copies the converter's output record by record; pJAData must be at least
                        // as long as gad, which holds for mStitchDatas since both have
                        // MAX_JASTITCHDATA_SIZE entries.
                        for (int i = 0; i < gad.Length; i++)
                        {
                            pJAData[i].Control = gad[i].Control;
                            pJAData[i].ExtensionCode = gad[i].ExtensionCode;
                            pJAData[i].ZPos = gad[i].ZPos;
                            pJAData[i].XPos = gad[i].XPos;
                            pJAData[i].YPos = gad[i].YPos;
                            pJAData[i].ZHeightValue = gad[i].ZHeightValue;
                            pJAData[i].ZStrokeValue = gad[i].ZStrokeValue;
                            pJAData[i].ZStrokeTorqueCode = gad[i].ZStrokeTorqueCode;
                            pJAData[i].ZTorqueValue = gad[i].ZTorqueValue;
                            pJAData[i].OtherTensionCode = gad[i].OtherTensionCode;
                            pJAData[i].TensionValue = gad[i].TensionValue;
                            pJAData[i].XYun = gad[i].XYun;
                            pJAData[i].YYun = gad[i].YYun;
                        }
                    }

                    if (result == 0)
                    {
                        // Reported sizes are the converter's record counts in yjd times the fixed
                        // record sizes.
                        res = yjd.J_DATA_CNT * GarveTix1.J_DATA_SIZE;
                        mGDataSize = res.ToString() + SOLNEVEX.Properties.Resources.Text_PatternDetailed_UnitByte;

                        res = yjd.TECADD * GarveTix1.JA_DATA_SIZE;
                        mADataSize = res.ToString() + SOLNEVEX.Properties.Resources.Text_PatternDetailed_UnitByte;

                        mThickness = "-";
                    }
                    else
                    {
                        // On conversion failure the header values read earlier are put back to
                        // "-".
                        mGDataSize = "-";
                        mADataSize = "-";
                        mDataVer = "-";
                        mThickness = "-";
                        mTableNo = "-";
                    }
                }
            }
            catch (System.Exception)
            {
                result = -1;
            }

            return result;
        }
        #endregion

        #region  readGData()
        /// <summary>
        /// Reads a G file. The header is parsed with gHeadGet and the length must equal the 64
        /// header bytes plus the G block, the per-record entries and the GA data; the whole file is
        /// then read, converted by pd_gg2jj_byte through the working buffer b2, and the resulting J
        /// records are turned into JA records by ConversionBlockData2StitchData. Any failure or
        /// exception returns -1.
        /// </summary>
        private int readGData(string pFileName, ref JAData[] pJAData)
        {
            int result = 0;

            byte[] b = new byte[8];
      
            JAData[] gad = new JAData[GarveTix1.MAX_JASTITCHDATA_SIZE];
            TaiouJData[] shrJAT = new TaiouJData[GarveTix1.MAX_JASTITCHDATA_SIZE];
            JData[] jda = new JData[GarveTix1.MAX_JBLOCKDATA_SIZE];
            InPos[] ChoP = new InPos[GarveTix1.MAX_INPOS_SIZE];
            StrJDll yjd;
            yjd = new StrJDll();

            // Fixed-size working buffer handed to the converter; the file bytes are copied to its
            // start, and a file longer than it makes CopyTo throw, which the catch turns into -1.
            byte[] b2 = new byte[720080];

            stHead_G _stHead;

            long allByteCnt = 0;
            FileStream fsTarget = null;
            int res;

            try
            {
                fsTarget = new FileStream(pFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            }
            catch (System.Exception)  // ファイルが存在しない場合
            {
                result = -1;
                return result;
            }

            // ヘッダからサイズチェック
            if (GarveTix1.G_HEADER_SIZE > fsTarget.Length)
            {
                result = -1;
            }

            if (result == 0)
            {
                // 汎用ヘッダ情報取得
                _stHead = gHeadGet(fsTarget);

                // Overwritten below from bytes 60 to 63 of the whole file, the same bytes gHeadGet
                // reads as bytVersion.
                mDataVer = System.Text.Encoding.ASCII.GetString(_stHead.bytVersion);

                // Thickness is shown only for G files; J and E reads leave it as "-".
                mThickness = (_stHead.shtPfRevise).ToString();

                mTableNo = (_stHead.shtTableNo + 1).ToString();

                // The 64 equals the bytes gHeadGet consumes: its fields add up to 64, ending with
                // the four version bytes at offsets 60 to 63.
                uint size = 64u + ((_stHead.ushGSize)) + ((_stHead.uinGADataSize / GarveTix1.GA_DATA_SIZE) * GarveTix1.G_TAIOU_DATA_SIZE) + _stHead.uinGADataSize;
                if (fsTarget.Length == (size))
                {
                    try
                    {
                        // ReadBinaryFile resizes b to the file length, so the initial size of 8
                        // does not limit the read.
                        Array.Resize(ref b, 8);
                        result = ReadBinaryFile(pFileName, ref b);
                    }
                    catch (System.Exception)
                    {
                        result = -1;
                    }
                }
                else
                {
                    result = -1;
                }
            }

            // Closed on every path after opening; the whole-file read above uses its own stream.
            fsTarget.Close();
            fsTarget.Dispose();

            try
            {
                if (result == 0)
                {
                    byte[] btemp = new byte[4];
                    btemp[0] = b[60];
                    btemp[1] = b[61];
                    btemp[2] = b[62];
                    btemp[3] = b[63];
                    mDataVer = System.Text.Encoding.ASCII.GetString(btemp);

                    b.CopyTo(b2, 0);
                    // On return, yjd.J_DATA_CNT multiplied by J_DATA_SIZE gives the number of
                    // bytes taken from b2 below.
                    result = GarveTix1.pd_gg2jj_byte(ref (gad[0]), ref (shrJAT[0]), ref (jda[0]), ref (ChoP[0]), ref yjd, ref (b2[0]), ref allByteCnt);
                    if (result == 0)
                    {
                        res = yjd.J_DATA_CNT * GarveTix1.J_DATA_SIZE;
                        // b is reused: resized to that byte count and filled from b2 starting at
                        // offset 0x10 * 5 = 80.
                        Array.Resize(ref b, res);
                        Array.Copy(b2, 0x10 * 5, b, 0x00, res);

                        if (b == null)
                        {
                            result = -1;
                        }
                        else
                        {
                            // Passes the same work arrays, so ConversionBlockData2StitchData runs
                            // the J-to-JA step and writes into pJAData.
                            result = ConversionBlockData2StitchData(b, ref gad, ref shrJAT, ref jda, ref ChoP, ref yjd, ref b2, ref pJAData, ref allByteCnt);

                            if (result == 0)
                            {
                                // Reported sizes use the G and GA record sizes instead of the J
                                // ones.
                                res = yjd.J_DATA_CNT * GarveTix1.G_DATA_SIZE;
                                mGDataSize = res.ToString() + SOLNEVEX.Properties.Resources.Text_PatternDetailed_UnitByte;

                                res = yjd.TECADD * GarveTix1.GA_DATA_SIZE;
                                mADataSize = res.ToString() + SOLNEVEX.Properties.Resources.Text_PatternDetailed_UnitByte;
                            }
                        }
                    }
                    else
                    {
                        result = -1;
                    }
                }
            }
            catch (System.Exception)
            {
                result = -1;
            }

            return result;
        }
        #endregion

        #region  readEData()
        /// <summary>
        /// Reads an E file the same way as readGData, with eDataHeadGet, the EB header and record
        /// sizes, pd_eb2jj_byte as the first converter and no thickness value.
        /// </summary>
        private int readEData(string pFileName, ref JAData[] pJAData)
        {
            byte[] b = new byte[8];
      
            int result = 0;
            JAData[] gad = new JAData[GarveTix1.MAX_JASTITCHDATA_SIZE];
            TaiouJData[] shrJAT = new TaiouJData[GarveTix1.MAX_JASTITCHDATA_SIZE];
            JData[] jda = new JData[GarveTix1.MAX_JBLOCKDATA_SIZE];
            InPos[] ChoP = new InPos[GarveTix1.MAX_INPOS_SIZE];
            StrJDll yjd;
            yjd = new StrJDll();

            byte[] b2 = new byte[720080];

            stEDataHead _stEdataHead;

            long allByteCnt = 0;
            int res;

            FileStream fsTarget = null;
            try
            {
                fsTarget = new FileStream(pFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            }
            catch (System.Exception)  // ファイルが存在しない場合
            {
                result = -1;
                return result;
            }

            // ヘッダからサイズチェック
            if (GarveTix1.EB_HEADER_SIZE > fsTarget.Length)
            {
                result = -1;
            }

            if (result == 0)
            {
                // eDataHeadGet starts at position 0 of the newly opened stream.
                _stEdataHead = eDataHeadGet(fsTarget);

                mTableNo = (_stEdataHead.shtTableNo + 1).ToString();

                // Length must match exactly: header, B block, one EB_TAIOU_DATA_SIZE entry per
                // EBA_DATA_SIZE record of A data, and the A data.
                uint size = GarveTix1.EB_HEADER_SIZE + (_stEdataHead.ushBSize + ((_stEdataHead.uinADataSize / GarveTix1.EBA_DATA_SIZE) * GarveTix1.EB_TAIOU_DATA_SIZE) + _stEdataHead.uinADataSize);
                if (fsTarget.Length == (size))
                {
                    try
                    {
                        Array.Resize(ref b, 8);
                        result = ReadBinaryFile(pFileName, ref b);
                    }
                    catch (System.Exception)
                    {
                        result = -1;
                    }
                }
                else
                {
                    result = -1;
                }
            }

            fsTarget.Close();
            fsTarget.Dispose();

            try
            {
                if (result == 0)
                {
                    // eDataHeadGet's fields also total 64 bytes, ending with the version at
                    // offsets 60 to 63, so these bytes are the header version.
                    byte[] btemp = new byte[4];
                    btemp[0] = b[60];
                    btemp[1] = b[61];
                    btemp[2] = b[62];
                    btemp[3] = b[63];
                    mDataVer = System.Text.Encoding.ASCII.GetString(btemp);

                    b.CopyTo(b2, 0);
                    result = GarveTix1.pd_eb2jj_byte(ref (gad[0]), ref (shrJAT[0]), ref (jda[0]), ref (ChoP[0]), ref yjd, ref (b2[0]), ref allByteCnt);
                    if (result == 0)
                    {
                        res = yjd.J_DATA_CNT * GarveTix1.J_DATA_SIZE;
                        Array.Resize(ref b, res);
                        // Same offset 80 into b2 as in readGData.
                        Array.Copy(b2, 0x10 * 5, b, 0x00, res);

                        if (b == null)
                        {
                            result = -1;
                        }
                        else
                        {
                            result = ConversionBlockData2StitchData(b, ref gad, ref shrJAT, ref jda, ref ChoP, ref yjd, ref b2, ref pJAData, ref allByteCnt);

                            if (result == 0)
                            {
                                // Reported sizes use the EB and EBA record sizes.
                                res = yjd.J_DATA_CNT * GarveTix1.EB_DATA_SIZE;
                                mGDataSize = res.ToString() + SOLNEVEX.Properties.Resources.Text_PatternDetailed_UnitByte;

                                res = yjd.TECADD * GarveTix1.EBA_DATA_SIZE;
                                mADataSize = res.ToString() + SOLNEVEX.Properties.Resources.Text_PatternDetailed_UnitByte;
                            }

                        }
                    }
                    else
                    {
                        result = -1;
                    }
                }
            }
            catch (System.Exception)
            {
                result = -1;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Shared second stage of readGData and readEData: removes some records from the block
        /// buffer, splits it into 16-byte JData records, converts them with pd_jj2ja_Making and
        /// copies each JA record into pJAData. Any exception and a nonzero converter result both
        /// give -1.
        /// </summary>
        private int ConversionBlockData2StitchData(byte[] pBuf, ref JAData[] stJAData, ref TaiouJData[] shrJATaio, ref JData[] stJData,
                                                    ref InPos[] stInPos, ref StrJDll stStrJDll, ref byte[] bytGData, ref JAData[] pJAData, ref long lngByteNum)
        {
            int iReturn = 0;    // 返却値エラー値
            short swCheck = 0;
            int i = 0;

            try
            {
                // 0x02のJDataが存在していても処理できるようにする
                pBuf = DeleteNonsupportedCode(pBuf);

                // Uses the buffer returned by DeleteNonsupportedCode, whose size bytes at 4 and 5
                // were rewritten.
                gBufToJdata(pBuf, ref stJData, GarveTix1.MAX_JBLOCKDATA_SIZE);

                byte[] pbytJDataCode = new byte[4];
                pbytJDataCode[0] = (byte)'X';
                pbytJDataCode[1] = (byte)'1';
                pbytJDataCode[2] = (byte)'9';
                pbytJDataCode[3] = (byte)'9';

                swCheck = GarveTix1.pd_jj2ja_Making(ref(stJAData[0]), ref(shrJATaio[0]), ref(stJData[0]), ref(stInPos[0]), ref stStrJDll, pbytJDataCode);

                if ((0) != swCheck)
                {
                    iReturn = -1;
                }
                else
                {

                    // Copies every entry of stJAData, so pJAData must be at least as long.
                    for (i = 0; i < stJAData.Length; i++)
                    {
                        pJAData[i].Control = stJAData[i].Control;
                        pJAData[i].ExtensionCode = stJAData[i].ExtensionCode;
                        pJAData[i].ZPos = stJAData[i].ZPos;
                        pJAData[i].XPos = stJAData[i].XPos;
                        pJAData[i].YPos = stJAData[i].YPos;
                        pJAData[i].ZHeightValue = stJAData[i].ZHeightValue;
                        pJAData[i].ZStrokeValue = stJAData[i].ZStrokeValue;
                        pJAData[i].ZStrokeTorqueCode = stJAData[i].ZStrokeTorqueCode;
                        pJAData[i].ZTorqueValue = stJAData[i].ZTorqueValue;
                        pJAData[i].OtherTensionCode = stJAData[i].OtherTensionCode;
                        pJAData[i].TensionValue = stJAData[i].TensionValue;
                        pJAData[i].XYun = stJAData[i].XYun;
                        pJAData[i].YYun = stJAData[i].YYun;
                    }

                }
            }
            catch (System.Exception)
            {
                iReturn = -1;
            }

            return (iReturn);
        }

        #region  ReadBinaryFile()
        /// <summary>
        /// Reads the whole file into pBuffer in one call after resizing it to the file length;
        /// returns 0 when the file exists and -1000 when it does not. An exception while opening or
        /// reading propagates to the caller, which readGData and readEData catch. The length is
        /// cast to int, so the file must fit one array.
        /// </summary>
        public int ReadBinaryFile(string pFileName, ref byte[] pBuffer)
        {
            int iReturn = -1;

            if (System.IO.File.Exists(pFileName))
            {
                System.IO.FileStream fsBinary = new System.IO.FileStream(pFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                //バッファをファイルサイズに変更
                Array.Resize(ref pBuffer, (int)fsBinary.Length);

                //ファイル読込み
                fsBinary.Read(pBuffer, 0, (int)fsBinary.Length);

                iReturn = 0;

                fsBinary.Close();
                fsBinary.Dispose();
            }
            else
            {
                iReturn = -1000;
            }

            return (iReturn);
        }
        #endregion

        #region gBufToJdata()
        /* 
         * gBufToJdata()                        パターンデータ 汎用jdataインタープリタ
         * 
         * byte[] pBuf                          汎用データバイト配列
         * JData[] pJdat                        jdataクラス配列 return値
         * int  pLength                         配列のLength
         */
        public void gBufToJdata(byte[] pBuf, ref JData[] pJdat, int pLength)
        {
            int iGdataItemSize = pBuf.Length / 16;
            int pufLocation = 0;

            pJdat = new JData[1];
            Array.Resize(ref pJdat, pLength);

            for (int i = 0; i < iGdataItemSize; i++)
            {
                pJdat[i].Command0 = pBuf[pufLocation++];
                pJdat[i].Command1 = pBuf[pufLocation++];
                pJdat[i].Command2 = pBuf[pufLocation++];
                pJdat[i].Command3 = pBuf[pufLocation++];
                pJdat[i].Command4 = pBuf[pufLocation++];
                pJdat[i].Command5 = pBuf[pufLocation++];
                pJdat[i].Command6 = pBuf[pufLocation++];
                pJdat[i].Command7 = pBuf[pufLocation++];
                pJdat[i].Command8 = pBuf[pufLocation++];
                pJdat[i].Command9 = pBuf[pufLocation++];
                pJdat[i].Command10 = pBuf[pufLocation++];
                pJdat[i].Command11 = pBuf[pufLocation++];
                pJdat[i].Command12 = pBuf[pufLocation++];
                pJdat[i].Command13 = pBuf[pufLocation++];
                pJdat[i].Command14 = pBuf[pufLocation++];
                pJdat[i].Command15 = pBuf[pufLocation++];
            }

            return;
        }
        #endregion

        #region gBufToGdata()
        /* 
         * gBufToGdata()                        パターンデータ 汎用gdataインタープリタ
         * 
         * byte[] pBuf                          汎用データバイト配列
         * GData[] pGdat                        gdataクラス配列
         * int  pLength                         配列のLength
         */
        public void gBufToGdata(byte[] pBuf, ref GData[] pGdat, int pLength)
        {
            int iGdataItemSize = pBuf.Length / 16;
            int pufLocation = 0;

            pGdat = new GData[1];
            Array.Resize(ref pGdat, pLength);

            for (int i = 0; i < iGdataItemSize; i++)
            {
                pGdat[i].Command0 = pBuf[pufLocation++];
                pGdat[i].Command1 = pBuf[pufLocation++];

                // RGDATA下処理
                if ((1 == pGdat[i].Command0) && (32 == pGdat[i].Command1))
                {
                    pGdat[i].Command3 = pBuf[pufLocation++];
                    pGdat[i].Command2 = pBuf[pufLocation++];
                    pGdat[i].Command4 = pBuf[pufLocation++];
                    pGdat[i].Command5 = pBuf[pufLocation++];
                    pGdat[i].Command6 = pBuf[pufLocation++];
                    pGdat[i].Command7 = pBuf[pufLocation++];
                }
                // G2B_Calib下処理
                else if ((1 == pGdat[i].Command0) &&
                        ((28 == pGdat[i].Command1) ||
                        (25 == pGdat[i].Command1)))
                {
                    pGdat[i].Command2 = pBuf[pufLocation++];
                    pGdat[i].Command3 = pBuf[pufLocation++];
                    pGdat[i].Command4 = pBuf[pufLocation++];
                    pGdat[i].Command5 = pBuf[pufLocation++];
                    pGdat[i].Command7 = pBuf[pufLocation++];
                    pGdat[i].Command6 = pBuf[pufLocation++];
                }
                // 通常時
                else
                {
                    pGdat[i].Command2 = pBuf[pufLocation++];
                    pGdat[i].Command3 = pBuf[pufLocation++];
                    pGdat[i].Command5 = pBuf[pufLocation++];
                    pGdat[i].Command4 = pBuf[pufLocation++];
                    pGdat[i].Command7 = pBuf[pufLocation++];
                    pGdat[i].Command6 = pBuf[pufLocation++];
                }
            }

            return;
        }
        #endregion

        #region BufToGdata()
        /* 
         * BufToGdata()                        パターンデータ 汎用gdataインタープリタ＋ヘッダ部80Byte分を取り除いたバイト配列
         * 
         * byte[] pBuf                          汎用データバイト配列
         * GData[] pGdat                        gdataクラス配列
         * int  pLength                         配列のLength
         */
        public void BufToGdata(byte[] pBuf, ref GData[] pGdat, int pLength)
        {
            int iGdataItemSize = (pBuf.Length - 80) / 16;    // ヘッダ部を取り除いたサイズから要素数を求める
            int pufLocation = 80;

            pGdat = new GData[1];
            Array.Resize(ref pGdat, pLength);

            for (int i = 0; i < iGdataItemSize; i++)
            {
                pGdat[i].Command0 = pBuf[pufLocation++];
                pGdat[i].Command1 = pBuf[pufLocation++];

                // RGDATA下処理
                if ((1 == pGdat[i].Command0) && (32 == pGdat[i].Command1))
                {
                    pGdat[i].Command3 = pBuf[pufLocation++];
                    pGdat[i].Command2 = pBuf[pufLocation++];
                    pGdat[i].Command4 = pBuf[pufLocation++];
                    pGdat[i].Command5 = pBuf[pufLocation++];
                    pGdat[i].Command6 = pBuf[pufLocation++];
                    pGdat[i].Command7 = pBuf[pufLocation++];
                }
                // G2B_Calib下処理
                else if ((1 == pGdat[i].Command0) &&
                        ((28 == pGdat[i].Command1) ||
                        (25 == pGdat[i].Command1)))
                {
                    pGdat[i].Command2 = pBuf[pufLocation++];
                    pGdat[i].Command3 = pBuf[pufLocation++];
                    pGdat[i].Command4 = pBuf[pufLocation++];
                    pGdat[i].Command5 = pBuf[pufLocation++];
                    pGdat[i].Command7 = pBuf[pufLocation++];
                    pGdat[i].Command6 = pBuf[pufLocation++];
                }
                // 通常時
                else
                {
                    pGdat[i].Command2 = pBuf[pufLocation++];
                    pGdat[i].Command3 = pBuf[pufLocation++];
                    pGdat[i].Command5 = pBuf[pufLocation++];
                    pGdat[i].Command4 = pBuf[pufLocation++];
                    pGdat[i].Command7 = pBuf[pufLocation++];
                    pGdat[i].Command6 = pBuf[pufLocation++];
                }
            }

            return;
        }
        #endregion

        #region DeleteNonsupportedCode()
        /*
         * forなので、若干のムダが出るが・・削除していき、合わないものを覗きながら、残っているデータを判定 DSPユーザーズマニュアル付録
         */
        public byte[] DeleteNonsupportedCode(byte[] pGDataBuffer)
        {
            List<byte> tempGDataBuffer = pGDataBuffer.ToList();

            // JDataの個数を取得
            // The size is the G header's big-endian 16-bit byte count at 4-5, the same field that
            // is written back below, and each record is 8 bytes.
            int iGdataItemSize = ((pGDataBuffer[4] << 8) + (pGDataBuffer[5] << 0)) / 8;

            // Example: bytes 4 and 5 of 00 20 give 32 / 8 = 4 records at 64, 72, 80 and 88. If the
            // second starts 1,8 it is removed and the count becomes 3; if the former fourth starts
            // 1,30 it is now last and is rewritten, and 24 is written back as 00 18.
            for (int i = 0; i < iGdataItemSize; i++)
            {
                // まずは基本の上位下位
                byte b1, b2;
                // Offsets are recomputed from the current i on every pass because the list shrinks
                // under the loop.
                int pCurrentIndex = 64 + (i * 8);
                b1 = tempGDataBuffer[pCurrentIndex];
                b2 = tempGDataBuffer[pCurrentIndex + 1];

                if (1 == b1)
                {
                    switch (b2)
                    {
                        case 8:
                            {
                                tempGDataBuffer.RemoveRange(pCurrentIndex, 8);
                                iGdataItemSize--;
                                i--;
                                break;
                            }
                        case 24:
                            {
                                tempGDataBuffer.RemoveRange(pCurrentIndex, 8);
                                iGdataItemSize--;
                                i--;
                                break;
                            }
                        case 30:
                            {
                                // DSPユーザーズマニュアル姿勢P61を参照
                                if ((iGdataItemSize - 1) == i)
                                {
                                    // 最終始端をdsp用に変更する(姿勢P56-P64を参照)
                                    tempGDataBuffer[pCurrentIndex] = 0x01;
                                    tempGDataBuffer[pCurrentIndex + 1] = 0x1F;
                                    tempGDataBuffer[pCurrentIndex + 2] = 0x00;
                                    tempGDataBuffer[pCurrentIndex + 3] = 0x00;
                                    tempGDataBuffer[pCurrentIndex + 4] = 0x00;
                                    tempGDataBuffer[pCurrentIndex + 5] = 0x00;
                                    tempGDataBuffer[pCurrentIndex + 6] = 0x00;
                                    tempGDataBuffer[pCurrentIndex + 7] = 0x00;
                                }
                                else
                                {
                                    tempGDataBuffer.RemoveRange(pCurrentIndex, 8);
                                    iGdataItemSize--;
                                    i--;
                                }
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }
            // The returned array is a new buffer; the caller's array is left unchanged.
            pGDataBuffer = tempGDataBuffer.ToArray();

            // 削除後のサイズを書き戻す
            iGdataItemSize *= 8;
            pGDataBuffer[4] = (byte)((iGdataItemSize >> 8) & 0xFF);
            pGDataBuffer[5] = (byte)((iGdataItemSize >> 0) & 0xFF);

            return pGDataBuffer;
        }
        #endregion

        #region  jHeadGet()
        /// <summary>
        /// Reads the J header field by field with BinaryReader, which takes multi-byte values
        /// little-endian, starting at the stream's current position. The reader is not disposed, so
        /// fs stays open for readJData to seek and read. Each byte-array field is allocated first
        /// only to give ReadBytes its length.
        /// </summary>
        private stHead_J jHeadGet(FileStream fs)
        {
            BinaryReader br = new BinaryReader(fs);

            stHead_J header;
            header = default(stHead_J);

            header.bytPatNo = new byte[GarveTix1.JHEADER_PATNO_SIZE];
            header.bytNone2 = new byte[8];
            header.bytVersion = new byte[GarveTix1.JHEADER_VER_SIZE];
            header.bytFileName = new byte[16];
            
            header.bytPatNo = br.ReadBytes(header.bytPatNo.Length);
            header.uinJSize = br.ReadUInt32();
            header.uinJADataSize = br.ReadUInt32();
            header.sbyFlag1 = br.ReadSByte();
            header.sbyDataStatus = br.ReadSByte();
            header.ubyNone1 = br.ReadByte();
            header.ubyZthk = br.ReadByte();
            header.intDownCount = br.ReadInt32();
            header.intUpCount = br.ReadInt32();
            header.intNowDownCount = br.ReadInt32();
            header.intNowUpCount = br.ReadInt32();
            header.bytNone2 = br.ReadBytes(header.bytNone2.Length);
            header.ush2hpPoint = br.ReadUInt16();
            header.ushTableNo = br.ReadUInt16();
            header.ushGADataCount = br.ReadUInt16();
            header.ushGASewCount = br.ReadUInt16();
            header.ushGAMaxPitch = br.ReadUInt16();
            header.ushDtpp = br.ReadUInt16();
            header.shtXPlusMax = br.ReadInt16();
            header.shtXMinusMax = br.ReadInt16();
            header.shtYPlusMax = br.ReadInt16();
            header.shtYMinusMax = br.ReadInt16();
            header.bytVersion = br.ReadBytes(header.bytVersion.Length);
            header.bytFileName = br.ReadBytes(header.bytFileName.Length);
            return header;
        }
        #endregion
        #region  gHeadGet()
        /// <summary>
        /// Reads the G header: single bytes directly, and every multi-byte number as raw bytes
        /// passed through the matching ByteOrder.LittleToBig helper. The fields total 64 bytes,
        /// which readGData's length check and its version read at offsets 60 to 63 rely on;
        /// ushGSize sits at offsets 4 and 5.
        /// </summary>
        private stHead_G gHeadGet(FileStream fs)
        {
            BinaryReader br = new BinaryReader(fs);

            stHead_G header;
            header = default(stHead_G);

            header.bytPatNo = new byte[4];
            header.bytVersion = new byte[4];
            header.bytFileName = new byte[8];

            header.bytPatNo = br.ReadBytes(header.bytPatNo.Length);
            header.ushGSize = ByteOrder.LittleToBigUSht(br.ReadBytes(2));
            header.sbyFlag1 = br.ReadSByte();
            header.sbyDataStatus = br.ReadSByte();
            header.uinGADataSize = ByteOrder.LittleToBigUInt(br.ReadBytes(4));
            header.none1 = br.ReadSByte();
            header.yobi4 = br.ReadSByte();
            header.none2 = br.ReadSByte();
            header.yobi3 = br.ReadSByte();
            header.intDownCount = ByteOrder.LittleToBigInt(br.ReadBytes(4));
            header.intUpCount = ByteOrder.LittleToBigInt(br.ReadBytes(4));
            header.intNowDownCount = ByteOrder.LittleToBigInt(br.ReadBytes(4));
            header.intNowUpCount = ByteOrder.LittleToBigInt(br.ReadBytes(4));
            header.bytFileName = br.ReadBytes(header.bytFileName.Length);
            header.ush2hpPoint = ByteOrder.LittleToBigUSht(br.ReadBytes(2));
            header.shtTableNo = ByteOrder.LittleToBigSht(br.ReadBytes(2));
            header.ushGADataCount = ByteOrder.LittleToBigUSht(br.ReadBytes(2));
            header.ushGASewCount = ByteOrder.LittleToBigUSht(br.ReadBytes(2));
            header.ushGAMaxPitch = ByteOrder.LittleToBigUSht(br.ReadBytes(2));
            header.shtPfRevise = ByteOrder.LittleToBigSht(br.ReadBytes(2));
            header.shtXPlusMax = ByteOrder.LittleToBigSht(br.ReadBytes(2));
            header.shtXMinusMax = ByteOrder.LittleToBigSht(br.ReadBytes(2));
            header.shtYPlusMax = ByteOrder.LittleToBigSht(br.ReadBytes(2));
            header.shtYMinusMax = ByteOrder.LittleToBigSht(br.ReadBytes(2));
            header.bytVersion = br.ReadBytes(header.bytVersion.Length);
            return header;
        }
        #endregion
        #region  eDataHeadGet()
        /// <summary>
        /// Reads the E header with EDataByteOrder.BigToBig helpers for multi-byte numbers; the
        /// fields total 64 bytes, with ushBSize at offsets 4 and 5, the table number at 46 and the
        /// version at 60 to 63.
        /// </summary>
        private stEDataHead eDataHeadGet(FileStream fs)
        {
            BinaryReader br = new BinaryReader(fs);

            stEDataHead header;
            header = default(stEDataHead);

            header.bytVersion = new byte[4];
            header.bytFileName = new byte[8];

            header.ushPatNo = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushAki2 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushBSize = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.sbyFlag1 = br.ReadSByte();
            header.none7 = br.ReadSByte();
            header.uinADataSize = EDataByteOrder.BigToBigUInt(br.ReadBytes(4));
            header.ushGentenX = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushGentenY = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushDownCount = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushAki18 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushUPCount = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushAki22 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushRateX = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushAki26 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushRateY = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushAki30 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.bytFileName = br.ReadBytes(header.bytFileName.Length);
            header.ushAki40 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushAki42 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushAki44 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.shtTableNo = EDataByteOrder.BigToBigSht(br.ReadBytes(2));
            header.ushAki48 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.shtPocket = EDataByteOrder.BigToBigSht(br.ReadBytes(2));
            header.ushAki52 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushAki54 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushAki56 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.ushAki58 = EDataByteOrder.BigToBigUSht(br.ReadBytes(2));
            header.bytVersion = br.ReadBytes(header.bytVersion.Length);
            return header;
        }
        #endregion

        /// <summary>
        /// Derives the displayed names from mFilePathName: for dir\ABC.0123.ptj the file label
        /// shows ABC.0123.ptj and the pattern name is ABC, the text before the first dot. Value
        /// labels are blanked for readPatternData to fill, and the total label is provisional until
        /// a successful read overwrites it.
        /// </summary>
        private void updateText()
        {
            Size size;

            var wFileName = mFilePathName.Remove(0, mFilePathName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            mCSafeFileName.Text = mFullFileName = wFileName;

            size = TextRenderer.MeasureText(mCSafeFileName.Text, mCSafeFileName.Font);
            // Width fits the measured text; position (5,5) and height MARGIN hold until
            // relayoutControl moves the label to y 1 with height 18.
            mCSafeFileName.Size = new Size(size.Width, MARGIN);
            mCSafeFileName.Location = new System.Drawing.Point(5, 5);
            mCTotalStitch.Text = Convert.ToInt16(mHeader.ushGADataCount).ToString() + SOLNEVEX.Properties.Resources.Text_PatternDetailed_UnitStitches;
            size = TextRenderer.MeasureText(mCTotalStitch.Text, mCTotalStitch.Font);
            mCTotalStitch.Size = new Size(size.Width, MARGIN);
            // Right-aligned: its right edge sits 5 pixels inside the tile's right edge.
            mCTotalStitch.Location = new System.Drawing.Point(this.Width - 5 - mCTotalStitch.Width, 5);

            mCPatternNo.Text = "";
            mCTitleFileName.Text = SOLNEVEX.Properties.Resources.Text_PatternDisp_PatternName;
            var idx = wFileName.IndexOf('.');
            if (0 <= idx)
            {
                mPatternName = (wFileName.Remove(idx));
            }
            else
            {
                mPatternName = "";
            }
            mCFileName.Text = mPatternName;
            mCDataType.Text = "";
            mCSewingNo.Text = "";
            mCNote.Text = "";
        }

        /// <summary>
        /// Stacks everything vertically from this.Width. Example with Width 200: the file label
        /// sits at y 1 with height 18, the picture box at (5,20) is 190 x 142 (190 * 3 / 4 = 142.5
        /// truncated), captions are 100 wide at x 5 and values 80 wide at x 105, rows start at y
        /// 163 and step by 19, and the note value is 180 x 36 at (15,258).
        /// </summary>
        private void relayoutControl()
        {
            Size size;

            int LabelHeight = 18;
            int LabelMargin = 1;

            size = TextRenderer.MeasureText(mCSafeFileName.Text, mCSafeFileName.Font);
            mCSafeFileName.Size = new Size(size.Width, LabelHeight);
            mCSafeFileName.Location = new System.Drawing.Point(5, LabelMargin);

            size = TextRenderer.MeasureText(mCTotalStitch.Text, mCTotalStitch.Font);
            mCTotalStitch.Size = new Size(size.Width, LabelHeight);
            // Recomputed from the current width on each relayout, so the label stays right-aligned
            // after a resize.
            mCTotalStitch.Location = new System.Drawing.Point(this.Width - 5 - mCTotalStitch.Width, LabelMargin);

            mClickMenu.Size = new System.Drawing.Size(80, MARGIN);
            mClickMenu.Location = new System.Drawing.Point(7, mCSafeFileName.Location.Y + mCSafeFileName.Height + LabelMargin + 2);

            // Height follows width only, in a 4:3 ratio, so the tile's own height does not limit
            // it.
            mDrawArea.Size = new System.Drawing.Size((this.Width - 10), (this.Width - 10) * 3 / 4);
            mDrawArea.Location = new System.Drawing.Point(5, mCSafeFileName.Location.Y + mCSafeFileName.Height + 1);

            int marginBase = 10;
            int marginVariable = 10;
            // Captions take 10 pixels more than half the width minus the base margin, values 10
            // less; with Width 200 that is 100 and 80.
            int titleLabelWidth = this.Width / 2 - marginBase + marginVariable;
            int valueLabelWidth = this.Width / 2 - marginBase - marginVariable;

            #region
            mCTitlePatternNo.Size = new Size(titleLabelWidth, LabelHeight);
            mCTitlePatternNo.Location = new System.Drawing.Point(5, mDrawArea.Location.Y + mDrawArea.Height + LabelMargin);

            mCTitleFileName.Size = new Size(titleLabelWidth, LabelHeight);
            mCTitleFileName.Location = new System.Drawing.Point(5, mCTitlePatternNo.Location.Y + mCTitlePatternNo.Height + LabelMargin);

            mCTitleDataType.Size = new Size(titleLabelWidth, LabelHeight);
            mCTitleDataType.Location = new System.Drawing.Point(5, mCTitleFileName.Location.Y + mCTitleFileName.Height + LabelMargin);

            mCTitleSewingNo.Size = new Size(titleLabelWidth, LabelHeight);
            mCTitleSewingNo.Location = new System.Drawing.Point(5, mCTitleDataType.Location.Y + mCTitleDataType.Height + LabelMargin);

            mCTitleNote.Size = new Size(titleLabelWidth, LabelHeight);
            mCTitleNote.Location = new System.Drawing.Point(5, mCTitleSewingNo.Location.Y + mCTitleSewingNo.Height + LabelMargin);

            mCPatternNo.Size = new Size(valueLabelWidth, LabelHeight);
            mCPatternNo.Location = new System.Drawing.Point(this.Width / 2 + 5, mDrawArea.Location.Y + mDrawArea.Height + LabelMargin);

            mCFileName.Size = new Size(valueLabelWidth, LabelHeight);
            mCFileName.Location = new System.Drawing.Point(this.Width / 2 + 5, mCPatternNo.Location.Y + mCPatternNo.Height + LabelMargin);

            mCDataType.Size = new Size(valueLabelWidth, LabelHeight);
            mCDataType.Location = new System.Drawing.Point(this.Width / 2 + 5, mCFileName.Location.Y + mCFileName.Height + LabelMargin);

            mCSewingNo.Size = new Size(valueLabelWidth, LabelHeight);
            mCSewingNo.Location = new System.Drawing.Point(this.Width / 2 + 5, mCDataType.Location.Y + mCDataType.Height + LabelMargin);

            mCNote.Size = new Size(this.Width - MARGIN, LabelHeight + LabelHeight);
            mCNote.Location = new System.Drawing.Point(15, mCTitleNote.Location.Y + mCTitleNote.Height + LabelMargin);
            #endregion
        }

        #region getTotalJACount()
        /// <summary>
        /// JAデータから中身に終端が登録されるまでのあらゆる命令のカウントを取得（P.40 1.2.7参照）
        /// </summary>
        /// <param name="gad"></param>
        /// <returns></returns>
        private int getTotalJACount(ref JAData[] gad)
        {
            int i = 0;
            int data;

            for (; i < gad.Length; i++)
            {
                // Masking with 31 keeps the low five bits, so raw codes 63 and 31 both end the
                // count.
                data = 31 & mStitchDatas[i].Control;
                if ((31 == data) || (30 == data))
                {
                    // The increment before break counts the terminating record itself.
                    i++;
                    break;
                }
                else if ((0 == data))
                {
                    break;
                }
            }
            return i;
        }
        #endregion
        #region getJDataNuiCount()
        /// <summary>
        /// 達応Jデータから現状のブロックで刺繍されるカウントを取得
        /// </summary>
        /// <param name="gad"></param>
        /// <returns></returns>
        private int getJDataNuiCount(ref JAData[] gad)
        {
            int nuiCount = 0;
            for (int i = 0; i < gad.Length; i++)
            {
                if ((1 == (31 & mStitchDatas[i].Control)))
                {
                    nuiCount++;
                }
            }
            return nuiCount;
        }
        #endregion
        #region makeSelectMenu()
        /// <summary>
        /// Builds the right-click menu with the same five commands and handlers as the toolbar,
        /// each with a localized caption and its icon.
        /// </summary>
        private ContextMenuStrip makeSelectMenu()
        {
            ContextMenuStrip contextMenu;

            contextMenu = new ContextMenuStrip();

            Bitmap mb = null;

            mb = Properties.Resources.b16_Rem;
            // MakeTransparent changes the bitmap returned by the resource property, using its
            // top-left pixel's colour, before the menu item takes it.
            mb.MakeTransparent(Color.FromArgb(mb.GetPixel(0, 0).ToArgb()));
            contextMenu.Items.Add(SOLNEVEX.Properties.Resources.Text_PatternDispToolChip_Note, mb, mInputNote_Click);

            mb = Properties.Resources.b16_Edit;
            mb.MakeTransparent(Color.FromArgb(mb.GetPixel(0, 0).ToArgb()));
            contextMenu.Items.Add(SOLNEVEX.Properties.Resources.Text_PatternDispToolChip_Edit, mb, mClickMenuEditPattern_Click);

            mb = Properties.Resources.b16_DELETE;
            mb.MakeTransparent(Color.FromArgb(mb.GetPixel(0, 0).ToArgb()));
            contextMenu.Items.Add(SOLNEVEX.Properties.Resources.Text_PatternDispToolChip_Delete, mb, mClickMenuDelete_Click);

            mb = Properties.Resources.b16_RENAME;
            mb.MakeTransparent(Color.FromArgb(mb.GetPixel(0, 0).ToArgb()));
            contextMenu.Items.Add(SOLNEVEX.Properties.Resources.Text_PatternDispToolChip_Rename, mb, mClickMenuRename_Click);

            mb = Properties.Resources.b16_Details2;
            mb.MakeTransparent(Color.FromArgb(mb.GetPixel(0, 0).ToArgb()));
            contextMenu.Items.Add(SOLNEVEX.Properties.Resources.Text_PatternDispToolChip_Detailed, mb, mPatternInfo_Click);

            return contextMenu;
        }
        #endregion
    }
}
