/*
 * Shows the files of one folder as a grid of thumbnail controls inside a scrolling panel, and lets
 * the user select and drag them. A caller sets DirectoryPath and ViewColumn and then calls
 * UpdateView, which disposes the old thumbnails and reads the folder. It then creates a
 * PatternBlock for each recognized pattern file and a DxfBlock for each .dxf file whose blocks can
 * be extracted, placing them in rows; setting the properties alone changes nothing on screen.
 * Every shown thumbnail is kept in the list, in the panel's Controls and attached to the drag
 * sender at once. The click, key and drag handlers read a ControlDark background as the selected
 * state, and call ShowThumbnailMenu with true or false to select or clear.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using ElveMex;
using DragDrop = ElveMex.DragDrop;
using SOLNEVEX.Data.Dxf;

namespace SOLNEVEX.Data.Pattern {
    public class PictureBoxEx : Panel {
        #region フィールド
        /// <summary>
        /// Folder whose files UpdateView lists; a path that does not exist or is hidden leaves the
        /// view empty.
        /// </summary>
        private string mDirectoryPath;
        private string mDirectoryPathPrev;
        /// <summary>
        /// Requested column count; values below 1 are treated as 1 both when placing thumbnails and
        /// when sizing them, so the two stay consistent.
        /// </summary>
        private int mViewColumn;

        /// <summary>
        /// Drag source built in initializeComponent. Every thumbnail in the list is attached to it
        /// and detached before disposal, and its BeginDrag event is answered by beginDrag.
        /// </summary>
        private DragDrop.DragDropSender mDragSender;

        private PatternBlock __DEBUG__blk;

        /// <summary>
        /// Thumbnails currently shown, in the order they were created; UpdateView builds them with
        /// IDs 0, 1, 2 and so on in that same order.
        /// </summary>
        private List<Thumbnail> mPatternBlockList;
        #endregion

        #region 定数
        /// <summary>サムネイル同士の距離</summary>
        public const int THUMBNAIL_CLEARANCE = 10;
        /// <summary>スクロールバーの太さ</summary>
        public const int AUTOSCROLL_WIDTH = 20;
        /// <summary>サムネイルの上余白</summary>
        public const int UPPER_MARGIN_HEIGHT = 10;
        /// <summary>サムネイルのラベル高さ</summary>
        public const int THUMBNAIL_LABEL_HEIGHT = 150;
        /// <summary>模様保有配列チェックレベル(値が大きいほどチェックが厳しくなる)</summary>
        private const int POSITION_CHECK_LEVEL = 2;
        /// <summary>パターンの最大数</summary>
        private const int THUMBNAIL_NUM_MAX = 500;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// The list must exist before UpdateView or any handler that walks it runs.
        /// </summary>
        public PictureBoxEx() {
            initializeComponent();
            mPatternBlockList = new List<Thumbnail>();

            // After disposal the list is null, so UpdateView, PatternCount and the key, selection
            // and drag handlers must not be called on a disposed panel.
            Disposed += PictureBoxEx_Disposed;
        }
        #endregion

        #region イベント
        /// <summary>
        /// Start receives the number of files in the folder, including hidden ones and ones that
        /// yield no thumbnail, and Step follows once per file visited, so a progress bar can be
        /// sized by the Start count. When the 500-thumbnail limit stops the loop, fewer steps
        /// arrive than were announced before Finish. None of the three is raised when the folder is
        /// missing or hidden.
        /// </summary>
        public event StartBlockListMakeHandler StartBlockListMake;
        public event StepBlockListMakeHandler StepBlockListMake;
        public event FinishBlockListMakeHandler FinishBlockListMake;

        /// <summary>サムネイル作成開始時に呼ばれる</summary>
        /// <param name="pNum">模様数</param>
        public delegate void StartBlockListMakeHandler(int pNum);
        /// <summary>サムネイル作成ステップ毎に呼ばれる</summary>
        public delegate void StepBlockListMakeHandler();
        /// <summary>サムネイル作成終了時に呼ばれる</summary>
        public delegate void FinishBlockListMakeHandler();
        #endregion

        private void PictureBoxEx_Disposed(object sender, System.EventArgs e) {
            __DEBUG__blk?.Dispose();
            // The list is cleared but its thumbnails are not disposed here; as child controls in
            // Controls they are disposed with the panel.
            mPatternBlockList?.Clear();
            mPatternBlockList = null;
        }

        /// <summary>表示更新</summary>
        public void UpdateView() {
            // Columns below 1 become 1, matching getThumbnailSize, so the modulo and division
            // below never divide by zero.
            int vTempViewColumn = mViewColumn;
            if(1 > vTempViewColumn) {
                vTempViewColumn = 1;
            }

            // Scroll back to the top first: with auto-scroll, a child's Location is relative to
            // the visible area, so the positions computed below are only correct at scroll
            // position 0.
            AutoScrollPosition = new Point(0, 0);
            //--------------------------------------------------
            // パターンブロックのクリア
            //--------------------------------------------------
            foreach(Thumbnail blk in mPatternBlockList) {
                // Each old thumbnail leaves the panel and the drag sender before it is disposed,
                // so neither one keeps a disposed control.
                Controls.Remove(blk);
                mDragSender.Detach(blk);
                blk.Dispose();
            }
            mPatternBlockList.Clear();

            //--------------------------------------------------
            // フォルダが存在する時、処理続行
            //--------------------------------------------------
            if(!Directory.Exists(mDirectoryPath)) {
                // A missing folder leaves the view empty and raises none of the progress events.
                mDirectoryPathPrev = mDirectoryPath;
                return;
            }

            FileAttributes vAttr = File.GetAttributes(mDirectoryPath);

            //--------------------------------------------------
            // 非表示フォルダ以外の場合
            //--------------------------------------------------
            if(((int)FileAttributes.Hidden) == ((int)vAttr & (int)FileAttributes.Hidden)) {
                // A hidden folder is treated like a missing one: the view is empty and no events
                // are raised.
                mDirectoryPathPrev = mDirectoryPath;
                return;
            }

            //--------------------------------------------------
            // フォルダ内のファイルを処理
            //--------------------------------------------------
            int vBlockCount = 0;
            // vBlockCount limits how many thumbnails are made, and vBlockID gives each new
            // thumbnail its ID and grid cell; both advance together, once per thumbnail added.
            int vBlockID = 0;
            // Only files directly in the folder are listed, not those in subfolders.
            string[] vPatList = Directory.GetFiles(mDirectoryPath);

            StartBlockListMake?.Invoke(vPatList.Length);

            foreach(string vPatFileName in vPatList) {
                bool vPatFileOpenComp = true;

                vAttr = File.GetAttributes(vPatFileName);
                //--------------------------------------------------
                // 非表示以外ならば作成
                //--------------------------------------------------
                if(((int)FileAttributes.Hidden) == ((int)vAttr & (int)FileAttributes.Hidden)) {
                    // Hidden files get no thumbnail but still count toward the Step events.
                    vPatFileOpenComp = false;
                }

                // The limit is checked before anything is built from the next file, so the loop
                // stops once THUMBNAIL_NUM_MAX thumbnails exist, and no Step is raised for the
                // file that trips it.
                if(!(THUMBNAIL_NUM_MAX > vBlockCount))
                    break;

                // Element 0 is the name up to its first dot, e.g. "abc.x.y" gives "abc"; only the
                // 12-character rule for pattern thumbnails uses it.
                string[] vFileNameSplits = Path.GetFileName(vPatFileName).Split('.');
                if(vPatFileOpenComp) {
                    #region パターン
                    // The size is recomputed from the panel's current Width for each file, and the
                    // DXF thumbnail of the same file reuses it.
                    Size vThumbnailSize = getThumbnailSize();

                    // PatDataType None is the case where the file was not accepted as a pattern.
                    PatternBlock vPatBlk = new PatternBlock(vBlockID, vPatFileName, vThumbnailSize.Width, vThumbnailSize.Height);

                    if(PatternBlock.PatternDataType.None != vPatBlk.PatDataType) {
                        //--------------------------------------------------
                        // 模様ファイル名が長いとき
                        //--------------------------------------------------
                        if(0 > vFileNameSplits[0].Length || 12 < vFileNameSplits[0].Length) {
                            // A name part longer than 12 characters keeps the pattern thumbnail
                            // from being shown.
                            vPatFileOpenComp = false;
                        } else {
                            // Cells fill left to right, then top to bottom. With width 200, height
                            // 300 and 3 columns, ID 4 lands in column 4 % 3 = 1 and row 4 / 3 = 1,
                            // at (10 + 210, 10 + 310) = (220, 320).
                            vPatBlk.Location = new Point(THUMBNAIL_CLEARANCE + (vThumbnailSize.Width + THUMBNAIL_CLEARANCE) * (vBlockID % vTempViewColumn),
                                                         THUMBNAIL_CLEARANCE + (vThumbnailSize.Height + THUMBNAIL_CLEARANCE) * (vBlockID / vTempViewColumn));
                            // The ID is advanced only after a thumbnail is placed, so rejected
                            // files leave no gaps in the grid.
                            ++vBlockID;
                            vPatBlk.BorderStyle = BorderStyle.Fixed3D;
                            // Thumbnails forward selection clicks to PatternBlock_SelectChanged
                            // and share the panel's key handlers, so keys work whether the panel
                            // or a thumbnail has focus.
                            vPatBlk.mSelectChanged += PatternBlock_SelectChanged;
                            vPatBlk.PreviewKeyDown += PreviewKeyDown;
                            vPatBlk.KeyDown += keyDown;
                            vPatBlk.KeyUp += keyUp;
                            vPatBlk.Draw();
                            mPatternBlockList.Add(vPatBlk);
                            Controls.Add(vPatBlk);
                            mDragSender.Attach(vPatBlk);
                            ++vBlockCount;
                        }
                    }
                    // A block that is not shown is not kept either.
                    if(!mPatternBlockList.Contains(vPatBlk))
                        vPatBlk.Dispose();
                    #endregion

                    #region DXF
                    // This extension test runs separately from the pattern branch, so one file can
                    // yield both a pattern and a DXF thumbnail, and the 12-character name rule
                    // does not apply here. The text after the last dot is lowercased, so ".DXF"
                    // also matches, while a path with no dot is compared whole.
                    if("dxf".Equals(vPatFileName.Remove(0, vPatFileName.LastIndexOf('.') + 1).ToLower())) {
                        string version = "";
                        // version receives the file's version text or a placeholder; a null or
                        // empty list means the file could not be read, and it gets no thumbnail.
                        List<DxfData> vDxfData = getDxfData(vPatFileName, ref version);
                        if(null != vDxfData &&
                            0 != vDxfData.Count) {
                            List<Data.Dxf.Block> vBlockList = new List<Data.Dxf.Block>();
                            int rslt = -1;
                            // The analyzer is disposed right after extracting blocks, and only a
                            // return value of 0 leads to a thumbnail.
                            using(AnalysDXF vAnalys = new AnalysDXF(vDxfData)) {
                                rslt = vAnalys.GetBlocks(3, 2, ref vBlockList);
                            }
                            if(0 == rslt) {
                                // vThumbnailSize comes from the pattern branch above for the same
                                // file, so both thumbnails share one cell size.
                                DxfBlock vDxfBlk = new DxfBlock(vBlockID, vPatFileName, version, vThumbnailSize, vBlockList);

                                vDxfBlk.Location = new Point(THUMBNAIL_CLEARANCE + (vThumbnailSize.Width + THUMBNAIL_CLEARANCE) * (vBlockID % vTempViewColumn),
                                                             THUMBNAIL_CLEARANCE + (vThumbnailSize.Height + THUMBNAIL_CLEARANCE) * (vBlockID / vTempViewColumn));
                                ++vBlockID;
                                vDxfBlk.BorderStyle = BorderStyle.Fixed3D;
                                vDxfBlk.mSelectChanged += PatternBlock_SelectChanged;
                                vDxfBlk.PreviewKeyDown += PreviewKeyDown;
                                vDxfBlk.KeyDown += keyDown;
                                vDxfBlk.KeyUp += keyUp;
                                vDxfBlk.Draw();
                                mPatternBlockList.Add(vDxfBlk);
                                Controls.Add(vDxfBlk);
                                mDragSender.Attach(vDxfBlk);
                                ++vBlockCount;
                            }
                        }
                    }
                    #endregion

                }
                // Raised once for each file that passed the limit check, whether or not it
                // produced a thumbnail.
                StepBlockListMake?.Invoke();
            }
            FinishBlockListMake?.Invoke();
            mDirectoryPathPrev = mDirectoryPath;
        }

        /// <summary>サムネイル選択状態変化時のハンドラ</summary>
        private void PatternBlock_SelectChanged(int pID) {
            //--------------------------------------------------
            // Ctrlキーが押されているとき、それぞれのパターンの背景色を切り替える
            //--------------------------------------------------
            if(mIsCtrlKey) {
                // With Ctrl held only the clicked thumbnail toggles: a selected one is cleared, an
                // unselected one is selected, and the rest keep their state.
                foreach(Thumbnail blk in mPatternBlockList) {
                    if(pID == blk.ID) {
                        if(SystemColors.ControlDark == blk.BackColor) {
                            blk.ShowThumbnailMenu(false);
                        } else {
                            blk.ShowThumbnailMenu(true);
                        }
                    }
                }
            }
            //--------------------------------------------------
            // Ctrlキーが押されていないとき、クリックしたパターンのみ背景色を変更
            //--------------------------------------------------
            else {
                // Without Ctrl, an ID that matches no thumbnail changes nothing; otherwise the
                // clicked thumbnail becomes the only selection.
                Thumbnail vBlk = mPatternBlockList.Find((Thumbnail b) => 
                { 
                    return b.ID == pID;
                });

                if(null == vBlk)
                    return;

                foreach(Thumbnail blk in mPatternBlockList) {
                    if(pID == blk.ID) {
                        blk.ShowThumbnailMenu(true);
                    } else {
                        blk.ShowThumbnailMenu(false);
                    }
                }
            }
        }

        /// <summary>模様ファイルの含まれるフォルダの絶対パス</summary>
        public string DirectoryPath {
            get { return mDirectoryPath; }
            // Setting the path does not refresh the view; call UpdateView afterwards.
            set { mDirectoryPath = value; }
        }

        /// <summary>パターン表示列数</summary>
        public int ViewColumn {
            get { return mViewColumn; }
            // As with DirectoryPath, a new column count only takes effect at the next UpdateView.
            set { mViewColumn = value; }
        }

        /// <summary>パターンブロック数</summary>
        public int PatternCount {
            // Counts the thumbnails from the last UpdateView, pattern and DXF alike.
            get { return mPatternBlockList.Count; }
        }

        #region キーイベント
        /// <summary>PreveiwKeyDownイベント ViewのTabCntrolを有効にするため</summary>
        private void PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            // Marking these keys as input keys stops the framework from using them to move focus,
            // so they reach the KeyDown handlers.
            switch(e.KeyCode) {
            case Keys.Tab:
            case Keys.Up:
            case Keys.Down:
            case Keys.Left:
            case Keys.Right:
                e.IsInputKey = true;
                break;
            }
        }

        private void keyDown(object sender, KeyEventArgs e) {
            // Ctrl+A must match the whole KeyData, so when any other modifier is also held,
            // nothing is selected.
            switch(e.KeyData) {
            //--------------------------------------------------
            case Keys.A | Keys.Control:     //--- Ctrl + A
            //--------------------------------------------------
                #region Ctrl + Aで全て選択
                foreach(Thumbnail thum in mPatternBlockList) {
                    thum.ShowThumbnailMenu(true);
                }
                #endregion
                break;
            }

            //--------------------------------------------------
            // 背景色が黒になっている(選択されている)ブロックを探す
            //--------------------------------------------------
            int vIndexCount = 0;
            int vSelectID = -1;
            Thumbnail vSelectThumbnail = null;

            // Counts the thumbnails read as selected; vSelectID and vSelectThumbnail end up
            // holding the last one in list order.
            foreach(Thumbnail blk in mPatternBlockList) {
                if(SystemColors.ControlDark == blk.BackColor) {
                    ++vIndexCount;
                    vSelectID = blk.ID;
                    vSelectThumbnail = blk;
                }
            }

            //--------------------------------------------------
            // 矢印キーにより、選択を移動
            //--------------------------------------------------
            if(1 == vIndexCount) {
                switch(e.KeyData) {
                    case Keys.Up: 
                        break;
                    case Keys.Down: 
                        break;

                    case Keys.Right: 
                        break;
                    case Keys.Left: 
                        break;
                    case Keys.Tab: 
                        break;
                }
            } else {
                //----- 未選択、複数選択の場合、何も返さない
            }
        }
        private void keyUp(object sender, KeyEventArgs e) {
            // Esc clears the selection of every thumbnail when the key is released.
            switch(e.KeyData) {
            case Keys.Escape:
                #region ESCキーで選択全解除
                foreach(Thumbnail thum in mPatternBlockList) {
                    thum.ShowThumbnailMenu(false);
                }
                #endregion
                break;
            }
        }
        #endregion

        #region DragDrop(コントロールをドラッグするとき用)
        /// <summary>
        /// Answers the drag sender's BeginDrag: the selected thumbnails, in list order, become the
        /// dragged items, and pDragImage is left as it was passed in.
        /// </summary>
        private void beginDrag(object sender, out List<Control> pDragItems, ref Bitmap pDragImage) {
            List<Control> vDragList = new List<Control>();

            //--------------------------------------------------
            // 背景色が黒(選択されている)ものをドラッグリストに追加
            //--------------------------------------------------
            foreach (Thumbnail Item in mPatternBlockList) {
                if (SystemColors.ControlDark == Item.BackColor) {
                    vDragList.Add(Item);
                }
            }
            pDragItems = vDragList;
        }
        #endregion

        private void initializeComponent() {
            //--------------------------------------------------
            // イベント設定
            //--------------------------------------------------
            this.KeyDown += new KeyEventHandler(keyDown);
            // The panel gets the same key handlers as its thumbnails.
            this.KeyUp += new KeyEventHandler(keyUp);
            this.MouseEnter += new EventHandler(mouseEnter);
            //--------------------------------------------------
            // 変数初期化
            //--------------------------------------------------
            mDirectoryPath = "";
            // One column until a caller sets ViewColumn.
            mViewColumn = 1;

            //--------------------------------------------------
            // ドラッグアンドドロップ初期設定
            //--------------------------------------------------
            Bitmap vDragIcon = new Bitmap(Properties.Resources.b64_DragIcon);
            // Every pixel's alpha is scaled to 80%, so the drag icon shows slightly see-through:
            // alpha 255 becomes 204, and 100 becomes 80.
            for(int i=0; i<vDragIcon.Width; i++) {
                for(int j=0; j<vDragIcon.Height; j++) {
                    Color vPixel = vDragIcon.GetPixel(i, j);
                    vDragIcon.SetPixel(i, j, Color.FromArgb((int)(vPixel.A * 0.8), vPixel.R, vPixel.G, vPixel.B));
                }
            }

            //--------------------------------------------------
            // ドラッグアンドドロップ用変数
            //--------------------------------------------------
            List<Type> vDropList = new List<Type>();
            // Both thumbnail types go into the type list handed to the drag sender, together with
            // this panel and the faded icon.
            vDropList.Add(typeof(PatternBlock));
            vDropList.Add(typeof(DxfBlock));
            mDragSender = new DragDrop.DragDropSender(vDropList, this, vDragIcon);
            mDragSender.BeginDrag += new DragDrop.BeginDragEventHandler(this.beginDrag);
        }

        /// <summary>サムネイル画像サイズ取得</summary>
        /// <returns>サムネイル画像サイズ</returns>
        private Size getThumbnailSize() {
            Size vResult = new Size();

            int vTempViewColumn = mViewColumn;
            if(1 > vTempViewColumn) {
                vTempViewColumn = 1;
            }

            // The width left after the clearances on both sides and between columns and the
            // scroll-bar allowance is split evenly: Width 700 with 3 columns gives (700 − 40 − 20)
            // / 3 = 213 by integer division.
            int vWidth = (Width - THUMBNAIL_CLEARANCE * (vTempViewColumn + 1) - PictureBoxEx.AUTOSCROLL_WIDTH) / vTempViewColumn;

            if(1 > vWidth) vWidth = 1;
            // The image area is 4:3 plus the label strip: 213 gives 159 + 150 = 309. Widths below
            // 1 are raised to 1 first, so a very narrow panel still yields 1 × 150.
            int vHeight = (int)(vWidth * 3.0 / 4.0) + THUMBNAIL_LABEL_HEIGHT;

            vResult.Width = vWidth;
            vResult.Height = vHeight;

            return vResult;
        }

        #region DXF
        /// <summary>DXFデータ取得</summary>
        /// <param name="pFileName">ファイル名(絶対パス)</param>
        /// <param name="version">バージョン</param>
        /// <returns>DXFデータ</returns>
        private List<DxfData> getDxfData(string pFileName, ref string version) {
            // Reads the file as alternating lines of group code and value, trims each pair and
            // parses the code as an integer.
            List<DxfData> vResult = new List<DxfData>();

            //--------------------------------------------------
            // ファイルが存在しない場合、終了
            //--------------------------------------------------
            if(false == File.Exists(pFileName)) {
                // A null return here and below tells the caller that no data is available.
                return null;
            }

            //--------------------------------------------------
            // ファイルを開く
            //--------------------------------------------------
            StreamReader vReader;
            try {
                // The file is decoded as Shift_JIS.
                vReader = new StreamReader(pFileName, System.Text.Encoding.GetEncoding("shift_jis"));
            }catch(Exception) {
                return null;
            }

            //--------------------------------------------------
            // ファイルから読み込み
            //--------------------------------------------------
            bool vIsError = false;
            try {
                string vTempGroup = "";
                string vTempValue = "";
                while(true) {
                    vTempGroup = vReader.ReadLine();
                    if(null == vTempGroup)
                        break;
                    // A file that ends on a code line leaves the value null, and the Trim below
                    // then throws. That lands in the catch, as a non-numeric code does, and the
                    // whole read returns null.
                    vTempValue = vReader.ReadLine();

                    vTempGroup = vTempGroup.Trim();
                    vTempValue = vTempValue.Trim();
                    vResult.Add(new DxfData(Convert.ToInt32(vTempGroup), vTempValue));
                }
                vIsError = false;
            }catch(Exception) {
                vIsError = true;
            }finally {
                // The reader is closed whether the read succeeded or not.
                vReader.Close();
                vReader.Dispose();
            }

            if(vIsError) {
                return null;
            }else {
                bool IsVersionFind = false;
                // "------" stays as the version when no matching entry is found, and the data is
                // still returned.
                version = "------";
                for(int i=0; i<vResult.Count; i++) {
                    // The search starts only after an entry with code 2 and value HEADER; because
                    // of the order of the checks, that entry itself is never tested as $ACADVER.
                    if(IsVersionFind) {
                        if(9 == vResult[i].Group && "$ACADVER" == vResult[i].Value) {
                            // This reads the entry after $ACADVER, when the file goes on after it.
                            if(i + 1 < vResult.Count && 1 == vResult[i+1].Group) {
                                // The version is the value of a code-1 entry that directly follows
                                // a code-9 $ACADVER entry, and the first such match ends the
                                // search.
                                version = vResult[i+1].Value;
                                break;
                            }
                        }
                    }
                    if(2 == vResult[i].Group && "HEADER" == vResult[i].Value) {
                        IsVersionFind = true;
                    }
                }
                return vResult;
            }
        }
        #endregion

        /// <summary>Ctrlキーが押されているかを返す</summary>
        private bool mIsCtrlKey {
            // Reads the modifier state at the moment of the call, not at the moment the click
            // happened.
            get { return (Control.ModifierKeys & Keys.Control) == Keys.Control; }
        }

        /// <summary>マウスが入ったとき、フォーカスを設定する</summary>
        private void mouseEnter(object sender, EventArgs e) {
            // Focusing on mouse entry lets the panel's key handlers receive keys without a click
            // first.
            this.Focus();
        }
    }
}
