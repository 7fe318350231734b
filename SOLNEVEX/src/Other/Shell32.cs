/*
 * Declares the Shell32 entry points, structure and constants that let managed code run a shell
 * file operation (move, copy, delete or rename) or open an object's property sheet. A caller fills
 * SHFILEOPSTRUCT with an FOFunc code and FOFlags bits, then passes it by reference to
 * SHFileOperation. SHObjectProperties takes one of the SHOP_ values to say what kind of name it is
 * given.
 */
using System;
using System.Runtime.InteropServices;

namespace SOLNEVEX.Other
{
    public class Shell32
    {
        #region enum

        /// <summary>
        /// These are consecutive codes (1 to 4), not bits, so exactly one of them goes into wFunc
        /// per call.
        /// </summary>
        public enum FOFunc : UInt32
        {
            FO_MOVE = 0x0001,
            FO_COPY = 0x0002,
            FO_DELETE = 0x0003,
            FO_RENAME = 0x0004,
        }

        /// <summary>
        /// Each value is a single bit, so several are joined with bitwise OR into fFlags; for
        /// example FOF_SILENT | FOF_NOCONFIRMATION is 0x0004 | 0x0010 = 0x0014.
        /// </summary>
        public enum FOFlags : UInt16
        {
            FOF_MULTIDESTFILES = 0x0001,
            FOF_CONFIRMMOUSE = 0x0002,
            FOF_SILENT = 0x0004,
            FOF_RENAMEONCOLLISION = 0x0008,
            FOF_NOCONFIRMATION = 0x0010,
            FOF_WANTMAPPINGHANDLE = 0x0020,
            FOF_ALLOWUNDO = 0x0040,
            FOF_FILESONLY = 0x0080,
            FOF_SIMPLEPROGRESS = 0x0100,
            FOF_NOCONFIRMMKDIR = 0x0200,
            FOF_NOERRORUI = 0x0400,
            FOF_NOCOPYSECURITYATTRIBS = 0x0800,
            FOF_NORECURSION = 0x1000,
            FOF_NO_CONNECTED_ELEMENTS = 0x2000,
            FOF_WANTNUKEWARNING = 0x4000,
            FOF_NORECURSEREPARSE = 0x8000,
        }

        #endregion

        #region 構造体

        public struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            public FOFunc wFunc;
            /// <summary>
            /// pFrom and pTo are passed as wide-character string pointers; SHFileOperation reads
            /// each one as a list of paths separated by null characters and ending with an extra
            /// null, so even a single path needs a trailing '\0' added by the caller.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pFrom;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pTo;
            public FOFlags fFlags;
            /// <summary>
            /// SHFileOperation writes this back when the user cancels part of the operation, which
            /// is one reason the structure is passed by ref.
            /// </summary>
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpszProgressTitle;
        }

        #endregion

        #region 定数

        public const UInt32 SHOP_PRINTERNAME = 0x00000001; // pszObjectName is a pointer to the printer name
        public const UInt32 SHOP_FILEPATH    = 0x00000002; // pszObjectName is a pointer to the file path
        public const UInt32 SHOP_VOLUMEGUID  = 0x00000004; // pszObjectName is a pointer to the volume GUID

        #endregion

        #region Shell32 - DLL

        /// <summary>
        /// 指定したファイルやフォルダ、印刷オブジェクトのプロパティを表示します。
        /// </summary>
        /// <param name="hwnd">ウィンドウハンドル</param>
        /// <param name="shopObjectType">対象オブジェクトの種類</param>
        /// <param name="pszObjectName">対象のファイルパス</param>
        /// <param name="pszPropertyPage">表示する位置情報</param>
        /// <returns>フラグ</returns>
        [DllImport("Shell32.dll")]
        public static extern bool SHObjectProperties(IntPtr hwnd, UInt32 shopObjectType, [MarshalAs(UnmanagedType.LPWStr)] string pszObjectName, [MarshalAs(UnmanagedType.LPWStr)] string pszPropertyPage);

        [DllImport("Shell32.dll", CharSet = CharSet.Unicode)]
        public static extern int SHFileOperation(ref SHFILEOPSTRUCT lpFileOp);

        #endregion
    }
}
