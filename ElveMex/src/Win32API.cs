using System;
using System.Runtime.InteropServices;

namespace ElveMex
{
	/// <summary>
	/// キー状態
	/// </summary>
	public enum KeyState
		{
    		/// <summary>
    		/// 左クリック
    		/// </summary>
    		MouseLeft = 1,
    		/// <summary>
    		/// 右クリック
    		/// </summary>
    		MouseRight = 2,
    		/// <summary>
    		/// シフトキー
    		/// </summary>
    		Shift = 4,
    		/// <summary>
    		/// コントロールキー
    		/// </summary>
    		Ctrl = 8,
    		/// <summary>
    		/// センターキー
    		/// </summary>
    		MouseCenter = 16,
    		/// <summary>
    		/// 代替キー
    		/// </summary>
    		Alt = 32
		}
	/// <summary>
	/// Win32API処理
	/// </summary>
	public static class Win32API
	{
	    /// <summary>
	    /// アイテムインデックスのドラック実行
	    /// </summary>
	    /// <param name="himlTrack">アイテムイメージをストックしているイメージリストのハンドル</param>
	    /// <param name="iTrack">ドラッグさせるアイテムインデックス</param>
	    /// <param name="dxHotspot">ドラッグ方向程</param>
	    /// <param name="dyHotspot">ドラッグ方向高さ</param>
	    /// <returns>成功:true/失敗:false</returns>
		[DllImport("comctl32.dll")]
		public static extern bool ImageList_BeginDrag(IntPtr himlTrack, int iTrack, int dxHotspot, int dyHotspot);

		/// <summary>
		/// アイテムをウィンドウの非クライアント領域上でドラッグ開始
		/// </summary>
		/// <param name="hwndLock">ドラッグアンドドロップを実行するウィンドウのハンドル（非クライアント領域上での移動を許可するウィンドウのハンドル）</param>
		/// <param name="x">ドラッグアンドドロップ操作に使用するオブジェクトのイメージの左端からマウスカーソルまでのオフセット。正の値は左端からの距離を表す</param>
		/// <param name="y">ドラッグアンドドロップ操作に使用するオブジェクトのイメージの上端からマウスカーソルまでのオフセット。正の値は上端からの距離を表す</param>
		/// <returns>成功:true/失敗:false</returns>
		[DllImport("comctl32.dll")]
		public static extern bool ImageList_DragEnter(IntPtr hwndLock, int x, int y);

		/// <summary>
		/// ドラッグ中の画像を削除する
		/// </summary>
		/// <param name="hwndLock">ImageList_DragEnter関数で使用したウィンドウのハンドル</param>
		/// <returns>成功:true/失敗:false</returns>
		[DllImport("comctl32.dll")] 
  		public static extern bool ImageList_DragLeave(IntPtr hwndLock);

  		/// <summary>
  		/// ドラッグの移動
  		/// </summary>
  		/// <param name="x">ドラッグアンドドロップ操作に使用する画像のh程</param>
  		/// <param name="y">ドラッグアンドドロップ操作に使用する画像の高さ</param>
		/// <returns>成功:true/失敗:false</returns>
  		[DllImport("comctl32.dll")] 
  		public static extern bool ImageList_DragMove(int x, int y);
  		
  		/// <summary>
  		/// ドラッグアンドドロップ操作の終了
  		/// </summary>
  		[DllImport("comctl32.dll")] 
  		public static extern void ImageList_EndDrag();

  		/// <summary>
  		/// デスクトップウィンドウのハンドルを返す
  		/// </summary>
  		/// <returns>成功:IntPtr/失敗:IntPtr.Zero</returns>
  		[DllImport("user32.dll")] 
  		public static extern IntPtr GetDesktopWindow();
	}
}
