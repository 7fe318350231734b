/*
 * Main window of the viewer. The constructor builds a folder tree, a pattern picture view and a
 * step-setting grid inside the designer's split panels. Selecting a tree node points the pattern
 * and step views at that folder and refreshes the status bar counts. Ten external programs are
 * tracked by full path in the sFullFname fields, which formLoad fills from the PathSetting read
 * from Settings\PathSetting.xml. The four run methods here check that their program exists, ask
 * for it through the Specify methods and GetExeFile when it does not, start it as a separate
 * process, and write a changed path back to the same XML file. The right-click menus on the ten
 * launcher buttons always reopen the file choice, and every XML write is preceded by a fresh read,
 * so entries set by other methods are carried over.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using SOLNEVEX.Xml;
using SOLNEVEX.Step;
using System.Diagnostics;
using SOLNEVEX.Data.Pattern;

namespace SOLNEVEX
{
    public partial class Main : Form
    {
        /// <summary>TreeView ツリービューコントロール保持用</summary>
        private static Tree.TreeViewEx mTreeView;
        /// <summary>Pattern display window パターン表示ウィンドウ保持用</summary>
        private PictureBoxEx mPatternView;
        /// <summary>Step setting value list ステップ設定値一覧表示ウィンドウ保持用</summary>
        private Step.DataGridViewEx mStepView;

        /// <summary>Fpath of application path パターンコンバータ(PTNGX)アプリケーションのフルパス名保持用</summary>
        private string sFullFnamePTNGX;
        /// <summary>Fpath of application path パターンコンバータ(PTNJX)アプリケーションのフルパス名保持用</summary>
        private string sFullFnamePTNJX;
        /// <summary>Fpath of application path DXF→Pattern jcv data conversion fileアプリケーションのフルパス名保持用</summary>
        private string sFullFnameDXFConverter;
        /// <summary>Fpath of application path DXF→Pattern jcv data conversion fileアプリケーションのフルパス名保持用</summary>
        private string sFullFnameDXFConverterJ;
        /// <summary>Fpath of application path ステップ設定値生成(PLKE型)アプリケーションのフルパス名保持用</summary>
        private string sFullFnameEStep;
        /// <summary>Fpath of application path ステップ設定値生成(PLKG型)アプリケーションのフルパス名保持用</summary>
        private string sFullFnameGStep;
        /// <summary>Fpath of application path ステップ設定値生成_PLKJアプリケーションのフルパス名保持用</summary>
        private string sFullFnameJStep;
        /// <summary>Fpath of application path マシン設定値編集(PLKE型)アプリケーションのフルパス名保持用</summary>
        private string sFullFnameESet;
        /// <summary>Fpath of application path マシン設定値編集(PLKG型)アプリケーションのフルパス名保持用</summary>
        private string sFullFnameGSet;
        /// <summary>Fpath of application path マシン設定値編集_PLKJアプリケーションのフルパス名保持用</summary>
        private string sFullFnameJSet;

        /// <summary>設定値保持ファイル名</summary>
        public const string sPathSettingFileName = @"Settings\PathSetting.xml";

        /// <summary>初期起動用ファイル名(パターンコンバータ) </summary>
        private const string sPTNGXexe = @"PTNGX.exe";
        /// <summary>初期起動用ファイル名(パターンコンバータ) </summary>
        private const string sPTNJXexe = @"PTNJX.exe";
        /// <summary>初期起動用ファイル名(DXF→Jcvデータ変換ファイル) </summary>
        private const string sDXFConverterExe = @"DxfConverter.exe";
        /// <summary>初期起動用ファイル名(DXF→Jcvデータ変換ファイル) </summary>
        private const string sDXFConverterJExe = @"DxfConverter_J.exe";
        /// <summary>初期起動用ファイル名(設定値生成ファイル(PLKE型)) </summary>
        private const string sEStepExe = @"PLKE_STP.exe";
        /// <summary>初期起動用ファイル名(設定値生成ファイル(PLKG型)) </summary>
        private const string sGStepExe = @"PLKG_STP.exe";
        /// <summary>初期起動用ファイル名(設定値生成ファイル_GARVETIX) </summary>
        private const string sJStepExe = @"GARVETIX_STEP.exe";
        /// <summary>初期起動用ファイル名(機械設定値ファイル(PLKE型))</summary>
        private const string sESetExe = @"PLKE_SET.exe";
        /// <summary>初期起動用ファイル名(機械設定値ファイル(PLKG型)) </summary>
        private const string sGSetExe = @"PLKG_SET.exe";
        /// <summary>初期起動用ファイル名(機械設定値ファイル_GARVETIX) </summary>
        private const string sJSetExe = @"GARVETIX_SET.exe";

        #region 初期処理

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Main()
        {
            // Must run first: it creates the split containers, combo box, status labels and button
            // images that the two calls below read and change.
            InitializeComponent();              // デザイナ作成部分の初期化

            // The lower-case initializer puts the tree, pattern and step views into the designer's
            // split panels and wires their events. It also sets the column combo to "4", which
            // selects that item while the handler is already attached, so the pattern view gets
            // ViewColumn 4 and UpdateView during construction.
            initializeComponent();              // ツリービューなどの初期化
            // Casts each listed button's Image to Bitmap and makes one colour transparent in it,
            // so it depends on the images the designer assigned just above; buttons it does not
            // list keep their images as they are.
            transparentButtonColor();           // メニュー表示で使用する透過色設定

            // イベントハンドラ登録
            this.Disposed += Main_Disposed;
        }

        /// <summary>
        /// 後始末
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        void Main_Disposed(object sender, EventArgs e)
        {
            // mTreeView is static, so disposing any Main clears the tree reference shared by all
            // instances. Because each field is set to null after the null-conditional Dispose, a
            // second Disposed event finds nothing left to release.
            mTreeView?.Dispose();
            mTreeView = null;

            mPatternView?.Dispose();
            mPatternView = null;

            mStepView?.Dispose();
            mStepView = null;
        }

        /// <summary>
        /// ツリー更新
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        public void refreshTreeView(object sender , EventArgs e)
        {
            // formLoad performs these same two steps at startup; this method is the Refresh
            // button's Click handler.
            mTreeView.RefreshTreeView();
            // After the rebuild, moves the selection back to the first visible node of the tree.
            mTreeView.SelectedNode = mTreeView.TopNode;
        }

        /// <summary>
        /// ツリー選択
        /// </summary>
        /// <param name="pPath">選択パス</param>

        public void mTreeView_SelectedNode(string pPath)
        {
            // Subscribed to TreeViewEx.NodeSelected in initializeComponent and receives the
            // selected folder path. The wait cursor spans both view updates, which can take a
            // while for a folder with many files.
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // パターン表示ウィンドウを更新
            mPatternView.DirectoryPath = pPath;
            // The pattern view is updated first, but the two views are independent; each keeps its
            // own DirectoryPath copy of the same path.
            mPatternView.UpdateView();

            // ステップ設定値一覧を更新
            mStepView.DirectoryPath = pPath;
            mStepView.UpdateView();

            // ステータスバーを更新
            toolStripStatusLabelPattern.Text = Properties.Resources.Text_ToolStrip_PatternCount + mPatternView.PatternCount;
            // The status labels are read only after both UpdateView calls, so PatternCount and
            // RowCount reflect the new folder. Each text is a resource prefix followed by the
            // count, e.g. the prefix plus 12 for twelve patterns; initializeComponent uses the
            // same format once before any folder is chosen.
            toolStripStatusLabelStep.Text = Properties.Resources.Text_ToolStrip_StepSetCount + mStepView.RowCount;

            // Cursor to normal.
            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// パターンコンバータより呼ばれる
        /// </summary>
        /// <param name="iMsgPTNGX">参照ダイアログ表示有無</param>

        public void SpecifyPTNGXExe(int iMsgPTNGX)
        {
            // Asks for the PTNGX executable. It shows one of two messages, opens the file dialog
            // at the stored PTNGX path, and on success stores the chosen file in sFullFnamePTNGX.
            // Unlike the Step and Set variants, it does no file-name check and writes nothing to
            // the XML; its callers save the change.
            string sExe = "";

            // A value of 1 shows Error020; runPTNGX passes 1 when a path was known but its file is
            // missing. Any other value shows Caution003, which covers the case where no path was
            // set and the right-click menu. The message appears before the dialog opens.
            if (1 == iMsgPTNGX)
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Error020, Properties.Resources.Text_Msg_title);
            }
            else
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Caution003, Properties.Resources.Text_Msg_title);
            }

            // The settings are read here only to get the stored PTNGXPath as the dialog's starting
            // point. ReadXmlData fills pObj through the ref parameter, which is why a PathSetting
            // is created first and cast back afterwards.
            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;

            // GetExeFile returns 0 only when the dialog was confirmed with a non-empty name. On a
            // cancel, sFullFnamePTNGX keeps its previous value.
            int iRes = GetExeFile(sPTNGXexe, pArg.PTNGXPath, ref sExe);
            if (0 == iRes)
            {
                sFullFnamePTNGX = sExe;
            }
        }

        /// <summary>
        /// パターンコンバータ(PTNJX)より呼ばれる
        /// </summary>
        /// <param name="iMsgPTNJX">参照ダイアログ表示有無</param>

        public void SpecifyPTNJXExe(int iMsgPTNJX)
        {
            // Same flow as SpecifyPTNGXExe for the PTNJX converter. PTNJXPath is the starting
            // point, and any confirmed file is stored in sFullFnamePTNJX without a name check.
            string sExe = "";

            // 1 gives Error020 (a known path whose file is gone, as passed by runPTNJX); anything
            // else gives Caution003.
            if (1 == iMsgPTNJX)
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Error020, Properties.Resources.Text_Msg_title);
            }
            else
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Caution003, Properties.Resources.Text_Msg_title);
            }

            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;

            // The expected name PTNJX.exe is only pre-filled in the dialog; a file with any other
            // name is still accepted below.
            int iRes = GetExeFile(sPTNJXexe, pArg.PTNJXPath, ref sExe);
            if (0 == iRes)
            {
                sFullFnamePTNJX = sExe;
            }
        }

        /// <summary>
        /// DXF→Patternjcv データ変換ファイル選択
        /// </summary>
        /// <param name="iMsgDXF">参照ダイアログ表示有無</param>
        public void SpecifyDXFConverterExe(int iMsgDXF)
        {
            // Same flow as SpecifyPTNGXExe for the first DXF converter. DXFConverterPath is the
            // starting point, and any confirmed file goes into sFullFnameDXFConverter without a
            // name check.
            string sExe = "";

            // runDXFConverter passes 1 when a stored path no longer exists, which shows Error020;
            // runDXFConverter_menu passes 0, which shows Caution003.
            if (1 == iMsgDXF)
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Error020, Properties.Resources.Text_Msg_title);
            }
            else
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Caution003, Properties.Resources.Text_Msg_title);
            }

            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;

            // A cancel returns -1 and leaves sFullFnameDXFConverter unchanged, so
            // runDXFConverter's second existence check then stops it.
            int iRes = GetExeFile(sDXFConverterExe, pArg.DXFConverterPath, ref sExe);
            if (0 == iRes)
            {
                sFullFnameDXFConverter = sExe;
            }
        }

        /// <summary>
        /// DXF→Patternジ충？데이터 변환파일 선택
        /// </summary>
        /// <param name="iMsgDXF">参照ダイアログ表示有無</param>
        public void SpecifyDXFConverterJExe(int iMsgDXF)
        {
            // Same flow as SpecifyDXFConverterExe for the second DXF converter, reading
            // DXFConverterJPath and storing into sFullFnameDXFConverterJ.
            string sExe = "";

            // The flag values match SpecifyDXFConverterExe: 1 for Error020, anything else for
            // Caution003.
            if (1 == iMsgDXF)
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Error020, Properties.Resources.Text_Msg_title);
            }
            else
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Caution003, Properties.Resources.Text_Msg_title);
            }

            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;

            // The dialog pre-fills DxfConverter_J.exe, but any confirmed file is accepted.
            int iRes = GetExeFile(sDXFConverterJExe, pArg.DXFConverterJPath, ref sExe);
            if (0 == iRes)
            {
                sFullFnameDXFConverterJ = sExe;
            }
        }

        /// <summary>
        /// ステップ設定值生成プログラム(PLKE型)選択
        /// </summary>
        /// <param name="iMsgEStep">参照ダイアログ表示有無</param>
        public void SpecifyEStepExe(int iMsgEStep)
        {
            // Same message and dialog flow as SpecifyPTNGXExe, but the choice is kept only if the
            // selected file is named PLKE_STP.exe. Nothing is written to the XML here;
            // passEStep_menu does that afterwards.
            string sExe = "";

            // passEStep_menu computes this flag: 1 only for a caller passing 0 while a path is
            // already set, which shows Error020. The right-click menu always leads to 0, which
            // shows Caution003.
            if (1 == iMsgEStep)
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Error020, Properties.Resources.Text_Msg_title);
            }
            else
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Caution003, Properties.Resources.Text_Msg_title);
            }

            // The settings are read only for EStepPath, which GetExeFile uses as the dialog's
            // starting folder; the empty string leads to Program Files.
            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;

            // GetExeFile clears sExe before opening the dialog, so a cancel leaves it as "" here.
            int iRes = GetExeFile(sEStepExe, pArg.EStepPath, ref sExe);

            // ファイル名正当性確認
            string sExeFile = sExe;
            // Keeps only the part after the last folder separator. For example, "C:\Tools\PLKE_STP.exe"
            // gives LastIndexOf 8, so Remove(0, 9) leaves "PLKE_STP.exe". With no separator
            // LastIndexOf is -1, so Remove(0, 0) keeps the whole string. A cancelled dialog leaves
            // "".
            sExeFile = sExeFile.Remove(0, sExeFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // There are three outcomes. A cancel gives "", which fails the name test but skips the
            // message. A file with another name, or the right name in different letter case, shows
            // Error019 and leaves sFullFnameEStep unchanged. A matching name only comes with iRes
            // 0, so the path is stored.
            if (sEStepExe != sExeFile)
            {
                if ("" != sExe)
                {
                    MessageBox.Show(Properties.Resources.Text_Msg_Error019, Properties.Resources.Text_Msg_title);
                }
            }
            else if (0 == iRes)
            {
                sFullFnameEStep = sExe;
            }
        }

        /// <summary>
        /// ステップ設定値生成プログラム(PLKG型)選択
        /// </summary>
        /// <param name="iMsgGStep">参照ダイアログ表示有無</param>
        public void SpecifyGStepExe(int iMsgGStep)
        {
            // Same as SpecifyEStepExe for the PLKG step program. GStepPath starts the dialog, and
            // only a file named exactly PLKG_STP.exe is stored into sFullFnameGStep.
            string sExe = "";

            if (1 == iMsgGStep)
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Error020, Properties.Resources.Text_Msg_title);
            }
            else
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Caution003, Properties.Resources.Text_Msg_title);
            }

            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;

            // A cancel returns -1 with sExe "", which the check below treats as no choice and
            // leaves without a message.
            int iRes = GetExeFile(sGStepExe, pArg.GStepPath, ref sExe);

            // ファイル名正当性確認
            string sExeFile = sExe;
            // Same rule as SpecifyEStepExe: only the part after the last folder separator is compared,
            // case-sensitively, with "PLKG_STP.exe".
            sExeFile = sExeFile.Remove(0, sExeFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // For example, "D:\bin\PLKG_STP.exe" reduces to "PLKG_STP.exe" and is accepted, while
            // "D:\bin\plkg_stp.exe" reduces to a name that differs in case and shows Error019.
            if (sGStepExe != sExeFile)
            {
                if ("" != sExe)
                {
                    MessageBox.Show(Properties.Resources.Text_Msg_Error019, Properties.Resources.Text_Msg_title);
                }
            }
            else if (0 == iRes)
            {
                sFullFnameGStep = sExe;
            }
        }

        /// <summary>
        /// ステップ設定值生成プログラム_PLKJ選択
        /// </summary>
        /// <param name="iMsgJStep">参照ダイアログ表示有無</param>
        public void SpecifyJStepExe(int iMsgJStep)
        {
            // Same as SpecifyEStepExe for the GARVETIX step program, with JStepPath as the
            // starting folder and sFullFnameJStep as the target.
            string sExe = "";

            if (1 == iMsgJStep)
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Error020, Properties.Resources.Text_Msg_title);
            }
            else
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Caution003, Properties.Resources.Text_Msg_title);
            }

            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;

            // The dialog pre-fills GARVETIX_STEP.exe, so confirming in the right folder meets the
            // name check below without any typing.
            int iRes = GetExeFile(sJStepExe, pArg.JStepPath, ref sExe);

            // ファイル名正當性確認
            string sExeFile = sExe;
            // Same rule as SpecifyEStepExe: the selected file must be named exactly
            // "GARVETIX_STEP.exe".
            sExeFile = sExeFile.Remove(0, sExeFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // A wrong name shows Error019 and leaves the old path, so passJStep_menu then sees no
            // change and writes the XML without touching JStepPath.
            if (sJStepExe != sExeFile)
            {
                if ("" != sExe)
                {
                    MessageBox.Show(Properties.Resources.Text_Msg_Error019, Properties.Resources.Text_Msg_title);
                }
            }
            else if (0 == iRes)
            {
                sFullFnameJStep = sExe;
            }
        }

        /// <summary>
        /// 機械設定値編集プログラム(PLKE型)選択
        /// </summary>
        /// <param name="iMsgESet">参照ダイアログ表示有無</param>
        public void SpecifyESetExe(int iMsgESet)
        {
            // Same as SpecifyEStepExe for the PLKE set program. ESetPath starts the dialog, and
            // only a file named exactly PLKE_SET.exe is stored into sFullFnameESet.
            string sExe = "";

            if (1 == iMsgESet)
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Error020, Properties.Resources.Text_Msg_title);
            }
            else
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Caution003, Properties.Resources.Text_Msg_title);
            }

            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;

            // GetExeFile shows the dialog every time; this method has no path that skips the
            // dialog.
            int iRes = GetExeFile(sESetExe, pArg.ESetPath, ref sExe);

            // ファイル名正当性確認
            string sExeFile = sExe;
            // Keeps only the file name after the last separator, so the test below looks at
            // PLKE_SET.exe alone, whatever folder was chosen; an empty sExe stays empty.
            sExeFile = sExeFile.Remove(0, sExeFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // A cancel is silent, a wrong name shows Error019, and a right name replaces
            // sFullFnameESet.
            if (sESetExe != sExeFile)
            {
                if ("" != sExe)
                {
                    MessageBox.Show(Properties.Resources.Text_Msg_Error019, Properties.Resources.Text_Msg_title);
                }
            }
            else if (0 == iRes)
            {
                sFullFnameESet = sExe;
            }
        }

        /// <summary>
        /// 機械設定値編集プログラム(PLKG型)選択
        /// </summary>
        /// <param name="iMsgGSet">参照ダイアログ表示有無</param>
        public void SpecifyGSetExe(int iMsgGSet)
        {
            // Same as SpecifyEStepExe for the PLKG set program. GSetPath starts the dialog, and
            // only a file named exactly PLKG_SET.exe is stored into sFullFnameGSet.
            string sExe = "";

            if (1 == iMsgGSet)
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Error020, Properties.Resources.Text_Msg_title);
            }
            else
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Caution003, Properties.Resources.Text_Msg_title);
            }

            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;

            // The stored GSetPath is the full path of the previous executable, and it is passed
            // unchanged as the dialog's initial location.
            int iRes = GetExeFile(sGSetExe, pArg.GSetPath, ref sExe);

            // ファイル名正当性確認
            string sExeFile = sExe;
            sExeFile = sExeFile.Remove(0, sExeFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // A cancel is silent, a wrong name shows Error019 and keeps the previous path, and a
            // right name replaces sFullFnameGSet.
            if (sGSetExe != sExeFile)
            {
                if ("" != sExe)
                {
                    MessageBox.Show(Properties.Resources.Text_Msg_Error019, Properties.Resources.Text_Msg_title);
                }
            }
            else if (0 == iRes)
            {
                sFullFnameGSet = sExe;
            }
        }

        /// <summary>
        /// 機械設定値編集プログラム_PLKJ選択
        /// </summary>
        /// <param name="iMsgJSet">参照ダイアログ表示有無</param>
        public void SpecifyJSetExe(int iMsgJSet)
        {
            // Same as SpecifyEStepExe for the GARVETIX set program, with JSetPath as the starting
            // folder and sFullFnameJSet as the target.
            string sExe = "";

            if (1 == iMsgJSet)
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Error020, Properties.Resources.Text_Msg_title);
            }
            else
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Caution003, Properties.Resources.Text_Msg_title);
            }

            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;

            // The dialog pre-fills GARVETIX_SET.exe, matching the name the check below requires.
            int iRes = GetExeFile(sJSetExe, pArg.JSetPath, ref sExe);

            // ファイル名正当性確認
            string sExeFile = sExe;
            // Same rule as SpecifyEStepExe: the selected file must be named exactly
            // "GARVETIX_SET.exe".
            sExeFile = sExeFile.Remove(0, sExeFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // Only an exact, case-sensitive match stores the path; passJSet_menu compares against
            // its saved copy afterwards to decide whether JSetPath changes in the XML.
            if (sJSetExe != sExeFile)
            {
                if ("" != sExe)
                {
                    MessageBox.Show(Properties.Resources.Text_Msg_Error019, Properties.Resources.Text_Msg_title);
                }
            }
            else if (0 == iRes)
            {
                sFullFnameJSet = sExe;
            }
        }

        /// <summary>
        /// Returns the static tree view; after any Main has been disposed this is null, because
        /// Main_Disposed clears the shared field.
        /// </summary>
        public Tree.TreeViewEx TreeView
        {
            get { return mTreeView; }
        }

        /// <summary>
        /// The converter paths have getters only. They change through formLoad or the Specify
        /// methods, and the run and menu methods compare them against a saved copy to decide
        /// whether to update the XML.
        /// </summary>
        public string FullFnamePTNGX
        {
            get { return sFullFnamePTNGX; }
        }

        public string FullFnamePTNJX
        {
            get { return sFullFnamePTNJX; }
        }

        public string FullFnameDXFConverter
        {
            get { return sFullFnameDXFConverter; }
        }

        public string FullFnameDXFConverterJ
        {
            get { return sFullFnameDXFConverterJ; }
        }

        /// <summary>
        /// The Step and Set paths also have setters, so code holding this form can replace them. A
        /// value set this way bypasses the dialog and name check in the Specify methods and is not
        /// written to the XML by this class.
        /// </summary>
        public string FullFnameEStep
        {
            get { return sFullFnameEStep; }
            set { sFullFnameEStep = value; }
        }

        public string FullFnameGStep
        {
            get { return sFullFnameGStep; }
            set { sFullFnameGStep = value; }
        }

        public string FullFnameJStep
        {
            get { return sFullFnameJStep; }
            set { sFullFnameJStep = value; }
        }

        public string FullFnameESet
        {
            get { return sFullFnameESet; }
            set { sFullFnameESet = value; }
        }

        public string FullFnameGSet
        {
            get { return sFullFnameGSet; }
            set { sFullFnameGSet = value; }
        }

        public string FullFnameJSet
        {
            get { return sFullFnameJSet; }
            set { sFullFnameJSet = value; }
        }
        #endregion


        #region イベントハンドラ

        /// <summary>
        /// イベントハンドラ：Form起動時
        /// </summary>
        /// <param name="sender">呼び出し元</param>
        /// <param name="e">イベント情報</param>
        void formLoad(object sender, EventArgs e)
        {
            // Reads the saved settings once at startup to seed the pattern folder and all ten
            // program paths. Later methods read the file again rather than keep this object.
            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;

            // パターン格納フォルダ設定
            mPatternView.DirectoryPath = pArg.DirectoryPath;

            // アプリケーション格納場所
            sFullFnamePTNGX = pArg.PTNGXPath;
            sFullFnamePTNJX = pArg.PTNJXPath;
            sFullFnameDXFConverter = pArg.DXFConverterPath;
            sFullFnameDXFConverterJ = pArg.DXFConverterJPath;
            // The paths are copied as stored, and nothing is checked here; the run methods test
            // File.Exists before starting a program and ask again when needed.
            sFullFnameEStep = pArg.EStepPath;
            sFullFnameGStep = pArg.GStepPath;
            sFullFnameJStep = pArg.JStepPath;
            sFullFnameESet = pArg.ESetPath;
            sFullFnameGSet = pArg.GSetPath;
            sFullFnameJSet = pArg.JSetPath;

            // ツリー構造を更新
            mTreeView.RefreshTreeView();
            // Rebuilds the tree and selects its first visible node, the same two steps as
            // refreshTreeView; by now the pattern view has the saved folder.
            mTreeView.SelectedNode = mTreeView.TopNode;


            // 右クリックメニュー登録
            mPTNGX.ContextMenuStrip = makePTNGX_RClickRunMenu();
            // Each of the ten launcher buttons gets its own one-item right-click menu that reopens
            // the file choice for that program.
            mPTNJX.ContextMenuStrip = makePTNJX_RClickRunMenu();
            mDXFConverter.ContextMenuStrip = makeDXFConverter_RClickRunMenu();
            mDXFConverterJ.ContextMenuStrip = makeDXFConverterJ_RClickRunMenu();

            mJSet.ContextMenuStrip = makeJSet_RClickRunMenu();
            mGSet.ContextMenuStrip = makeGSet_RClickRunMenu();
            mESet.ContextMenuStrip = makeESet_RClickRunMenu();

            mJStep.ContextMenuStrip = makeJStep_RClickRunMenu();
            mGStep.ContextMenuStrip = makeGStep_RClickRunMenu();
            mEStep.ContextMenuStrip = makeEStep_RClickRunMenu();

            // アセンブリ情報のタイトルを表示
            System.Reflection.AssemblyTitleAttribute title = (System.Reflection.AssemblyTitleAttribute)System.Attribute.GetCustomAttribute(
                System.Reflection.Assembly.GetExecutingAssembly(),
                typeof(System.Reflection.AssemblyTitleAttribute));
            // Replaces the designer's window text with the title from the assembly's
            // AssemblyTitleAttribute.
            this.Text = title.Title;

    }


        /// <summary>
        /// イベントハンドラ：Formを閉じるとき
        /// </summary>
        /// <param name="sender">呼び出し元</param>
        /// <param name="e">イベント情報</param>
        void formClose(object sender, EventArgs e)
        {
            // 設定詳報を保持
            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();

            // Reads the XML again so that program paths saved since startup are kept, then changes
            // only DirectoryPath to the pattern view's current folder.
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;

            // パターン格納フォルダ
            pArg.DirectoryPath = mPatternView.DirectoryPath;

            // 書き込み
            pXMgr.WriteToXmlData(pArg, sPathSettingFileName);

            // Called only after the write, so the folder is saved before the window goes away.
            this.Close();
        }


        /// <summary>
        /// イベントハンドラ：ツリー作成開始時
        /// </summary>
        /// <param name="pNum">ビットマップ処理数</param>
        void mTreeView_StartTreeMake(int pNum)
        {
            // Shared by the tree's StartTreeMake and the pattern view's StartBlockListMake events,
            // so both operations report on the one progress bar. Value is reset first, which keeps
            // it inside the range while Maximum changes; a pNum of 0 gives a range of 0 to 0.
            mProgressBar.Value = 0;
            mProgressBar.Minimum = 0;
            mProgressBar.Maximum = pNum;
        }

        /// <summary>
        /// イベントハンドラ：ツリー作成ステップ時
        /// </summary>
        void mTreeView_StepTreeMake()
        {
            // Each step adds 1. More steps than the pNum from the last start would push Value past
            // Maximum, which ProgressBar rejects with ArgumentOutOfRangeException.
            mProgressBar.Value += 1;
        }

        /// <summary>
        /// イベントハンドラ：ツリー作成停止時
        /// </summary>
        void mTreeView_FinishTreeMake()
        {
            // Empties the bar when a tree or block list build ends; Maximum keeps the last pNum
            // until the next start event.
            mProgressBar.Value = 0;
        }

        /// <summary>
        /// イベントハンドラ：ビット列数表示変更
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">イベント情報</param>
        private void mViewColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            int iVal;
            // The list holds only 2 to 6, so every selection parses. The check also covers the
            // call from switchTreeView, which reads the current Text rather than event data; for
            // example, Text "5" sets ViewColumn 5 and redraws.
            if (int.TryParse(mViewColumn.Text, out iVal))
            {
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                mPatternView.ViewColumn = iVal;
                mPatternView.UpdateView();

                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// ステップデータコピー設定変更時のツリービューへの通知
        /// </summary>
        void mStepView_CopyStatusChanged()
        {
            //ツリービューにコピーステータスを伝える
            mTreeView.CopyFiles = mStepView.CopyFiles;
            // Keeps the tree's copy state in line with the step grid whenever the grid raises
            // CopyStatusChanged. CopyFiles is passed before CopyStatus.
            mTreeView.CopyStatus = mStepView.CopyStatus;

        }

        /// <summary>
        /// 実行ファイル選択共通処理
        /// </summary>
        /// <param name="pExeFileName">実行ファイル名</param>
        /// <param name="pExePath">パス設定</param>
        /// <param name="pExe">実行ファイル選択フルパス</param>
        /// <returns>
        ///     ０：正常
        ///    コレ以外：異常
        /// </returns>
        static private int GetExeFile(string pExeFileName, string pExePath, ref string pExe)
        {
            // Starts from failure, -1 with an empty path, so a cancel returns -1 with pExe "". The
            // Step and Set Specify methods rely on that empty string to stay silent.
            int iRes = -1;
            pExe = "";

            OpenFileDialog dlgFileChoice = new OpenFileDialog();

            // An empty stored path starts the dialog in Program Files. A null path is not equal to
            // "" and is passed to InitialDirectory unchanged.
            if ("" == pExePath)
            {
                dlgFileChoice.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            }
            else
            {
                dlgFileChoice.InitialDirectory = pExePath;
            }

            dlgFileChoice.Filter = "EXE Files(*.exe)|*.exe";
            // Pre-fills the expected name, e.g. PLKE_STP.exe, so the user can confirm it once the
            // dialog shows the right folder.
            dlgFileChoice.FileName = pExeFileName;

            if (DialogResult.OK != dlgFileChoice.ShowDialog()) { return iRes; }

            // Success needs both OK and a non-empty FileName; only then is pExe set and 0
            // returned.
            if (0 < dlgFileChoice.FileName.Length)
            {
                pExe = dlgFileChoice.FileName;
                iRes = 0;
            }

            return iRes;
        }

        #endregion

        #region 初期化

        /// <summary>
        /// Treeviewなどのインスタンスを初期化する
        /// </summary>
        private void initializeComponent()
        {
            ///Treeviewコントロールを生成
            mTreeView = new Tree.TreeViewEx();

            ///Treeviewコントロールを設定
            mTreeView.Dock = DockStyle.Fill;
            // The tree fills Panel1 of mMainSplit, the left pane that switchTreeView collapses and
            // expands.
            mTreeView.Location = new System.Drawing.Point(0, 0);
            mTreeView.Name = "mTreeView";
            mTreeView.Size = new System.Drawing.Size(239, 422);
            mTreeView.TabIndex = 0;
            //ツリー選択
            mTreeView.NodeSelected += new SOLNEVEX.Tree.TreeViewEx.NodeSelectedHandler(this.mTreeView_SelectedNode);
            // The tree-building events drive mProgressBar through the three mTreeView_* handlers:
            // reset with a range, step by one, and clear.
            mTreeView.StartTreeMake += new SOLNEVEX.Tree.TreeViewEx.StartTreeMakeHandler(this.mTreeView_StartTreeMake);
            mTreeView.StepTreeMake += new SOLNEVEX.Tree.TreeViewEx.StepTreeMakeHandler(this.mTreeView_StepTreeMake);
            mTreeView.FinishTreeMake += new SOLNEVEX.Tree.TreeViewEx.FinishTreeMakeHandler(this.mTreeView_FinishTreeMake);

            ///コントロールを追加
            this.mMainSplit.Panel1.Controls.Add(mTreeView);
            

            /// Pattern display form パターン表示ウィンドウのインスタンスを作成
            mPatternView = new PictureBoxEx();

            ///Patternview display window パターンビューのインスタンスを作成
            this.mPatternView.BackgroundImage = Properties.Resources.bBack2;
            // The pattern view goes into mSubSplit.Panel1, the upper pane, because the designer
            // splits mSubSplit horizontally.
            this.mPatternView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mPatternView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mPatternView.AutoScroll = true;
            this.mPatternView.Location = new System.Drawing.Point(0, 0);
            this.mPatternView.Name = "mPatternView";
            this.mPatternView.Size = new System.Drawing.Size(510, 292);
            this.mPatternView.TabIndex = 0;
            this.mPatternView.TabStop = false;
            // The block-list events reuse the tree's progress handlers, so pattern building and
            // tree building share mProgressBar and its range.
            this.mPatternView.StartBlockListMake += new SOLNEVEX.Data.Pattern.PictureBoxEx.StartBlockListMakeHandler(this.mTreeView_StartTreeMake);
            this.mPatternView.StepBlockListMake += new SOLNEVEX.Data.Pattern.PictureBoxEx.StepBlockListMakeHandler(this.mTreeView_StepTreeMake);
            this.mPatternView.FinishBlockListMake += new SOLNEVEX.Data.Pattern.PictureBoxEx.FinishBlockListMakeHandler(this.mTreeView_FinishTreeMake);

            //コントロールを追加
            this.mSubSplit.Panel1.Controls.Add(mPatternView);


            /// Step setting value list display form ステップ設定値一覧のインスタンスを作成
            mStepView = new SOLNEVEX.Step.DataGridViewEx();

            ///Step setting value list display form ステップ設定値一覧のインスタンスを作成
            this.mStepView.AllowUserToAddRows = false;
            // Rows cannot be added, deleted or resized by the user; the rows come from UpdateView
            // for the selected folder.
            this.mStepView.AllowUserToDeleteRows = false;
            this.mStepView.AllowUserToResizeRows = false;
            this.mStepView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mStepView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mStepView.Location = new System.Drawing.Point(0, 0);
            this.mStepView.Name = "mStepView";
            this.mStepView.RowTemplate.Height = 21;
            this.mStepView.Size = new System.Drawing.Size(510, 119);
            this.mStepView.TabIndex = 0;
            // V2.1 追加した
            this.mStepView.RowHeadersVisible = false;                               // リストの一番左に縦に表示される行NO
            this.mStepView.CellBorderStyle= DataGridViewCellBorderStyle.Single;     // 表形式ビューのセル境界線のスタイル
            this.mStepView.GridColor = System.Drawing.Color.WhiteSmoke;             // 表形式ビューのセル境界線の色の取得または設定
            this.mStepView.SelectionMode = DataGridViewSelectionMode.FullRowSelect; // 表形式ビューのセルが選択される方法の取得または設定
            this.mStepView.Font= new System.Drawing.Font("MS ゴシック", 8);         // ゴシック
            // V2.3
            this.mStepView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;    // データを含むセルの幅を調整
            this.mStepView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;          // データを含むセルの高さを調整

            ///イベントハンドラ登録 コピー設定状態変更
            this.mStepView.CopyStatusChanged += new Step.DataGridViewEx.StatusChanged(this.mStepView_CopyStatusChanged);
            ///ステップ設定値ウィンドウのインスタンスを作成時、パレント要素をこのウィンドウに設定
            this.mStepView.ParentForm = this;

            //コントロールを追加
            this.mSubSplit.Panel2.Controls.Add(mStepView);


            ///--------------------------------------
            /// ビット列の配置
            ///--------------------------------------
            #region ビット列の配置
            this.mViewColumn.Items.AddRange(new object[] { "2", "3", "4", "5", "6" });
            // The handler is attached before Text is set, so selecting "4" on the next line
            // already runs it once with ViewColumn 4.
            this.mViewColumn.SelectedIndexChanged += new System.EventHandler(this.mViewColumn_SelectedIndexChanged);
            this.mViewColumn.Text = "4";      //初期値の設定
            #endregion
            ///--------------------------------------
            /// ステータスバーの設定
            ///--------------------------------------
            #region ステータスバーの設定
            //パターン表示領域の状態表示文字列設定
            toolStripStatusLabelPattern.Text = Properties.Resources.Text_ToolStrip_PatternCount + mPatternView.PatternCount;
            //ステップ表示領域の状態表示文字列設定
            toolStripStatusLabelStep.Text = Properties.Resources.Text_ToolStrip_StepSetCount + mStepView.RowCount;
            #endregion

            //ボタンなどのリソースリンクの設定
            setResourceString();

            //初期起動用ファイルの存在チェック処理を追加
            existNeededFiles();

        }

        //各コントロールのテキストを多言語対応リソースファイルに対応させるためのメソッド
        private void setResourceString()
        {
            //メインメニューボタン
            this.mClose.Text = SOLNEVEX.Properties.Resources.Text_Menu_btnClose;
            // Only the five main menu buttons and four labels take text from the resources; the
            // launcher buttons keep the names set in the designer.
            this.mRefresh.Text = SOLNEVEX.Properties.Resources.Text_Menu_btnRefresh;
            this.mDisplaySwitch.Text = SOLNEVEX.Properties.Resources.Text_Menu_btnKirikae;
            this.mHelp.Text = SOLNEVEX.Properties.Resources.Text_Menu_btnHelp;
            this.mVersion.Text = SOLNEVEX.Properties.Resources.Text_Menu_btnVersion;

            //ラベルの見直し追加---------------------------------------------
            labelColumn.Text    = SOLNEVEX.Properties.Resources.Text_Main_Culumns;
            labelHelp.Text      = SOLNEVEX.Properties.Resources.Text_Main_Help;
            labelRun.Text       = SOLNEVEX.Properties.Resources.Text_Main_Run;
            labelTree.Text      = SOLNEVEX.Properties.Resources.Text_Main_Tree;
        }

        /// <summary>
        /// 表示スイッチ処理
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        void switchTreeView(object sender, EventArgs e)
        {
            //ツリービューの表示切り替え
            this.mMainSplit.Panel1Collapsed = !this.mMainSplit.Panel1Collapsed;

            //切り替えボタンのイメージ変更
            System.Drawing.Bitmap btmp = null;
            // Collapsed means the tree is hidden, and b_Kirikae2 is shown; b_Kirikae1, the
            // designer's starting image, is shown when the tree is visible. Magenta is made
            // transparent, as transparentButtonColor does for this button.
            if (this.mMainSplit.Panel1Collapsed)
            {
                btmp = Properties.Resources.b_Kirikae2;
                btmp.MakeTransparent(Color.Magenta);
                this.mDisplaySwitch.Image = btmp;
            }
            else
            {
                btmp = Properties.Resources.b_Kirikae1;
                btmp.MakeTransparent(Color.Magenta);
                this.mDisplaySwitch.Image = btmp;
            }

            //パターン表示
            this.mViewColumn_SelectedIndexChanged(new Object(), new EventArgs());
        }

        /// <summary>
        /// 各種ボタンの表示用Bitmaps作成前の初期実行ファイルのチェック追加
        /// </summary>
        private void existNeededFiles()
        {

        }

        /// <summary>
        /// 各種ボタンのイメージを透過処理
        /// </summary>
        private void transparentButtonColor()
        {
            // Magenta is the transparent colour for Close, Refresh, Switch and Help, and White for
            // PTNGX, Version, GSet, ESet, PTNJX and JSet. Each cast assumes the designer image is
            // a Bitmap, and the changed bitmap is assigned back to its button.
            System.Drawing.Bitmap btmap=null;

            btmap = (Bitmap)this.mClose.Image;
            btmap.MakeTransparent(Color.Magenta);
            this.mClose.Image = btmap;

            btmap = (Bitmap)this.mRefresh.Image;
            btmap.MakeTransparent(Color.Magenta);
            this.mRefresh.Image = btmap;

            btmap = (Bitmap)this.mDisplaySwitch.Image;
            btmap.MakeTransparent(Color.Magenta);
            this.mDisplaySwitch.Image = btmap;

            btmap = (Bitmap)this.mPTNGX.Image;
            btmap.MakeTransparent(Color.White);
            this.mPTNGX.Image = btmap;

            btmap = (Bitmap)this.mHelp.Image;
            btmap.MakeTransparent(Color.Magenta);
            this.mHelp.Image = btmap;

            btmap = (Bitmap)this.mVersion.Image;
            btmap.MakeTransparent(Color.White);
            this.mVersion.Image = btmap;
            
            btmap = (Bitmap)this.mGSet.Image;
            btmap.MakeTransparent(Color.White);
            this.mGSet.Image = btmap;

            btmap = (Bitmap)this.mESet.Image;
            btmap.MakeTransparent(Color.White);
            this.mESet.Image = btmap;

            // Pattern作成処理追加
            btmap = (Bitmap)this.mPTNJX.Image;
            btmap.MakeTransparent(Color.White);
            this.mPTNJX.Image = btmap;

            btmap = (Bitmap)this.mJSet.Image;
            btmap.MakeTransparent(Color.White);
            this.mJSet.Image = btmap;

        }

        #endregion

        #region ボタン押下

        /// <summary>
        /// DXF→Patternデータ変換処理プログラム,引数追加
        /// </summary>
        /// <param name="pFileName">引き渡しファイル名</param>
        public void runDXFConverter(string pFileName)
        {
            // Remembers the path before any new choice, so the XML entry is replaced only if
            // SpecifyDXFConverterExe changed it.
            string sTmpName = sFullFnameDXFConverter;
            // flg is 1 when a path was known but its file is missing, which gives the Error020
            // message, and 0 when no path was ever set, which gives Caution003.
            int flg = (null == sFullFnameDXFConverter) ? 0 : 1;

            // APPパス情報確認処理
            if (!(File.Exists(sFullFnameDXFConverter)))
            {
                // File.Exists is false for null, empty and missing paths alike, so all three lead
                // to the dialog. After a cancel, the path is still missing and the method returns
                // without starting anything.
                SpecifyDXFConverterExe(flg);
                if (!(File.Exists(sFullFnameDXFConverter))) { return; }
            }

            // Any exception from starting the process or from the XML read and write ends in the
            // Error023 message. The chosen path stays in the field either way.
            try
            {
                // The argument is wrapped in quotes, so a path with spaces arrives as one
                // argument; the button passes "", which arrives as an empty quoted argument. The
                // working folder is the converter's own folder.
                System.Diagnostics.Process pProc = new System.Diagnostics.Process();
                //実行ファイル名(フルパス)
                pProc.StartInfo.FileName = sFullFnameDXFConverter;
                // 実行パラメータ（引数）を指定する
                pProc.StartInfo.Arguments = "\"" + pFileName + "\"";
                //作業ディレクトリを指定する
                pProc.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(sFullFnameDXFConverter);

                //プロセス開始
                pProc.Start();

                //取得できたフルパス名を保持
                XmlManager pXMgr = new XmlManager();
                object pObj = new PathSetting();
                // The settings are saved only after Start succeeded. The entry is replaced only
                // when the path differs from sTmpName, but the file is written in both cases.
                pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
                PathSetting pArg = (PathSetting)pObj;
                // 変更時書き込みを行う
                if (sTmpName != FullFnameDXFConverter)
                {
                    pArg.DXFConverterPath = FullFnameDXFConverter;
                }
                pXMgr.WriteToXmlData(pArg, sPathSettingFileName);
            }
            catch (Exception) { MessageBox.Show(Properties.Resources.Text_Msg_Error023, Properties.Resources.Text_Msg_title); }
        }

        /// <summary>
        /// DXF→Patternジ충？데이터 변환프로그램, 인수추가
        /// </summary>
        /// <param name="pFileName">引き渡しファイル名</param>
        public void runDXFConverterJ(string pFileName)
        {
            // Same check, ask, start and save sequence as runDXFConverter, using
            // SpecifyDXFConverterJExe and the DXFConverterJPath entry.
            string sTmpName = sFullFnameDXFConverterJ;
            int flg = (null == sFullFnameDXFConverterJ) ? 0 : 1;

            // APP パス情報 점검처리
            if (!(File.Exists(sFullFnameDXFConverterJ)))
            {
                SpecifyDXFConverterJExe(flg);
                if (!(File.Exists(sFullFnameDXFConverterJ))) { return; }
            }

            try
            {
                // Starts the second converter with the quoted file name as its one argument and
                // its own folder as the working folder.
                System.Diagnostics.Process pProc = new System.Diagnostics.Process();
                //실행파일명(풀패스)
                pProc.StartInfo.FileName = sFullFnameDXFConverterJ;
                // 실행 파라메타(인수)를 지정한다
                pProc.StartInfo.Arguments = "\"" + pFileName + "\"";
                //작업디렉토리를 지정한다
                pProc.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(sFullFnameDXFConverterJ);

                //프로세스 시작
                pProc.Start();

                //취득 가능한 안면 패스명을 보존
                XmlManager pXMgr = new XmlManager();
                object pObj = new PathSetting();
                pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
                PathSetting pArg = (PathSetting)pObj;

                // 변경시 겨입
                if (sTmpName != FullFnameDXFConverterJ)
                {
                    pArg.DXFConverterJPath = FullFnameDXFConverterJ;
                }
                pXMgr.WriteToXmlData(pArg, sPathSettingFileName);
            }
            catch (Exception) { MessageBox.Show(Properties.Resources.Text_Msg_Error023, Properties.Resources.Text_Msg_title); }
        }

        /// <summary>
        /// パターンコンバータ起動処理(PTNGX)
        /// </summary>
        /// <param name="pFileName">引き渡しファイル名「引数追加対応</param>
        public void runPTNGX(string pFileName)
        {
            // Same sequence as runDXFConverter for PTNGX. The designer hides its button, so this
            // public method is the way in while mPTNGX stays invisible.
            string sTmpName = this.sFullFnamePTNGX;
            int flg = (null == sFullFnamePTNGX) ? 0 : 1;

            // APPパス情報確認処理
            if (!(File.Exists(sFullFnamePTNGX)))
            {
                SpecifyPTNGXExe(flg);
                if (!(File.Exists(sFullFnamePTNGX))) { return; }
            }

            try
            {
                System.Diagnostics.Process pProc = new System.Diagnostics.Process();
                //実行ファイル名(フルパス)
                pProc.StartInfo.FileName = sFullFnamePTNGX;
                // 実行パラメータ（引数）を指定する
                pProc.StartInfo.Arguments = "\"" + pFileName + "\"";
                //作業ディレクトリを指定する
                pProc.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(sFullFnamePTNGX);

                //プロセス開始
                pProc.Start();

                //取得できたフルパス名を保持
                XmlManager pXMgr = new XmlManager();
                object pObj = new PathSetting();
                pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
                PathSetting pArg = (PathSetting)pObj;
                // 変更時書き込みを行う
                if (sTmpName != FullFnamePTNGX)
                {
                    pArg.PTNGXPath = FullFnamePTNGX;
                }
                pXMgr.WriteToXmlData(pArg, sPathSettingFileName);
            }
            catch (Exception) { MessageBox.Show(Properties.Resources.Text_Msg_Error023, Properties.Resources.Text_Msg_title);  }
        }

        /// <summary>
        /// パターンコンバータ起動処理(PTNJX)
        /// </summary>
        /// <param name="pFileName">引き渡しファイル名「引数追加対応</param>
        public void runPTNJX(string pFileName)
        {
            // Same sequence as runDXFConverter for PTNJX, which the visible PTN-JX button triggers
            // with an empty file name.
            string sTmpName = this.sFullFnamePTNJX;
            int flg = (null == sFullFnamePTNJX) ? 0 : 1;

            // APPパス情報確認処理
            if (!(File.Exists(sFullFnamePTNJX)))
            {
                SpecifyPTNJXExe(flg);
                if (!(File.Exists(sFullFnamePTNJX))) { return; }
            }

            try
            {
                System.Diagnostics.Process pProc = new System.Diagnostics.Process();
                //実行ファイル名(フルパス)
                pProc.StartInfo.FileName = sFullFnamePTNJX;
                // 実行パラメータ（引数）を指定する
                pProc.StartInfo.Arguments = "\"" + pFileName + "\"";
                //作業ディレクトリを指定する
                pProc.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(sFullFnamePTNJX);

                //プロセス開始
                pProc.Start();

                //取得できたフルパス名を保持
                XmlManager pXMgr = new XmlManager();
                object pObj = new PathSetting();
                pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
                PathSetting pArg = (PathSetting)pObj;
                // 変更時書き込みを行う
                if (sTmpName != FullFnamePTNJX)
                {
                    pArg.PTNJXPath = FullFnamePTNJX;
                }
                pXMgr.WriteToXmlData(pArg, sPathSettingFileName);
            }
            catch (Exception) { MessageBox.Show(Properties.Resources.Text_Msg_Error023, Properties.Resources.Text_Msg_title); }
        }

        /// <summary>
        /// パターンコンバータ左クリック
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void mPTNGX_Click(object sender, EventArgs e)
        {
            // パターンコンバータ起動
            runPTNGX("");
        }

        /// <summary>
        /// パターンコンバータ右クリック
        /// </summary>
        /// <returns>メニュー情報</returns>
        private ContextMenuStrip makePTNGX_RClickRunMenu()
        {
            // メニュー
            ContextMenuStrip pRMenu = new ContextMenuStrip();
            // The menu item has a 1x1 bitmap as its image and runPTNGX_menu as its click handler;
            // every launcher menu in this class is built the same way.
            pRMenu.Items.Add(Properties.Resources.Text_btnRun_RightClick_Menu, new System.Drawing.Bitmap(1, 1),
                                new EventHandler(runPTNGX_menu));

            return pRMenu;
        }

        /// <summary>
        /// パターンコンバータ右クリックしてメニュー押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void runPTNGX_menu(object sender, EventArgs e)
        {
            // コンバータパス情報を格納
            string sTmpName = this.sFullFnamePTNGX;
            // flg 0 always shows Caution003 before the dialog. Unlike runPTNGX, no existence check
            // is made, so the user chooses again even when the current file exists, and nothing is
            // started.
            int flg = 0;
            // 実行ファイル選択
            SpecifyPTNGXExe(flg);

            // 取得できたフルパス名を保持
            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;
            // 変更時書き込みを行う
            if (sTmpName != FullFnamePTNGX) { pArg.PTNGXPath = FullFnamePTNGX; }
            // The XML is written even when the choice was cancelled; the PTNGX entry changes only
            // if the path did.
            pXMgr.WriteToXmlData(pArg, sPathSettingFileName);
        }

        /// <summary>
        /// パターンコンバータ左クリック(PTNJX)
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void mPTNJX_Click(object sender, EventArgs e)
        {
            // パターンコンバータ起動
            runPTNJX("");
        }

        /// <summary>
        /// パターンコンバータ右クリック(PTNJX)
        /// </summary>
        /// <returns>メニュー情報</returns>
        private ContextMenuStrip makePTNJX_RClickRunMenu()
        {
            // メニュー
            ContextMenuStrip pRMenu = new ContextMenuStrip();
            pRMenu.Items.Add(Properties.Resources.Text_btnRun_RightClick_Menu, new System.Drawing.Bitmap(1, 1),
                                new EventHandler(runPTNJX_menu));

            return pRMenu;
        }

        /// <summary>
        /// パターンコンバータ右クリックしてメニュー押下(PTNJX)
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void runPTNJX_menu(object sender, EventArgs e)
        {
            // コンバータパス情報を格納
            string sTmpName = this.sFullFnamePTNJX;
            // Same as runPTNGX_menu for PTNJX: Caution003, the dialog, then PTNJXPath is saved if
            // it changed.
            int flg = 0;
            // 実行ファイル選択
            SpecifyPTNJXExe(flg);

            // 取得できたフルパス名を保持
            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;
            // 変更時書き込みを行う
            if (sTmpName != FullFnamePTNJX) { pArg.PTNJXPath = FullFnamePTNJX; }
            pXMgr.WriteToXmlData(pArg, sPathSettingFileName);
        }

        /// <summary>
        /// DXF→Patternデータ変換プログラム押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void mDXFConverter_Click(object sender, EventArgs e)
        {
            // Passes an empty file name; runDXFConverter quotes it, so the converter receives an
            // empty argument.
            runDXFConverter("");
        }

        /// <summary>
        /// DXF→Patternデータ変換プログラム押下
        /// </summary>
        /// <returns>メニュー情報</returns>
        private ContextMenuStrip makeDXFConverter_RClickRunMenu()
        {
            // メニュー
            ContextMenuStrip pRMenu = new ContextMenuStrip();
            pRMenu.Items.Add(Properties.Resources.Text_btnRun_RightClick_Menu, new System.Drawing.Bitmap(1, 1),
                                new EventHandler(runDXFConverter_menu));

            return pRMenu;
        }

        /// <summary>
        /// DXF→Patternデータ変換プログラム押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void runDXFConverter_menu(object sender, EventArgs e)
        {
            //第1変数にはもともとのコンバータパス情報を格納
            string sTmpName = this.sFullFnameDXFConverter;
            // Same as runPTNGX_menu for the first DXF converter: Caution003, the dialog, and no
            // process is started.
            int flg = 0;
            //ダイアログを表示して毎回選ばせる
            SpecifyDXFConverterExe(flg);

            //取得できたフルパス名を保持
            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;
            //変更時書き込みを行う
            if (sTmpName != FullFnameDXFConverter) { pArg.DXFConverterPath = FullFnameDXFConverter; }

            pXMgr.WriteToXmlData(pArg, sPathSettingFileName);
        }

        /// <summary>
        /// DXF→Patternジ충？데이터 변환프로斷
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void mDXFConverterJ_Click(object sender, EventArgs e)
        {
            // Passes an empty file name to runDXFConverterJ, the same as the first DXF button
            // does.
            runDXFConverterJ("");
        }

        /// <summary>
        /// DXF→Patternジ충？데이터 변환프로斷
        /// </summary>
        /// <returns>メニュー情報</returns>
        private ContextMenuStrip makeDXFConverterJ_RClickRunMenu()
        {
            /// メニュー
            ContextMenuStrip pRMenu = new ContextMenuStrip();
            pRMenu.Items.Add(Properties.Resources.Text_btnRun_RightClick_Menu, new System.Drawing.Bitmap(1, 1),
                                new EventHandler(runDXFConverterJ_menu));

            return pRMenu;
        }

        /// <summary>
        /// DXF→Patternジ충？데이터 변환프로斷
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void runDXFConverterJ_menu(object sender, EventArgs e)
        {
            // 第1変数には、元々のコンバータパス情報を格納
            string sTmpName = this.sFullFnameDXFConverterJ;
            // flg 0 shows Caution003, then any confirmed file replaces sFullFnameDXFConverterJ
            // without a name check.
            int flg = 0;
            // ダイアログを表示して毎回選ばせる
            SpecifyDXFConverterJExe(flg);

            // 取得できたフルパス名を保持
            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;
            // 変更時書き込みを行う
            if (sTmpName != FullFnameDXFConverterJ) { pArg.DXFConverterJPath = FullFnameDXFConverterJ; }
            pXMgr.WriteToXmlData(pArg, sPathSettingFileName);
        }

        /// <summary>
        /// ステップ設定値生成プログラム(PLKE型)押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void mEStep_Click(object sender, EventArgs e)
        {
            // Unlike the converter buttons, the Step and Set buttons delegate to methods of
            // mStepView rather than to a run method in this class.
            mStepView.RunEStep("");
        }

        /// <summary>
        /// ステップ設定値生成プログラム(PLKE型)押下
        /// </summary>
        /// <returns>メニュー情報</returns>
        private ContextMenuStrip makeEStep_RClickRunMenu()
        {
            // メニュー
            ContextMenuStrip pRMenu = new ContextMenuStrip();
            // The right-click item goes through passEStep_Msgmenu, which adds the flag value
            // before the shared passEStep_menu.
            pRMenu.Items.Add(Properties.Resources.Text_btnRun_RightClick_Menu, new System.Drawing.Bitmap(1, 1),
                                new EventHandler(passEStep_Msgmenu));

            return pRMenu;
        }

        /// <summary>
        /// ステップ設定値生成プログラム(PLKE型)押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void passEStep_Msgmenu(object sender, EventArgs e)
        {
            // 1 marks the call as coming from the right-click menu, so passEStep_menu computes flg
            // 0 and Caution003 is shown before the dialog.
            int iMsgSelEStep = 1;

            passEStep_menu(iMsgSelEStep);
        }

        /// <summary>
        /// ステップ設定値生成プログラム(PLKE型)押下
        /// </summary>
        /// <param name="iMsgSelEStep">参照ダイアログ表示有無</param>

        public void passEStep_menu(int iMsgSelEStep)
        {
            //もともとのコンバータパス情報を格納
            string sTmpName = sFullFnameEStep;
            // flg is 1 only when a path is known and iMsgSelEStep is 0; for example, a caller
            // passing 0 with sFullFnameEStep set gets Error020. The menu's 1, or a null path,
            // gives 0 and Caution003.
            int flg = (null != sFullFnameEStep && 0 == iMsgSelEStep) ? 1 : 0;

            //ダイアログを表示して毎回選ばせる
            SpecifyEStepExe(flg);
            
            //取得できたフルパス名を保持
            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;
            // The new path goes in only when SpecifyEStepExe accepted a file named PLKE_STP.exe,
            // but the XML file is written in every case.
            if (sTmpName != sFullFnameEStep) { pArg.EStepPath = sFullFnameEStep; }
            pXMgr.WriteToXmlData(pArg, sPathSettingFileName);
        }

        /// <summary>
        /// 機械設定値編集プログラム(PLKE型)押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void mESet_Click(object sender, EventArgs e)
        {
            // Delegates to the step grid with an empty argument, the same as the other Set and
            // Step buttons.
            mStepView.RunESet("");
        }

        /// <summary>
        /// 機械設定値編集プログラム(PLKE型)押下
        /// </summary>
        /// <returns>メニュー情報</returns>
        private ContextMenuStrip makeESet_RClickRunMenu()
        {
            // メニュー
            ContextMenuStrip pRMenu = new ContextMenuStrip();
            pRMenu.Items.Add(Properties.Resources.Text_btnRun_RightClick_Menu, new System.Drawing.Bitmap(1, 1),
                                new EventHandler(passESet_Msgmenu));

            return pRMenu;
        }

        /// <summary>
        /// 機械設定値編集プログラム(PLKE型)押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void passESet_Msgmenu(object sender, EventArgs e)
        {
            int iMsgSelESet = 1;

            passESet_menu(iMsgSelESet);
        }

        /// <summary>
        /// 機械設定値編集プログラム(PLKE型)押下
        /// </summary>
        /// <param name="iMsgSelESet">参照ダイアログ表示有無</param>

        public void passESet_menu(int iMsgSelESet)
        {
            //もともとの実行パス情報を格納
            string sTmpName = sFullFnameESet;
            // Same rule as passEStep_menu: Error020 only when a path is set and 0 was passed,
            // Caution003 otherwise.
            int flg = (null != sFullFnameESet && 0 == iMsgSelESet) ? 1 : 0;

            //ダイアログを表示して毎回選ばせる
            SpecifyESetExe(flg);

            //取得できたフルパス名を保持
            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;
            // Changes ESetPath only after SpecifyESetExe accepted a file named PLKE_SET.exe; a
            // cancel or wrong name leaves sTmpName equal to the field.
            if (sTmpName != sFullFnameESet) { pArg.ESetPath = sFullFnameESet; }
            pXMgr.WriteToXmlData(pArg, sPathSettingFileName);
        }

        /// <summary>
        /// ステップ設定値生成プログラム(PLKG型)押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void mGStep_Click(object sender, EventArgs e)
        {
            // Delegates to the step grid's RunGStep with an empty argument.
            mStepView.RunGStep("");
        }

        /// <summary>
        /// ステップ設定値生成プログラム(PLKG型)押下
        /// </summary>
        /// <returns>メニュー情報</returns>
        private ContextMenuStrip makeGStep_RClickRunMenu()
        {
            // メニュー
            ContextMenuStrip pRMenu = new ContextMenuStrip();
            // One item whose handler passes 1, so the right-click path always shows Caution003
            // before the dialog.
            pRMenu.Items.Add(Properties.Resources.Text_btnRun_RightClick_Menu, new System.Drawing.Bitmap(1, 1),
                                new EventHandler(passGStep_Msgmenu));

            return pRMenu;
        }

        /// <summary>
        /// ステップ設定値生成プログラム(PLKG型)押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void passGStep_Msgmenu(object sender, EventArgs e)
        {
            int iMsgSelGStep = 1;

            passGStep_menu(iMsgSelGStep);
        }

        /// <summary>
        /// ステップ設定値生成プログラム(PLKG型)押下
        /// </summary>
        /// <param name="iMsgSelGStep">参照ダイアログ表示有無</param>

        public void passGStep_menu(int iMsgSelGStep)
        {
            //もともとの実行パス情報を格納
            string sTmpName = sFullFnameGStep;
            // flg is 1 only for a caller passing 0 while sFullFnameGStep is set; the menu's 1
            // always gives 0.
            int flg = (null != sFullFnameGStep && 0 == iMsgSelGStep) ? 1 : 0;

            //ダイアログを表示して毎回選ばせる
            SpecifyGStepExe(flg);

            //取得できたフルパス名を保持
            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;
            // GStepPath changes only after a file named PLKG_STP.exe was accepted; otherwise the
            // unchanged settings are written back.
            if (sTmpName != sFullFnameGStep) { pArg.GStepPath = sFullFnameGStep; }
            pXMgr.WriteToXmlData(pArg, sPathSettingFileName);
        }

        /// <summary>
        /// 機械設定値編集プログラム(PLKG型)押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void mGSet_Click(object sender, EventArgs e)
        {
            // Delegates to the step grid's RunGSet with an empty argument.
            mStepView.RunGSet("");
        }

        /// <summary>
        /// 機械設定値編集プログラム(PLKG型)押下
        /// </summary>
        /// <returns>メニュー情報</returns>
        private ContextMenuStrip makeGSet_RClickRunMenu()
        {
            // メニュー
            ContextMenuStrip pRMenu = new ContextMenuStrip();
            // The right-click item goes through passGSet_Msgmenu with flag 1.
            pRMenu.Items.Add(Properties.Resources.Text_btnRun_RightClick_Menu, new System.Drawing.Bitmap(1, 1),
                                new EventHandler(passGSet_Msgmenu));

            return pRMenu;
        }

        /// <summary>
        /// 機械設定値編集プログラム(PLKG型)押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void passGSet_Msgmenu(object sender, EventArgs e)
        {
            int iMsgSelGSet = 1;

            passGSet_menu(iMsgSelGSet);
        }

        /// <summary>
        /// 機械設定値編集プログラム(PLKG型)押下
        /// </summary>
        /// <param name="iMsgSelGSet">参照ダイアログ表示有無</param>

        public void passGSet_menu(int iMsgSelGSet)
        {
            //もともとの実行パス情報を格納
            string sTmpName = sFullFnameGSet;
            // Same flag rule as the other pass methods: 1, giving Error020, needs both a known
            // path and an argument of 0.
            int flg = (null != sFullFnameGSet && 0 == iMsgSelGSet) ? 1 : 0;

            //ダイアログを表示して毎回選ばせる
            SpecifyGSetExe(flg);

            //取得できたフルパス名を保持
            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;
            // GSetPath changes only after a file named PLKG_SET.exe was accepted.
            if (sTmpName != sFullFnameGSet) { pArg.GSetPath = sFullFnameGSet; }
            pXMgr.WriteToXmlData(pArg, sPathSettingFileName);
        }

        /// <summary>
        /// ステップ設定値生成プログラム_PLKJ押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void mJStep_Click(object sender, EventArgs e)
        {
            // Delegates to the step grid's RunJStep with an empty argument.
            mStepView.RunJStep("");
        }

        /// <summary>
        /// ステップ設定値生成プログラム_PLKJ押下
        /// </summary>
        /// <returns>メニュー情報</returns>
        private ContextMenuStrip makeJStep_RClickRunMenu()
        {
            // メニュー
            ContextMenuStrip pRMenu = new ContextMenuStrip();
            // The right-click item goes through passJStep_Msgmenu, which passes 1.
            pRMenu.Items.Add(Properties.Resources.Text_btnRun_RightClick_Menu, new System.Drawing.Bitmap(1, 1),
                                new EventHandler(passJStep_Msgmenu));

            return pRMenu;
        }

        /// <summary>
        /// ステップ設定値生成プログラム_PLKJ押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void passJStep_Msgmenu(object sender, EventArgs e)
        {
            // カスタムダイアログ表示有
            int iMsgSelJStep = 1;

            passJStep_menu(iMsgSelJStep);
        }

        /// <summary>
        /// ステップ設定値生成プログラム_PLKJ押下
        /// </summary>
        /// <param name="iMsgSelJStep">参照ダイアログ表示有無</param>
        public void passJStep_menu(int iMsgSelJStep)
        {
            //もともとの実行パス情報を格納
            string sTmpName = sFullFnameJStep;
            // With the menu's 1 the flag is 0 and Caution003 appears; a caller passing 0 with a
            // known path gets Error020 instead.
            int flg = (null != sFullFnameJStep && 0 == iMsgSelJStep) ? 1 : 0;

            //ダイアログを表示して毎回選ばせる
            SpecifyJStepExe(flg);

            //取得できたフルパス名を保持
            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;
            // Written only when SpecifyJStepExe accepted a file named GARVETIX_STEP.exe.
            if (sTmpName != sFullFnameJStep) { pArg.JStepPath = sFullFnameJStep; }
            pXMgr.WriteToXmlData(pArg, sPathSettingFileName);
        }

        /// <summary>
        /// 機械設定値編集プログラム_PLKJ押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void mJSet_Click(object sender, EventArgs e)
        {
            // Delegates to the step grid's RunJSet with an empty argument.
            mStepView.RunJSet("");
        }

        /// <summary>
        /// 機械設定値編集プログラム_PLKJ押下
        /// </summary>
        /// <returns>メニュー情報</returns>
        private ContextMenuStrip makeJSet_RClickRunMenu()
        {
            /// メニュー
            ContextMenuStrip pRMenu = new ContextMenuStrip();
            // The right-click item goes through passJSet_Msgmenu, which passes 1.
            pRMenu.Items.Add(Properties.Resources.Text_btnRun_RightClick_Menu, new System.Drawing.Bitmap(1, 1),
                                new EventHandler(passJSet_Msgmenu));

            return pRMenu;
        }

        /// <summary>
        /// 機械設定値編集プログラム_PLKJ押下
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void passJSet_Msgmenu(object sender, EventArgs e)
        {
            int iMsgSelJSet = 1;

            passJSet_menu(iMsgSelJSet);
        }


        /// <summary>
        /// 機械設定値編集プログラム_PLKJ押下
        /// </summary>
        /// <param name="iMsgSelJSet">参照ダイアログ表示有無</param>
        public void passJSet_menu(int iMsgSelJSet)
        {
            //もともとの実行パス情報を格納
            string sTmpName = sFullFnameJSet;
            // The same flag rule applies: 1 only when sFullFnameJSet is set and the argument is 0.
            int flg = (null != sFullFnameJSet && 0 == iMsgSelJSet) ? 1 : 0;

            //ダイアログを表示して毎回選ばせる
            SpecifyJSetExe(flg);

            //取得できたフルパス名を保持
            XmlManager pXMgr = new XmlManager();
            object pObj = new PathSetting();
            pXMgr.ReadXmlData(ref pObj, sPathSettingFileName);
            PathSetting pArg = (PathSetting)pObj;
            // Written only when SpecifyJSetExe accepted a file named GARVETIX_SET.exe.
            if (sTmpName != sFullFnameJSet)
            {
                pArg.JSetPath = sFullFnameJSet;
            }
            // 書き込み
            pXMgr.WriteToXmlData(pArg, sPathSettingFileName);
        }

        /// <summary>
        /// ヘルプ押下：バージョン表示
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void mVersion_Click(object sender, EventArgs e)
        {
                // Shows the About dialog modally, so the main window waits until it is closed.
                About pAbout = new About();
                pAbout.ShowDialog();
        }

        /// <summary>
        /// ヘルプ押下：ヘルプ表示
        /// </summary>
        /// <param name="sender">呼び出しクラスＯＢＪ</param>
        /// <param name="e">イベント情報</param>
        private void mHelp_Click(object sender, EventArgs e)
        {
            //ヘルプファイル名称を作成
            string helpPath = Application.StartupPath;

            // The help file is looked up in the startup folder under a fixed English file name.
            helpPath = System.IO.Path.Combine(helpPath, "PLK-View_help_eng.pdf");

            // Any exception from Process.Start, such as a missing file or no program able to open
            // it, shows Error021 instead of propagating.
            try
            {
                //Adobe Acrobat Readerの起動
                // Mono's shell execute gives up before it starts the desktop's opener, so on Linux
                // the help file is handed to xdg-open itself; a missing file still fails below.
                if (PlatformID.Unix == Environment.OSVersion.Platform && File.Exists(helpPath))
                {
                    System.Diagnostics.Process.Start("xdg-open", "\"" + helpPath + "\"");
                }
                else
                {
                    // The PDF path itself is passed to Process.Start as the file to run; a missing
                    // file on Unix also ends up here.
                    System.Diagnostics.Process.Start(helpPath);
                }

            }
            catch
            {
                MessageBox.Show(Properties.Resources.Text_Msg_Error021, Properties.Resources.Text_Msg_title);
            }

        }
        #endregion



    }
}
