/*  ==========================================================================
*   ソース名    DxfBlock.cs
*   機能概要    DXF描画関連のブロッククラス
*/

using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLNEVEX.Data.Dxf {
  /// <summary>
  /// プログラム名：プラテン描画関連のブロッククラス
  /// <para>ファイル名：DxfBlock.cs</para>
  /// <para>作 成 日：2011.04.14</para>
  /// <para>更 新 日：2011.04.14</para>
  /// DXF描画値を持つ
  /// </summary>
  public class DxfBlock : Thumbnail, Drawing {
    /// <summary>
    /// DXFイメージ
    /// </summary>
    private Bitmap mImage = null;
    /// <summary>
    /// プラテンブロック
    /// </summary>
    private System.Collections.Generic.List<Block> mBlocks = null;
    /// <summary>
    /// データバージョン用ラベル
    /// </summary>
    private Label mCTitleDataVer;
    /// <summary>
    /// データバージョン用ラベル
    /// </summary>
    private Label mCDataVer;
    /// <summary>
    /// データバージョン
    /// </summary>
    private string mDataVer;
    /// <summary>
    /// プラテン描画イメージ横幅
    /// </summary>
    public const int IMAGE_WIDTH = 2400;
    /// <summary>
    /// プラテン描画イメージ高さ
    /// </summary>
    public const int IMAGE_HEIGHT = 1200;
    /// <summary>
    /// プラテン表示倍率
    /// </summary>
    private const float DrawRatio = 4.5F;

    /// <summary>
    /// プラテンクラスのインスタンスを生成する
    /// </summary>
    /// <param name="pID">プラテンID</param>
    /// <param name="pFileName">ファイル名</param>
    /// <param name="pDataVer">データバージョン</param>
    /// <param name="pSize">サイズ</param>
    /// <param name="pBlocks">パターンブロック</param>
    public DxfBlock(int pID, string pFileName, string pDataVer, Size pSize, System.Collections.Generic.List<Block> pBlocks) {
      // サイズ設定
      this.Size = new Size(pSize.Width, pSize.Height);
      // UserPaint together with AllPaintingInWmPaint and OptimizedDoubleBuffer makes WinForms
      // paint this control through an off-screen buffer, which is what keeps the tile from
      // flickering while it is resized.
      this.SetStyle(ControlStyles.UserPaint, true);
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);         // チラつき防止
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);        // チラつき防止

      // 各変数の実体化
      mID = pID;
      // The full path is stored here because updateText strips everything up to the last directory
      // separator to produce the displayed file name, so this must be set before updateText runs.
      mFilePathName = pFileName;
      mDataVer = pDataVer;

      // 各GUIへのイベント追加
      initializeComponent();
      // The order matters: initializeComponent creates the labels that updateText writes into, and
      // updateText reads mFilePathName set just above.
      updateText();
      // Handlers are attached only after Size was assigned at the top, so the initial size does
      // not run sizeChanged; layout for that size comes from the relayoutControl call inside
      // initializeComponent.
      addUserEvent();

      // 備考取得
      string tTemp = "";
      // Only a return value of 0 copies the note text into both the label and mNote; on any other
      // result the label keeps the empty text that updateText gave it.
      int tRet = readNote(pFileName, ref tTemp);
      if (tRet == 0) {
        mCNote.Text = mNote = tTemp;
      }

      // プラテンデータ取得
      mBlocks = pBlocks;
      // The caller's list is stored by reference, not copied, so DxfBlock_Disposed later clears
      // the same list the caller holds; each block's background is made transparent.
      foreach (Block tBlock in mBlocks) {
        tBlock.BackColor = Color.Transparent;
      }
    }

    /// <summary>
    /// プラテンクラスの解放処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DxfBlock_Disposed(object sender, EventArgs e) {
      // リソースの開放
      if (mImage != null) {
        // The bitmap is disposed and the field nulled so that drawBlockImage's null check sees no
        // stale image if anything draws again.
        mImage.Dispose();
      }
      mImage = null;

      // Clearing empties the list shared with the constructor's caller, then the reference is
      // dropped.
      if (mBlocks != null) {
        mBlocks.Clear();
      }
      mBlocks = null;
    }

    /// <summary>
    /// プラテン描画
    /// </summary>
    public void Draw() {
      // Public entry point for drawing; all the work is in drawBlockImage, which rebuilds the
      // composite bitmap from mBlocks at the current draw-area size.
      drawBlockImage();
    }

    /// <summary>
    /// プレビュー画像のリサイズ
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void sizeChanged(object sender, EventArgs e) {
      // プラテンブロックの場所を調整
      int tDspRatio = 1;
      // Paired with Win32Api.StartDrawing below, bracketing the block moves, the relayout and the
      // redraw as one step.
      Win32Api.StopDrawing(this.Handle);
      foreach (Block tBlock in mBlocks) {
        // Each block is placed relative to the image center; X adds the scaled block center, while
        // Y subtracts it because drawing Y grows upward but screen Y grows downward.
        PointF tSetPoint = new PointF(mImage.Width / 2, mImage.Height / 2);
        tSetPoint.X += tBlock.Center.X * Unit.DrawRatioF * tDspRatio;
        tSetPoint.Y -= tBlock.Center.Y * Unit.DrawRatioF * tDspRatio;

        // Subtracting half the block's size makes the block's own center, not its top-left corner,
        // land on the computed point.
        tSetPoint.X -= tBlock.Width / 2;
        tSetPoint.Y -= tBlock.Height / 2;
        tBlock.Location = new Point((int)System.Math.Round(tSetPoint.X), (int)System.Math.Round(tSetPoint.Y));
      }

      // 動的な部分の再調整
      relayoutControl();

      // DXFの再描画
      drawBlockImage();

      // Restarts drawing after the layout changes, and Invalidate then forces one repaint of the
      // resized control.
      Win32Api.StartDrawing(this.Handle);
      this.Invalidate();	//リサイズで使用
    }

    /// <summary>
    /// 画面の初期化を行う
    /// </summary>
    private void initializeComponent() {
      Font tFont;
      // One font instance is shared by every label created below.
      tFont = new Font(FontFamily.GenericSansSerif, 8);

      //ファイル名
      mCSafeFileName = new Label();
      mCSafeFileName.Font = tFont;
      mCSafeFileName.Text = "FileNmae";
      mCSafeFileName.ForeColor = Color.Blue;
      mCSafeFileName.BackColor = Color.Transparent;
      // Each child control forwards click and mouse events to the same handlers the control itself
      // uses in addUserEvent, so clicking a label acts like clicking the tile; double-click here
      // uses the DXF handler.
      mCSafeFileName.Click += new EventHandler(mCLabelCommon_Click);
      mCSafeFileName.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
      mCSafeFileName.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
      mCSafeFileName.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
      mCSafeFileName.MouseDoubleClick += new MouseEventHandler(mCLabelCommonDXF_MouseDoubleClick);

      this.Controls.Add(mCSafeFileName);

      //プラテン表示
      mDrawArea = new PictureBox();
      mDrawArea.BorderStyle = BorderStyle.None;
      mDrawArea.Click += new EventHandler(mCLabelCommon_Click);
      mDrawArea.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
      mDrawArea.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
      mDrawArea.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
      mDrawArea.MouseDoubleClick += new MouseEventHandler(mCLabelCommonDXF_MouseDoubleClick);
      mDrawArea.BackColor = Color.Black;

      // mImage is still null during construction, so the picture box starts empty until
      // drawBlockImage assigns a bitmap.
      mDrawArea.Image = this.mImage;

      this.Controls.Add(mDrawArea);

      //データバージョンタイトル
      mCTitleDataVer = new Label();
      mCTitleDataVer.Font = tFont;
      mCTitleDataVer.Text = "ばーじょん";
      mCTitleDataVer.ForeColor = Color.Black;
      mCTitleDataVer.Click += new EventHandler(mCLabelCommon_Click);
      mCTitleDataVer.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
      mCTitleDataVer.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
      mCTitleDataVer.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
      mCTitleDataVer.MouseDoubleClick += new MouseEventHandler(mCLabelCommonDXF_MouseDoubleClick);

      this.Controls.Add(mCTitleDataVer);

      //データバージョン
      mCDataVer = new Label();
      mCDataVer.Font = tFont;
      mCDataVer.Text = mDataVer;
      mCDataVer.ForeColor = Color.Black;
      mCDataVer.Click += new EventHandler(mCLabelCommon_Click);
      mCDataVer.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
      mCDataVer.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
      mCDataVer.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
      mCDataVer.MouseDoubleClick += new MouseEventHandler(mCLabelCommonDXF_MouseDoubleClick);

      this.Controls.Add(mCDataVer);

      //備考タイトル
      mCTitleNote = new Label();
      mCTitleNote.Font = tFont;
      mCTitleNote.Text = "Note";
      mCTitleNote.ForeColor = Color.Black;
      mCTitleNote.Click += new EventHandler(mCLabelCommon_Click);
      mCTitleNote.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
      mCTitleNote.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
      mCTitleNote.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
      mCTitleNote.MouseDoubleClick += new MouseEventHandler(mCLabelCommonDXF_MouseDoubleClick);

      this.Controls.Add(mCTitleNote);

      //備考
      mCNote = new Label();
      mCNote.Font = tFont;
      mCNote.Text = "Note";
      mCNote.ForeColor = Color.Black;
      mCNote.Click += new EventHandler(mCLabelCommon_Click);
      mCNote.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
      mCNote.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
      mCNote.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
      mCNote.MouseDoubleClick += new MouseEventHandler(mCLabelCommonDXF_MouseDoubleClick);

      this.Controls.Add(mCNote);

      // パターンクリック時に表示されるメニュー
      mClickMenu = new ToolStrip();
      mClickMenu.Size = new Size(80, 20);
      // This position uses the file-name label's height before its text is set; relayoutControl
      // later sets the menu location again.
      mClickMenu.Location = new Point(7, mCSafeFileName.Location.Y + mCSafeFileName.Height + 5 + 2);
      mClickMenu.Dock = DockStyle.None;
      mClickMenu.GripStyle = ToolStripGripStyle.Hidden;	// 左端の掴みを非表示化
      // The quick menu starts hidden; only the Visible setting here is shown, nothing in this
      // class sets it back.
      mClickMenu.Visible = false;

      // 備考入力ボタン
      mClickMenuMemo = new ToolStripButton();
      Bitmap tImage = Properties.Resources.b16_Rem;
      mClickMenuMemo.Image = tImage;
      // The top-left pixel's color is used as the transparent color, so the icon's background
      // corner is not drawn.
      mClickMenuMemo.ImageTransparentColor = tImage.GetPixel(0, 0);
      mClickMenuMemo.ToolTipText = (Properties.Resources.Text_PatternDispToolChip_Note);
      mClickMenuMemo.Click += new EventHandler(mInputNote_Click);
      mClickMenu.Items.Add(mClickMenuMemo);

      // 編集ボタン
      mClickMenuEdit = new ToolStripButton();
      tImage = Properties.Resources.b16_Edit;
      mClickMenuEdit.Image = tImage;
      mClickMenuEdit.ImageTransparentColor = tImage.GetPixel(0, 0);
      mClickMenuEdit.ToolTipText = (Properties.Resources.Text_PatternDispToolChip_Edit);
      mClickMenuEdit.Click += new EventHandler(mClickMenuEditDXF_Click);
      mClickMenu.Items.Add(mClickMenuEdit);

      // 削除ボタン
      mClickMenuDelete = new ToolStripButton();
      tImage = Properties.Resources.b16_DELETE;
      mClickMenuDelete.Image = tImage;
      mClickMenuDelete.ImageTransparentColor = tImage.GetPixel(0, 0);
      mClickMenuDelete.ToolTipText = (Properties.Resources.Text_PatternDispToolChip_Delete);
      mClickMenuDelete.Click += new EventHandler(mClickMenuDelete_Click);
      mClickMenu.Items.Add(mClickMenuDelete);

      // リネームボタン
      mClickMenuRename = new ToolStripButton();
      tImage = Properties.Resources.b16_RENAME;
      mClickMenuRename.Image = tImage;
      mClickMenuRename.ImageTransparentColor = tImage.GetPixel(0, 0);
      mClickMenuRename.ToolTipText = Properties.Resources.Text_PatternDispToolChip_Rename;
      mClickMenuRename.Click += new EventHandler(mClickMenuRename_Click);
      mClickMenu.Items.Add(mClickMenuRename);

      // コンポーネントの配置
      relayoutControl();

      // マウス右クリック時のメニュー設定
      ContextMenuStrip = makeSelectMenu();
    }

    /// <summary>
    /// イベントをGUIに追加する
    /// </summary>
    private void addUserEvent() {
      this.Click += new EventHandler(mCLabelCommon_Click);
      this.MouseDown += new MouseEventHandler(mCLabelCommon_MouseDown);
      this.MouseMove += new MouseEventHandler(mCLabelCommon_MouseMove);
      this.MouseUp += new MouseEventHandler(mCLabelCommon_MouseUp);
      // The control itself uses mCLabelCommonPat_MouseDoubleClick, unlike its child controls,
      // which use mCLabelCommonDXF_MouseDoubleClick.
      this.MouseDoubleClick += new MouseEventHandler(mCLabelCommonPat_MouseDoubleClick);
      // Resizing triggers sizeChanged, which repositions the blocks, relays out the labels and
      // redraws the bitmap.
      this.SizeChanged += new EventHandler(sizeChanged);
      // Releases the composite bitmap and the block list when the control is disposed.
      this.Disposed += new EventHandler(DxfBlock_Disposed);
    }

    /// <summary>
    /// プラテンブロックサイズ変更
    /// </summary>
    /// <param name="pDspRatio">表示倍率</param>
    /// <param name="pPatCenter">スタート位置</param>
    /// <param name="pWindowPatternSizeRatio">表示幅</param>
    /// <param name="pBlk">ブロック</param>
    private void resizeBlock(int pDspRatio, PointF pPatCenter, float pWindowPatternSizeRatio, Block pBlk) {
      // ブロックサイズの算出
      float tWidth = (float)System.Math.Round(pBlk.Max.X - pBlk.Min.X);
      // The block's extent is rounded in drawing units before scaling, so fractional extents are
      // lost before the zoom is applied.
      float tHeight = (float)System.Math.Round(pBlk.Max.Y - pBlk.Min.Y);
      // Example: an extent of 20 by 10 with a combined factor (DrawRatioF times fit ratio times
      // display ratio) of 3 becomes 60 by 30.
      tWidth = tWidth * Unit.DrawRatioF * pWindowPatternSizeRatio * pDspRatio;
      tHeight = tHeight * Unit.DrawRatioF * pWindowPatternSizeRatio * pDspRatio;

      // Ten pixels of padding are added to each side's total, so the 60 by 30 example becomes 70
      // by 40.
      tWidth += 10;
      tHeight += 10;

      // 描画領域を考慮した画像貼り付け座標を算出
      int tWidthGap = mDrawArea.Width - mImage.Width;
      int tHeightGap = mDrawArea.Height - mImage.Height;
      // Half of the size difference between the draw area and the bitmap centers the bitmap; the
      // gap is zero when the two are the same size.
      tWidthGap /= 2;
      tHeightGap /= 2;
      PointF tSetPoint = new PointF(mImage.Width / 2, mImage.Height / 2);
      tSetPoint.X += tWidthGap;
      tSetPoint.Y += tHeightGap;
      // Offsets are taken from the overall pattern center found by getDxfCenterPosition, so the
      // whole set of blocks is centered rather than each block separately.
      tSetPoint.X += (pBlk.Center.X - pPatCenter.X) * Unit.DrawRatioF * pWindowPatternSizeRatio * pDspRatio;
      tSetPoint.Y -= (pBlk.Center.Y - pPatCenter.Y) * Unit.DrawRatioF * pWindowPatternSizeRatio * pDspRatio;
      tSetPoint.X -= tWidth / 2F;
      tSetPoint.Y -= tHeight / 2F;

      // サイズ設定と描画処理
      pBlk.Location = new Point((int)System.Math.Round(tSetPoint.X), (int)System.Math.Round(tSetPoint.Y));
      // The rounded location and size are applied to the block control, then the block renders its
      // own image at the scale without the display ratio.
      pBlk.Width = (int)System.Math.Round(tWidth);
      pBlk.Height = (int)System.Math.Round(tHeight);
      pBlk.DrawBlockImage(tWidth, tHeight, (Unit.DrawRatioF * pWindowPatternSizeRatio), DrawColor.Normal);
    }

    /// <summary>
    /// プラテンの中心サイズを求める
    /// </summary>
    /// <param name="pBlocks">ブロック</param>
    /// <param name="pPatCenter">中心</param>
    /// <param name="pSizeRatio">サイズ比率</param>
    private void getDxfCenterPosition(System.Collections.Generic.List<Block> pBlocks, ref PointF pPatCenter, ref float pSizeRatio) {
      float tDivision;
      PointF tWidth = new PointF();
      PointF tMax = new PointF();
      PointF tMin = new PointF();
      // Builds the union bounding box of all blocks; the first block seeds max and min, and later
      // blocks only widen them.
      for (int i = 0; i < pBlocks.Count; i++) {
        if (i == 0) {
          tMax.X = pBlocks[i].Max.X;
          tMax.Y = pBlocks[i].Max.Y;
          tMin.X = pBlocks[i].Min.X;
          tMin.Y = pBlocks[i].Min.Y;
        }
        else {
          tMax.X = (tMax.X < pBlocks[i].Max.X) ? pBlocks[i].Max.X : tMax.X;
          tMax.Y = (tMax.Y < pBlocks[i].Max.Y) ? pBlocks[i].Max.Y : tMax.Y;
          tMin.X = (tMin.X > pBlocks[i].Min.X) ? pBlocks[i].Min.X : tMin.X;
          tMin.Y = (tMin.Y > pBlocks[i].Min.Y) ? pBlocks[i].Min.Y : tMin.Y;
        }
      }

      // The pattern center is the midpoint of the union box; with an empty list the box stays at
      // zero and the center is (0,0).
      pPatCenter.X = (tMax.X + tMin.X) / 2;
      pPatCenter.Y = (tMax.Y + tMin.Y) / 2;

      float tWidthX = tMax.X - tMin.X;
      float tHeightY = tMax.Y - tMin.Y;
      // A zero extent, such as a single vertical line, is replaced by 1 so the divisions below
      // cannot divide by zero.
      if (0 == tWidthX) {
        tWidthX = 1;
      }
      if (0 == tHeightY) {
        tHeightY = 1;
      }
      // Pixels per drawing unit needed to fit each axis into the draw area.
      tWidth.X = mDrawArea.Width / tWidthX;
      tWidth.Y = mDrawArea.Height / tHeightY;
      // The smaller ratio wins so both axes fit; with a 300 by 225 area and a 100 by 50 extent the
      // ratios are 3 and 4.5, giving 3.
      tDivision = (tWidth.X < tWidth.Y) ? tWidth.X : tWidth.Y;

      // The fit ratio is divided by the constant 4.5, so the example's 3 becomes about 0.667;
      // resizeBlock multiplies it by Unit.DrawRatioF again.
      tDivision = tDivision / DrawRatio;

      pSizeRatio = tDivision;
    }

    /// <summary>
    /// 画像を考慮したコンポーネントの配置
    /// </summary>
    private void relayoutControl() {
      //ファイル名
      Size tTextSize = TextRenderer.MeasureText(mCSafeFileName.Text, mCSafeFileName.Font);
      // Each text row is 18 pixels high and rows are 1 pixel apart.
      int tHeight = 18;
      int tInterval = 1;
      // The label width follows the measured text width, so long file names are not clipped.
      mCSafeFileName.Size = new Size(tTextSize.Width, tHeight);   //横幅は文字の大きさで自動調整
      mCSafeFileName.Location = new Point(5, tInterval);
      //簡易機能メニュー
      mClickMenu.Size = new Size(80, 20);
      mClickMenu.Location = new Point(7, mCSafeFileName.Location.Y + mCSafeFileName.Height + (tInterval) + 2);
      //パターン表示
      mDrawArea.Size = new Size(this.Width - 10, ((this.Width) - 10) * 3 / 4);
      mDrawArea.Location = new Point(5, mCSafeFileName.Location.Y + mCSafeFileName.Height + (tInterval));

      int tLabelDataGap = 10;
      // Left labels get half the width and right labels half minus 20; at width 210 that is 105
      // and 85, with the right column starting at 110.
      int tLabelHalfWidthLeft = this.Width / 2 - 10 + tLabelDataGap;
      int tLabelHalfWidthRight = this.Width / 2 - 10 - tLabelDataGap;

      //データバージョンタイトル
      mCTitleDataVer.Size = new Size(tLabelHalfWidthLeft, tHeight);
      mCTitleDataVer.Location = new Point(5, mDrawArea.Location.Y + mDrawArea.Height + (tInterval));
      //備考タイトル
      mCTitleNote.Size = new Size(tLabelHalfWidthLeft, tHeight);
      mCTitleNote.Location = new Point(5, mCTitleDataVer.Location.Y + mCTitleDataVer.Height + (tInterval));
      //データバージョン
      mCDataVer.Size = new Size(tLabelHalfWidthRight, tHeight);
      mCDataVer.Location = new Point(this.Width / 2 + 5, mDrawArea.Location.Y + mDrawArea.Height + (tInterval));
      //備考
      mCNote.Location = new Point(15, mCTitleNote.Location.Y + mCTitleNote.Height + (tInterval));
      mCNote.Size = new Size(this.Width - 20, this.Height - mCNote.Location.Y);
    }

    /// <summary>
    /// ディスプレイテキストの更新処理
    /// </summary>
    private void updateText() {
      //パスを抜いたファイル名へ変更
      mCSafeFileName.Text = mFullFileName = mFilePathName.Remove(0, mFilePathName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);

      //データバージョン
      mCTitleDataVer.Text = Properties.Resources.Text_PatternDetailed_DataVer;

      //備考
      mCTitleNote.Text = Properties.Resources.Text_PatternDisp_Note;
      // The note is cleared here; the constructor then fills it only if readNote succeeds.
      mCNote.Text = "";
    }

    /// <summary>
    /// DXFブロック画像の描画
    /// </summary>
    private void drawBlockImage() {
      // The display ratio is fixed at 1, so block sizes depend only on DrawRatioF and the fit
      // ratio.
      int tDspRatio = 1;
      PointF tPatCenter;
      tPatCenter = new PointF();
      float tWindowPatternSizeRatio = 0;
      // The previous composite is disposed before a new one replaces it, so each redraw does not
      // keep the old bitmap.
      if (mImage != null) {
        mImage.Dispose();
      }

      // The bitmap is requested at the draw area's current size, so it must be rebuilt whenever
      // relayoutControl changes that size.
      mImage = DxfBitmap.GetBitmap(mDrawArea.Width, mDrawArea.Height);

      // 中心座標とプラテンイメージに対する比率を求める
      getDxfCenterPosition(mBlocks, ref tPatCenter, ref tWindowPatternSizeRatio);
      // The using block releases the Graphics object once all blocks have been composited.
      using (Graphics graphicsWork = Graphics.FromImage(mImage)) {
        // Clearing to transparent lets the picture box's black background show around the blocks.
        graphicsWork.Clear(Color.Transparent);
        // パターンを描画する
        foreach (Block tBlock in mBlocks) {
          // パターンブロックのサイズ変更と描画
          resizeBlock(tDspRatio, tPatCenter, tWindowPatternSizeRatio, tBlock);

          // Each block's rendered image is copied onto the composite at the location resizeBlock
          // just set, and the block's own image is then released since only the composite is kept.
          graphicsWork.DrawImage(tBlock.Image, tBlock.Location);
          tBlock.ImageDispose();
        }
      }
      // Assigning the new bitmap replaces the disposed one in the picture box.
      mDrawArea.Image = mImage;
    }

    /// <summary>
    /// 右クリックメニューを作成する
    /// </summary>
    /// <returns></returns>
    private ContextMenuStrip makeSelectMenu() {
      ContextMenuStrip menuStrip = new ContextMenuStrip();
      Bitmap tImage = null;

      tImage = Properties.Resources.b16_Rem;
      // The top-left pixel's color is made transparent on each icon, as the toolbar buttons do
      // through ImageTransparentColor.
      tImage.MakeTransparent(Color.FromArgb(tImage.GetPixel(0, 0).ToArgb()));
      // These context-menu entries call the same four handlers as the toolbar buttons, so either
      // menu triggers the same actions.
      menuStrip.Items.Add(Properties.Resources.Text_PatternDispToolChip_Note, tImage, new System.EventHandler(this.mInputNote_Click));
      tImage = Properties.Resources.b16_Edit;
      tImage.MakeTransparent(Color.FromArgb(tImage.GetPixel(0, 0).ToArgb()));
      menuStrip.Items.Add(Properties.Resources.Text_PatternDispToolChip_Edit, tImage, new System.EventHandler(this.mClickMenuEditDXF_Click));
      tImage = Properties.Resources.b16_DELETE;
      tImage.MakeTransparent(Color.FromArgb(tImage.GetPixel(0, 0).ToArgb()));
      menuStrip.Items.Add(Properties.Resources.Text_PatternDispToolChip_Delete, tImage, new System.EventHandler(this.mClickMenuDelete_Click));
      tImage = Properties.Resources.b16_RENAME;
      tImage.MakeTransparent(Color.FromArgb(tImage.GetPixel(0, 0).ToArgb()));
      menuStrip.Items.Add(Properties.Resources.Text_PatternDispToolChip_Rename, tImage, new System.EventHandler(this.mClickMenuRename_Click));

      return menuStrip;
    }
  }
}
