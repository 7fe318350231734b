using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SOLNEVEX.Properties;
using SOLNEVEX.Initialize;

namespace SOLNEVEX
{
    /// <summary>
    /// Startup entry: fixes the UI culture, refuses to run against helper DLLs of another file
    /// version, allows one instance, and holds a splash for at least three seconds before the main
    /// form runs.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// このアプリケーションの言語情報
        /// </summary>
        public const string ApplicationLanguage = "en";

        // plk_j1.dllのバージョン情報
        private const string DllVersion = "0.0.0.18";

        // DragDropController.dllのバージョン情報
        private const string DragDropControllerVersion = "1.0.0.3";

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            //デフォルトの設定を起動ロケールに変更する
            Program.setLanguage(Program.ApplicationLanguage);

            //dllバージョン照合
            bool bResult = Program.checkDllVersion();
            // A mismatch in either DLL stops startup before any window or mutex exists, so nothing
            // needs releasing here.
            if (!bResult)
            {
                MessageBox.Show(Resources.Text_Msg_Error024, "Error");
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The name "GARVETIX-View" is the single-instance key; every copy must use the same string
            // or the check below lets a second copy through.
            Mutex tMutex = new Mutex(false, "GARVETIX-View");

            //多重起動防止
            if (!tMutex.WaitOne(0, false) || !Program.lockInstance())
            {
                // Returning here leaves the mutex unowned by this process, so the running copy
                // keeps its hold.
                MessageBox.Show(Resources.Text_Msg_Error011, "Error");
                return;
            }

            /* スプラッシュ表示 */

            //Mainフォームの生成
            Main tTempForm = new Main();

            //ストップウォッチ生成
            Stopwatch tWatch = new Stopwatch();

            //計測開始
            tWatch.Start();

            //Mainフォームをスプラッシュのオーナーにして、表示する
            SplashForm.ShowSplash(tTempForm);

            //スプラッシュ表示時間の調整
            while (tWatch.ElapsedMilliseconds < 3000) { }

            //計測終了
            tWatch.Stop();

            //Mainフォームを表示する
            Application.Run(tTempForm);

            //多重起動制御開放
            tMutex.ReleaseMutex();

            // ReleaseMutex above runs only after Application.Run returns; an exception out of Run
            // skips it and the process exit abandons the mutex instead.
            return;
        }

        // The lock file stays open, and so locked, as long as the process runs.
        private static FileStream mInstanceLock;

        /// <summary>
        /// Under Mono a named mutex is seen by its own process only, so the one-instance rule is
        /// also kept by a lock on a file of the same name in the temporary folder.
        /// </summary>
        /// <returns>false=another instance holds the lock</returns>
        private static bool lockInstance()
        {
            try
            {
                Program.mInstanceLock = new FileStream(Path.Combine(Path.GetTempPath(), "GARVETIX-View"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                Program.mInstanceLock.Lock(0, 1);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// 各フォームのロケール設定メソッド
        /// </summary>
        /// <param name="pLanguage">ロケール設定値</param>
        private static void setLanguage(string pLanguage)
        {
            // Only "ja" selects Japanese; any other value, including an unknown code, falls back
            // to ApplicationLanguage.
            if ("ja" == pLanguage)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja");
            }
            else
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Program.ApplicationLanguage);
            }
        }

        /// <summary>
        /// コンパイルされたdllのバージョンと、第1階層で使用されるバージョンの照合を行います。
        /// </summary>
        /// <returns>false=バージョンが違う</returns>
        private static bool checkDllVersion()
        {
            // Both DLLs are always checked so one call reports any mismatch; the result is false
            // if either differs.
            bool bResult = true;
            FileVersionInfo tStruct;
            string tFullPath = Application.StartupPath;

            //plk_j1.dllのバージョン照合
            tStruct = FileVersionInfo.GetVersionInfo(Path.Combine(tFullPath, "plk_j1.dll"));
            if (Program.DllVersion != tStruct.FileVersion.ToString())
            {
                bResult = false;
            }

            //DragDropController.dllのバージョン照合
            tStruct = FileVersionInfo.GetVersionInfo(Path.Combine(tFullPath, "DragDropController.dll"));
            if (Program.DragDropControllerVersion != tStruct.FileVersion.ToString())
            {
                bResult = false;
            }

            return bResult;
        }
    }
}
