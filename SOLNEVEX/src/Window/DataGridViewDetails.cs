/*
 * Shows one pattern block's properties as a two-column, read-only table of labels and values. The
 * constructor stores the block and builds both columns before anything else runs. UpdateView then
 * rebuilds every row from the block's fields, and the Disposed handler releases the block and the
 * columns. The grid takes over the block: disposing the grid disposes the block too, so the caller
 * must not use the block afterwards and UpdateView must not be called after disposal.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SOLNEVEX.Properties;
using SOLNEVEX.Data.Pattern;

namespace SOLNEVEX.Window
{
    public class DataGridViewDetails : DataGridView
    {
        #region 変数

        /// <summary>
        /// パターンブロックデータ
        /// </summary>
        private PatternBlock mPatternBlock;

        /// <summary>
        /// 項目列
        /// </summary>
        private DataGridViewTextBoxColumn mItem;

        /// <summary>
        /// 設定内容列
        /// </summary>
        private DataGridViewTextBoxColumn mContent;

        #endregion

        #region 初期化

        /// <summary>
        /// 初期化コンストラクタ
        /// </summary>
        public DataGridViewDetails(PatternBlock pPatternBlock)
        {
            // Only UpdateView reads the stored block, so the grid has no rows until UpdateView is
            // called.
            this.mPatternBlock = pPatternBlock;

            this.initializeComponent();

            // Hooked here so that disposing the grid also releases the columns and the pattern
            // block.
            this.Disposed += new EventHandler(this.DataGridViewDetails_Disposed);
        }

        /// <summary>
        /// 各パラメーターのヌルクリア処理
        /// </summary>
        private void DataGridViewDetails_Disposed(object sender, EventArgs e)
        {
            // Null-conditional calls let the handler run even when a field is already null; each
            // field is then set to null, so a later UpdateView throws NullReferenceException
            // instead of reading a disposed block.
            this.mPatternBlock?.Dispose();
            this.mPatternBlock = null;

            this.mItem?.Dispose();
            this.mItem = null;

            this.mContent?.Dispose();
            this.mContent = null;
        }

        #endregion

        #region パブリック

        /// <summary>
        /// データグリッドのアップデートを行います。
        /// </summary>
        public void UpdateView()
        {
            // Clearing first makes repeated calls replace the rows rather than append a second
            // set; the result is always eleven rows in this fixed order.
            this.Rows.Clear();

            //パターン番号の表示
            this.Rows.Add();
            // Each Rows.Add() appends at the end, so Count - 1 is the row just added. Cells are
            // found by the Name read from the column objects, so renaming a column in
            // initializeComponent needs no change here.
            DataGridViewRow tRow = this.Rows[this.Rows.Count - 1];
            tRow.Cells[this.mItem.Name].Value    = Resources.Text_PatternDetailed_PatternNo;
            // The field value is stored as it is and the grid formats it for display; a null value
            // shows as an empty cell.
            tRow.Cells[this.mContent.Name].Value = this.mPatternBlock.mPatternNo;

            //パターン名称の表示
            this.Rows.Add();
            tRow = this.Rows[this.Rows.Count - 1];
            tRow.Cells[this.mItem.Name].Value    = Resources.Text_PatternDetailed_PatternName;
            tRow.Cells[this.mContent.Name].Value = this.mPatternBlock.mPatternName;

            //総針数の表示
            this.Rows.Add();
            tRow = this.Rows[this.Rows.Count - 1];
            tRow.Cells[this.mItem.Name].Value    = Resources.Text_PatternDetailed_TotalStitches;
            tRow.Cells[this.mContent.Name].Value = this.mPatternBlock.mTotalStitches;

            //実動作針数の表示
            this.Rows.Add();
            tRow = this.Rows[this.Rows.Count - 1];
            tRow.Cells[this.mItem.Name].Value    = Resources.Text_PatternDisp_ActualStitches;
            tRow.Cells[this.mContent.Name].Value = this.mPatternBlock.mActualStitches;

            //種類
            this.Rows.Add();
            tRow = this.Rows[this.Rows.Count - 1];
            tRow.Cells[this.mItem.Name].Value    = Resources.Text_PatternDetailed_Type;
            tRow.Cells[this.mContent.Name].Value = this.mPatternBlock.mType;

            //最終更新日
            this.Rows.Add();
            tRow = this.Rows[this.Rows.Count - 1];
            tRow.Cells[this.mItem.Name].Value    = Resources.Text_PatternDetailed_Date;
            tRow.Cells[this.mContent.Name].Value = this.mPatternBlock.mDate;

            //汎用データサイズ
            this.Rows.Add();
            tRow = this.Rows[this.Rows.Count - 1];
            tRow.Cells[this.mItem.Name].Value    = Resources.Text_PatternDetailed_DataSize_G;
            tRow.Cells[this.mContent.Name].Value = this.mPatternBlock.mGDataSize;

            //実動作データサイズ
            this.Rows.Add();
            tRow = this.Rows[this.Rows.Count - 1];
            tRow.Cells[this.mItem.Name].Value    = Resources.Text_PatternDetailed_DataSize_A;
            tRow.Cells[this.mContent.Name].Value = this.mPatternBlock.mADataSize;

            //ﾊﾏﾘﾊﾟﾀｰﾝデータVer
            this.Rows.Add();
            tRow = this.Rows[this.Rows.Count - 1];
            tRow.Cells[this.mItem.Name].Value    = Resources.Text_PatternDetailed_DataVer;
            tRow.Cells[this.mContent.Name].Value = this.mPatternBlock.mDataVer;

            //材料厚さ
            this.Rows.Add();
            tRow = this.Rows[this.Rows.Count - 1];
            tRow.Cells[this.mItem.Name].Value    = Resources.Text_PatternDetailed_MaterialThickness;
            tRow.Cells[this.mContent.Name].Value = this.mPatternBlock.mThickness;

            //ﾃｰﾌﾞﾙ番号
            this.Rows.Add();
            tRow = this.Rows[this.Rows.Count - 1];
            tRow.Cells[this.mItem.Name].Value    = Resources.Text_PatternDetailed_TableNo;
            tRow.Cells[this.mContent.Name].Value = this.mPatternBlock.mTableNo;
            // Only the last row, the table number, gets this minimum height; the other rows keep
            // the grid's defaults.
            tRow.MinimumHeight = 2;
        }

        #endregion

        #region プライベート

        /// <summary>
        /// 各コンポーネントの初期設定を行います。
        /// </summary>
        private void initializeComponent()
        {
            //項目列
            this.mItem                      = new DataGridViewTextBoxColumn();
            // Both columns are read-only and unsortable, so the order UpdateView builds is the
            // order shown.
            this.mItem.HeaderText           = Resources.Text_PatternDetailed_Item;
            this.mItem.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.mItem.SortMode             = DataGridViewColumnSortMode.NotSortable;
            this.mItem.Name                 = "mItem";
            this.mItem.ReadOnly             = true;
            this.mItem.MinimumWidth         = 150;

            //設定内容列
            this.mContent                   = new DataGridViewTextBoxColumn();
            this.mContent.HeaderText        = Resources.Text_PatternDetailed_Content;
            this.mContent.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.mContent.SortMode          = DataGridViewColumnSortMode.NotSortable;
            this.mContent.Name              = "mContent";
            this.mContent.ReadOnly          = true;
            this.mContent.MinimumWidth      = 150;
            // The content column fills whatever width the item column leaves, but never shrinks
            // below 150 pixels.
            this.mContent.AutoSizeMode      = DataGridViewAutoSizeColumnMode.Fill;

            // The columns must exist before UpdateView runs, because it looks up cells by these
            // columns' names.
            this.Columns.AddRange(this.mItem, this.mContent);
            // No new-entry row, so every row UpdateView adds is the last one.
            this.AllowUserToAddRows = false;
        }

        #endregion
    }
}
