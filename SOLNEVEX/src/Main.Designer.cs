using System.Windows.Forms;
using SOLNEVEX.Xml;                    // XMLマネージャー
using SOLNEVEX.Tree;                   // ビットマップ列・ツリー構造
using SOLNEVEX.Step;                   // ステップ設定値
using SOLNEVEX.Data.Pattern;

namespace SOLNEVEX
{
    partial class Main
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.mMainSplit = new System.Windows.Forms.SplitContainer();
            this.mSubSplit = new System.Windows.Forms.SplitContainer();
            this.mMenu = new System.Windows.Forms.MenuStrip();
            this.mClose = new System.Windows.Forms.Button();
            this.mRefresh = new System.Windows.Forms.Button();
            this.mDisplaySwitch = new System.Windows.Forms.Button();
            this.mPTNGX = new System.Windows.Forms.Button();
            this.labelColumn = new System.Windows.Forms.Label();
            this.mViewColumn = new System.Windows.Forms.ComboBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelPattern = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelStep = new System.Windows.Forms.ToolStripStatusLabel();
            this.mProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.mHelp = new System.Windows.Forms.Button();
            this.mVersion = new System.Windows.Forms.Button();
            this.labelTree = new System.Windows.Forms.Label();
            this.labelHelp = new System.Windows.Forms.Label();
            this.labelRun = new System.Windows.Forms.Label();
            this.mGSet = new System.Windows.Forms.Button();
            this.mGStep = new System.Windows.Forms.Button();
            this.mESet = new System.Windows.Forms.Button();
            this.mEStep = new System.Windows.Forms.Button();
            this.groupBoxHelp = new System.Windows.Forms.GroupBox();
            this.groupBoxAppExec = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mDXFConverterJ = new System.Windows.Forms.Button();
            this.mDXFConverter = new System.Windows.Forms.Button();
            this.mPTNJX = new System.Windows.Forms.Button();
            this.mJSet = new System.Windows.Forms.Button();
            this.mJStep = new System.Windows.Forms.Button();
            this.groupBoxTree = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.mMainSplit)).BeginInit();
            this.mMainSplit.Panel2.SuspendLayout();
            this.mMainSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mSubSplit)).BeginInit();
            this.mSubSplit.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.groupBoxHelp.SuspendLayout();
            this.groupBoxAppExec.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBoxTree.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mMainSplit
            // 
            this.mMainSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mMainSplit.Location = new System.Drawing.Point(0, 61);
            this.mMainSplit.Margin = new System.Windows.Forms.Padding(0);
            this.mMainSplit.Name = "mMainSplit";
            // 
            // mMainSplit.Panel2
            // 
            this.mMainSplit.Panel2.Controls.Add(this.mSubSplit);
            this.mMainSplit.Size = new System.Drawing.Size(1008, 637);
            this.mMainSplit.SplitterDistance = 297;
            this.mMainSplit.TabIndex = 2;
            this.mMainSplit.TabStop = false;
            // 
            // mSubSplit
            // 
            this.mSubSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mSubSplit.Location = new System.Drawing.Point(0, 0);
            this.mSubSplit.Name = "mSubSplit";
            this.mSubSplit.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.mSubSplit.Size = new System.Drawing.Size(707, 637);
            this.mSubSplit.SplitterDistance = 436;
            this.mSubSplit.TabIndex = 0;
            this.mSubSplit.TabStop = false;
            // 
            // mMenu
            // 
            this.mMenu.AutoSize = false;
            this.mMenu.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.mMenu.Location = new System.Drawing.Point(0, 0);
            this.mMenu.Name = "mMenu";
            this.mMenu.Size = new System.Drawing.Size(1008, 61);
            this.mMenu.TabIndex = 2;
            this.mMenu.Text = "menuStrip1";
            // 
            // mClose
            // 
            this.mClose.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mClose.Image = global::SOLNEVEX.Properties.Resources.b19_Close;
            this.mClose.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mClose.Location = new System.Drawing.Point(8, 12);
            this.mClose.Name = "mClose";
            this.mClose.Size = new System.Drawing.Size(60, 38);
            this.mClose.TabIndex = 0;
            this.mClose.Text = "Close";
            this.mClose.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mClose.UseVisualStyleBackColor = true;
            this.mClose.Click += new System.EventHandler(this.formClose);
            // 
            // mRefresh
            // 
            this.mRefresh.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mRefresh.Image = global::SOLNEVEX.Properties.Resources.b19_REFRESH;
            this.mRefresh.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mRefresh.Location = new System.Drawing.Point(4, 12);
            this.mRefresh.Name = "mRefresh";
            this.mRefresh.Size = new System.Drawing.Size(60, 38);
            this.mRefresh.TabIndex = 1;
            this.mRefresh.Text = "Refresh";
            this.mRefresh.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mRefresh.UseVisualStyleBackColor = true;
            this.mRefresh.Click += new System.EventHandler(this.refreshTreeView);
            // 
            // mDisplaySwitch
            // 
            this.mDisplaySwitch.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mDisplaySwitch.Image = global::SOLNEVEX.Properties.Resources.b_Kirikae1;
            this.mDisplaySwitch.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mDisplaySwitch.Location = new System.Drawing.Point(70, 12);
            this.mDisplaySwitch.Name = "mDisplaySwitch";
            this.mDisplaySwitch.Size = new System.Drawing.Size(60, 38);
            this.mDisplaySwitch.TabIndex = 2;
            this.mDisplaySwitch.Text = "Switch";
            this.mDisplaySwitch.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mDisplaySwitch.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mDisplaySwitch.UseVisualStyleBackColor = true;
            this.mDisplaySwitch.Click += new System.EventHandler(this.switchTreeView);
            // 
            // mPTNGX
            // 
            this.mPTNGX.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mPTNGX.Image = global::SOLNEVEX.Properties.Resources.b_PTNGX;
            this.mPTNGX.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mPTNGX.Location = new System.Drawing.Point(4, 43);
            this.mPTNGX.Name = "mPTNGX";
            this.mPTNGX.Size = new System.Drawing.Size(60, 38);
            this.mPTNGX.TabIndex = 0;
            this.mPTNGX.TabStop = false;
            this.mPTNGX.Text = "PTN-GX";
            this.mPTNGX.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mPTNGX.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mPTNGX.UseVisualStyleBackColor = true;
            this.mPTNGX.Visible = false;
            this.mPTNGX.Click += new System.EventHandler(this.mPTNGX_Click);
            // 
            // labelColumn
            // 
            this.labelColumn.AutoSize = true;
            this.labelColumn.Location = new System.Drawing.Point(10, 29);
            this.labelColumn.Name = "labelColumn";
            this.labelColumn.Size = new System.Drawing.Size(74, 12);
            this.labelColumn.TabIndex = 0;
            this.labelColumn.Text = "View Column:";
            // 
            // mViewColumn
            // 
            this.mViewColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mViewColumn.FormattingEnabled = true;
            this.mViewColumn.Location = new System.Drawing.Point(89, 26);
            this.mViewColumn.Name = "mViewColumn";
            this.mViewColumn.Size = new System.Drawing.Size(121, 20);
            this.mViewColumn.TabIndex = 6;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelPattern,
            this.toolStripStatusLabelStep,
            this.mProgressBar});
            this.statusStrip1.Location = new System.Drawing.Point(0, 698);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1008, 32);
            this.statusStrip1.TabIndex = 6;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabelPattern
            // 
            this.toolStripStatusLabelPattern.AutoSize = false;
            this.toolStripStatusLabelPattern.Name = "toolStripStatusLabelPattern";
            this.toolStripStatusLabelPattern.Size = new System.Drawing.Size(300, 27);
            this.toolStripStatusLabelPattern.Text = "toolStripStatusLabelPattern";
            this.toolStripStatusLabelPattern.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabelStep
            // 
            this.toolStripStatusLabelStep.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.toolStripStatusLabelStep.Name = "toolStripStatusLabelStep";
            this.toolStripStatusLabelStep.Size = new System.Drawing.Size(591, 27);
            this.toolStripStatusLabelStep.Spring = true;
            this.toolStripStatusLabelStep.Text = "toolStripStatusLabelStep";
            this.toolStripStatusLabelStep.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mProgressBar
            // 
            this.mProgressBar.Name = "mProgressBar";
            this.mProgressBar.Size = new System.Drawing.Size(100, 26);
            // 
            // mHelp
            // 
            this.mHelp.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mHelp.Image = global::SOLNEVEX.Properties.Resources.b16_UNKNOWN;
            this.mHelp.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mHelp.Location = new System.Drawing.Point(70, 12);
            this.mHelp.Name = "mHelp";
            this.mHelp.Size = new System.Drawing.Size(60, 38);
            this.mHelp.TabIndex = 5;
            this.mHelp.Text = "Help";
            this.mHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mHelp.UseVisualStyleBackColor = true;
            this.mHelp.Click += new System.EventHandler(this.mHelp_Click);
            // 
            // mVersion
            // 
            this.mVersion.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mVersion.Image = global::SOLNEVEX.Properties.Resources.b_Version;
            this.mVersion.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mVersion.Location = new System.Drawing.Point(5, 12);
            this.mVersion.Name = "mVersion";
            this.mVersion.Size = new System.Drawing.Size(60, 38);
            this.mVersion.TabIndex = 4;
            this.mVersion.Text = "Version";
            this.mVersion.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mVersion.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mVersion.UseVisualStyleBackColor = true;
            this.mVersion.Click += new System.EventHandler(this.mVersion_Click);
            // 
            // labelTree
            // 
            this.labelTree.AutoSize = true;
            this.labelTree.Location = new System.Drawing.Point(52, 54);
            this.labelTree.Name = "labelTree";
            this.labelTree.Size = new System.Drawing.Size(28, 12);
            this.labelTree.TabIndex = 0;
            this.labelTree.Text = "Tree";
            // 
            // labelHelp
            // 
            this.labelHelp.AutoSize = true;
            this.labelHelp.Location = new System.Drawing.Point(54, 54);
            this.labelHelp.Name = "labelHelp";
            this.labelHelp.Size = new System.Drawing.Size(28, 12);
            this.labelHelp.TabIndex = 10;
            this.labelHelp.Text = "Help";
            // 
            // labelRun
            // 
            this.labelRun.AutoSize = true;
            this.labelRun.Location = new System.Drawing.Point(153, 54);
            this.labelRun.Name = "labelRun";
            this.labelRun.Size = new System.Drawing.Size(25, 12);
            this.labelRun.TabIndex = 11;
            this.labelRun.Text = "Run";
            // 
            // mGSet
            // 
            this.mGSet.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mGSet.Image = global::SOLNEVEX.Properties.Resources.b_GSet;
            this.mGSet.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mGSet.Location = new System.Drawing.Point(134, 43);
            this.mGSet.Name = "mGSet";
            this.mGSet.Size = new System.Drawing.Size(60, 39);
            this.mGSet.TabIndex = 0;
            this.mGSet.TabStop = false;
            this.mGSet.Text = "PLKG-SET";
            this.mGSet.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mGSet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mGSet.UseVisualStyleBackColor = true;
            this.mGSet.Visible = false;
            this.mGSet.Click += new System.EventHandler(this.mGSet_Click);
            // 
            // mGStep
            // 
            this.mGStep.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mGStep.Image = global::SOLNEVEX.Properties.Resources.b_GStep;
            this.mGStep.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mGStep.Location = new System.Drawing.Point(199, 43);
            this.mGStep.Name = "mGStep";
            this.mGStep.Size = new System.Drawing.Size(60, 39);
            this.mGStep.TabIndex = 0;
            this.mGStep.TabStop = false;
            this.mGStep.Text = "PLKG-STEP";
            this.mGStep.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mGStep.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mGStep.UseVisualStyleBackColor = true;
            this.mGStep.Visible = false;
            this.mGStep.Click += new System.EventHandler(this.mGStep_Click);
            // 
            // mESet
            // 
            this.mESet.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mESet.Image = global::SOLNEVEX.Properties.Resources.b_ESet;
            this.mESet.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mESet.Location = new System.Drawing.Point(263, 43);
            this.mESet.Name = "mESet";
            this.mESet.Size = new System.Drawing.Size(60, 39);
            this.mESet.TabIndex = 0;
            this.mESet.TabStop = false;
            this.mESet.Text = "PLKE-SET";
            this.mESet.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mESet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mESet.UseVisualStyleBackColor = true;
            this.mESet.Visible = false;
            this.mESet.Click += new System.EventHandler(this.mESet_Click);
            // 
            // mEStep
            // 
            this.mEStep.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mEStep.Image = global::SOLNEVEX.Properties.Resources.b_EStep;
            this.mEStep.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mEStep.Location = new System.Drawing.Point(329, 43);
            this.mEStep.Name = "mEStep";
            this.mEStep.Size = new System.Drawing.Size(60, 39);
            this.mEStep.TabIndex = 0;
            this.mEStep.TabStop = false;
            this.mEStep.Text = "PLKE-STEP";
            this.mEStep.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mEStep.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mEStep.UseVisualStyleBackColor = true;
            this.mEStep.Visible = false;
            this.mEStep.Click += new System.EventHandler(this.mEStep_Click);
            // 
            // groupBoxHelp
            // 
            this.groupBoxHelp.BackColor = System.Drawing.SystemColors.Menu;
            this.groupBoxHelp.Controls.Add(this.labelHelp);
            this.groupBoxHelp.Controls.Add(this.mHelp);
            this.groupBoxHelp.Controls.Add(this.mVersion);
            this.groupBoxHelp.Location = new System.Drawing.Point(490, -8);
            this.groupBoxHelp.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxHelp.Name = "groupBoxHelp";
            this.groupBoxHelp.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxHelp.Size = new System.Drawing.Size(135, 69);
            this.groupBoxHelp.TabIndex = 0;
            this.groupBoxHelp.TabStop = false;
            // 
            // groupBoxAppExec
            // 
            this.groupBoxAppExec.BackColor = System.Drawing.SystemColors.Menu;
            this.groupBoxAppExec.Controls.Add(this.panel1);
            this.groupBoxAppExec.Controls.Add(this.labelRun);
            this.groupBoxAppExec.Location = new System.Drawing.Point(208, -8);
            this.groupBoxAppExec.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxAppExec.Name = "groupBoxAppExec";
            this.groupBoxAppExec.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxAppExec.Size = new System.Drawing.Size(282, 69);
            this.groupBoxAppExec.TabIndex = 0;
            this.groupBoxAppExec.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.mDXFConverterJ);
            this.panel1.Controls.Add(this.mDXFConverter);
            this.panel1.Controls.Add(this.mPTNJX);
            this.panel1.Controls.Add(this.mPTNGX);
            this.panel1.Controls.Add(this.mJSet);
            this.panel1.Controls.Add(this.mGSet);
            this.panel1.Controls.Add(this.mEStep);
            this.panel1.Controls.Add(this.mJStep);
            this.panel1.Controls.Add(this.mGStep);
            this.panel1.Controls.Add(this.mESet);
            this.panel1.Location = new System.Drawing.Point(2, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(275, 44);
            this.panel1.TabIndex = 3;
            // 
            // mDXFConverterJ
            // 
            this.mDXFConverterJ.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mDXFConverterJ.Image = global::SOLNEVEX.Properties.Resources.b_DXFConverter;
            this.mDXFConverterJ.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mDXFConverterJ.Location = new System.Drawing.Point(67, 4);
            this.mDXFConverterJ.Name = "mDXFConverterJ";
            this.mDXFConverterJ.Size = new System.Drawing.Size(60, 38);
            this.mDXFConverterJ.TabIndex = 1;
            this.mDXFConverterJ.Text = "DXF for GARVETIX";
            this.mDXFConverterJ.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mDXFConverterJ.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mDXFConverterJ.UseVisualStyleBackColor = true;
            this.mDXFConverterJ.Click += new System.EventHandler(this.mDXFConverterJ_Click);
            // 
            // mDXFConverter
            // 
            this.mDXFConverter.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mDXFConverter.Image = global::SOLNEVEX.Properties.Resources.b_DXFConverter;
            this.mDXFConverter.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mDXFConverter.Location = new System.Drawing.Point(68, 43);
            this.mDXFConverter.Name = "mDXFConverter";
            this.mDXFConverter.Size = new System.Drawing.Size(60, 38);
            this.mDXFConverter.TabIndex = 0;
            this.mDXFConverter.TabStop = false;
            this.mDXFConverter.Text = "DXF for PLKG";
            this.mDXFConverter.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mDXFConverter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mDXFConverter.UseVisualStyleBackColor = true;
            this.mDXFConverter.Visible = false;
            this.mDXFConverter.Click += new System.EventHandler(this.mDXFConverter_Click);
            // 
            // mPTNJX
            // 
            this.mPTNJX.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mPTNJX.Image = global::SOLNEVEX.Properties.Resources.PTNJX;
            this.mPTNJX.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mPTNJX.Location = new System.Drawing.Point(3, 4);
            this.mPTNJX.Name = "mPTNJX";
            this.mPTNJX.Size = new System.Drawing.Size(60, 38);
            this.mPTNJX.TabIndex = 0;
            this.mPTNJX.Text = "PTN-JX";
            this.mPTNJX.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mPTNJX.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mPTNJX.UseVisualStyleBackColor = true;
            this.mPTNJX.Click += new System.EventHandler(this.mPTNJX_Click);
            // 
            // mJSet
            // 
            this.mJSet.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mJSet.Image = global::SOLNEVEX.Properties.Resources.GARVETIX_SET;
            this.mJSet.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mJSet.Location = new System.Drawing.Point(133, 4);
            this.mJSet.Name = "mJSet";
            this.mJSet.Size = new System.Drawing.Size(60, 38);
            this.mJSet.TabIndex = 2;
            this.mJSet.Text = "GARVETIX-SET";
            this.mJSet.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mJSet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mJSet.UseVisualStyleBackColor = true;
            this.mJSet.Click += new System.EventHandler(this.mJSet_Click);
            // 
            // mJStep
            // 
            this.mJStep.Font = new System.Drawing.Font("MS UI Gothic", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mJStep.Image = global::SOLNEVEX.Properties.Resources.GARVETIX_STEP;
            this.mJStep.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mJStep.Location = new System.Drawing.Point(198, 4);
            this.mJStep.Name = "mJStep";
            this.mJStep.Size = new System.Drawing.Size(69, 38);
            this.mJStep.TabIndex = 3;
            this.mJStep.Text = "GARVETIX-STEP";
            this.mJStep.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mJStep.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mJStep.UseVisualStyleBackColor = true;
            this.mJStep.Click += new System.EventHandler(this.mJStep_Click);
            // 
            // groupBoxTree
            // 
            this.groupBoxTree.Controls.Add(this.labelTree);
            this.groupBoxTree.Controls.Add(this.mDisplaySwitch);
            this.groupBoxTree.Controls.Add(this.mRefresh);
            this.groupBoxTree.Location = new System.Drawing.Point(74, -8);
            this.groupBoxTree.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxTree.Name = "groupBoxTree";
            this.groupBoxTree.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxTree.Size = new System.Drawing.Size(135, 69);
            this.groupBoxTree.TabIndex = 0;
            this.groupBoxTree.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.mClose);
            this.groupBox1.Location = new System.Drawing.Point(0, -8);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(74, 69);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.mViewColumn);
            this.groupBox2.Controls.Add(this.labelColumn);
            this.groupBox2.Location = new System.Drawing.Point(625, -8);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(383, 69);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBoxTree);
            this.Controls.Add(this.groupBoxAppExec);
            this.Controls.Add(this.groupBoxHelp);
            this.Controls.Add(this.mMainSplit);
            this.Controls.Add(this.mMenu);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Main";
            this.Text = "PLK_VIEW";
            this.Load += new System.EventHandler(this.formLoad);
            this.mMainSplit.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mMainSplit)).EndInit();
            this.mMainSplit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mSubSplit)).EndInit();
            this.mSubSplit.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBoxHelp.ResumeLayout(false);
            this.groupBoxHelp.PerformLayout();
            this.groupBoxAppExec.ResumeLayout(false);
            this.groupBoxAppExec.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.groupBoxTree.ResumeLayout(false);
            this.groupBoxTree.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private SplitContainer mMainSplit;
        private SplitContainer mSubSplit;
        private MenuStrip mMenu;
        private Button mClose;
        private Button mRefresh;
        private Button mDisplaySwitch;
        private Button mPTNGX;
        private Label labelColumn;
        private ComboBox mViewColumn;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabelPattern;
        private ToolStripStatusLabel toolStripStatusLabelStep;
        private ToolStripProgressBar mProgressBar;
        private Button mHelp;
        private Button mVersion;
        private Label labelTree;
        private Label labelHelp;
        private Label labelRun;
        private Button mGSet;
        private Button mGStep;
        private Button mESet;
        private Button mEStep;        
        private GroupBox groupBoxHelp;
        private GroupBox groupBoxAppExec;
        private GroupBox groupBoxTree;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Panel panel1;
        
        private Button mDXFConverterJ;
        private Button mPTNJX;
        private Button mJSet;
        private Button mJStep;
        public Button mDXFConverter;        
    }

}
