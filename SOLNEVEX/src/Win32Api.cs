/*
 * Wraps a few user32 and comctl32 calls: drag-image tracking for image lists, redraw suspension
 * for a window, and caption flashing. StopDrawing and StartDrawing share one static counter, so
 * nested suspend/resume pairs turn redrawing off at the first StopDrawing and back on only at the
 * matching last StartDrawing.
 */
using System;
using System.Runtime.InteropServices;

//WINAPIを置き換えて関数を再定義したクラスを作成する
namespace SOLNEVEX
{
    public static class Win32Api
    {
        #region 定数

        public const int WM_SETREDRAW = 0x000B;
        public const int Win32False = 0;
        public const int Win32True = 1;

        public const int SRCCOPY = 13369376;

        #endregion

        #region 構造体

        /// <summary>
        /// Sequential layout keeps the fields in the order FlashWindowEx reads them, and DoFlash
        /// sets cbSize from this layout's marshalled size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FlashWInfo
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        #endregion

        #region ImageList - DLL Imports

        [DllImport("comctl32.dll")]
        public static extern bool ImageList_BeginDrag(
            IntPtr himlTrack,
            Int32 iTrack,
            Int32 dxHotspot,
            Int32 dyHotspot);

        [DllImport("comctl32.dll")]
        public static extern bool ImageList_DragEnter(
            IntPtr hwndLock,
            Int32 x,
            Int32 y);

        [DllImport("comctl32.dll")]
        public static extern bool ImageList_DragLeave(
                              IntPtr hwndLock);

        [DllImport("comctl32.dll")]
        public static extern bool ImageList_DragMove(
                                    Int32 x,
                                    Int32 y);

        [DllImport("comctl32.dll")]
        public static extern void ImageList_EndDrag();

        #endregion

        #region User32 - DLL Imports

        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, Int32 wParam, Int32 lParam);

        [DllImport("user32.dll")]
        private static extern int FlashWindowEx(ref FlashWInfo pwfi);

        #endregion

        #region 変数

        /// <summary>
        /// Number of StopDrawing calls not yet matched by StartDrawing; it is one static value
        /// shared by every window handle passed in.
        /// </summary>
        private static int mRequestCount = 0;

        #endregion

        #region 定数(点滅)

        public const UInt32 FLASHW_STOP = 0;           // 点滅を止め、デフォルト状態に戻す
        public const UInt32 FLASHW_CAPTION = 1;        // キャプションを点滅させる
        public const UInt32 FLASHW_TRAY = 2;           // タスクバー ボタンを点滅させる
        /// <summary>
        /// FLASHW_ALL is FLASHW_CAPTION | FLASHW_TRAY (1 | 2 = 3).
        /// </summary>
        public const UInt32 FLASHW_ALL = 3;            // キャプションとタスクバー ボタンを共に点滅
        public const UInt32 FLASHW_TIMER = 4;          // ウィンドウを点滅
        public const UInt32 FLASHW_TIMERNOFG = 12;     // フォア グラウンドになるまで点滅

        #endregion

        #region 描画関係

        public static void StartDrawing(IntPtr hWnd)
        {
            // Example: two StopDrawing calls leave the count at 2; the first StartDrawing brings
            // it to 1 and sends nothing, and the second brings it to 0 and turns redrawing back
            // on. An extra StartDrawing at count 0 is clamped back to 0 and sends the enable
            // message again.
            mRequestCount -= 1;

            if (mRequestCount < 0)
            {
                mRequestCount = 0;
            }

            if (mRequestCount == 0)
            {
                SendMessage(hWnd, WM_SETREDRAW, Win32True, 0);
            }

            return;
        }

        public static void StopDrawing(IntPtr hWnd)
        {
            // Only the outermost of nested calls, seen as count 0, sends the disable message;
            // later calls just raise the count.
            if (mRequestCount == 0)
            {
                SendMessage(hWnd, WM_SETREDRAW, Win32False, 0);
            }

            mRequestCount += 1;

            return;
        }

        /// <summary>
        /// ウィンドウのキャプションの点滅を行います。
        /// </summary>
        public static void DoFlash(IntPtr hWnd)
        {
            //Flashの為の構造体用意
            FlashWInfo tInfo = new FlashWInfo();

            // FlashWindowEx requires cbSize to equal the structure's size, so it is taken from
            // Marshal.SizeOf of this layout.
            tInfo.cbSize = Convert.ToUInt32(Marshal.SizeOf(tInfo));
            tInfo.hwnd   = hWnd;
            tInfo.dwFlags = Win32Api.FLASHW_CAPTION;
            // Flashes the caption three times; a dwTimeout of 0 uses the default cursor blink rate
            // as the flash interval.
            tInfo.uCount = 3;
            tInfo.dwTimeout = 0;

            //構造体を渡してFlash処理を行う。
            Win32Api.FlashWindowEx(ref tInfo);

            return;
        }
        #endregion

    }
}
