/*
 * Gathers shared helpers: turning byte buffers into integers, a process-wide ID counter, a
 * UserControl base for file thumbnails, and scaling between DXF, PLK and drawing coordinates. The
 * thumbnail's label handlers pass mouse events on as if they hit the control itself, and report
 * selection through mSelectChanged. Each thumbnailed file can have a note text file beside it,
 * named by getNoteName. Delete and rename carry that note along with the file, then ask the parent
 * Main form to reload the folder. Every Unit conversion goes through the two scale constants.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using SOLNEVEX.Other;
using SOLNEVEX.Properties;

namespace SOLNEVEX.Data
{
	/// <summary>
	/// Big to Little
	/// </summary>
	public class ByteOrder
	{
		/// <summary>
		/// Big to Little
		/// </summary>
		public static short LittleToBigSht(byte[] pBuf)
		{
			short		pRet = 0;
			// Reverses the caller's array in place, so the buffer is left swapped and a second
			// call on it reads the original order. It needs at least two bytes. Example: {0x01,
			// 0x02} becomes {0x02, 0x01}, which a little-endian host reads as 0x0102 = 258.
			Array.Reverse( pBuf, 0, 2 );
			pRet = BitConverter.ToInt16( pBuf, 0 );
			return pRet;
		}
		/// <summary>
		/// Big to Little
		/// </summary>
		public static ushort LittleToBigUSht(byte[] pBuf)
		{
			ushort		pRet = 0;
			// Same in-place swap of the first two bytes as the signed version, read back as
			// unsigned, so {0xFF, 0xFE} gives 0xFFFE = 65534 on a little-endian host.
			Array.Reverse( pBuf, 0, 2 );
			pRet = BitConverter.ToUInt16( pBuf, 0 );
			return pRet;
		}
		/// <summary>
		/// Big to Little
		/// </summary>
		public static int LittleToBigInt(byte[] pBuf)
		{
			int		pRet = 0;
			// Swaps the first four bytes in place, so {0x00, 0x00, 0x01, 0x00} becomes {0x00,
			// 0x01, 0x00, 0x00}, read as 256 on a little-endian host.
			Array.Reverse( pBuf, 0, 4 );
			pRet = BitConverter.ToInt32( pBuf, 0 );
			return pRet;
		}
		/// <summary>
		/// Big to Little
		/// </summary>
		public static uint LittleToBigUInt(byte[] pBuf)
		{
			uint		pRet = 0;
			// Four-byte in-place swap read as unsigned; the caller's buffer stays reversed after
			// the call.
			Array.Reverse( pBuf, 0, 4 );
			pRet = BitConverter.ToUInt32( pBuf, 0 );
			return pRet;
		}
	}

	/// <summary>
	/// Reads from offset 0 in the host's own byte order without touching the buffer, unlike
	/// ByteOrder, which reverses the bytes first.
	/// </summary>
	public class EDataByteOrder
	{
		public static short BigToBigSht(byte[] pBuf)
		{
			short		pRet = 0;
			pRet = BitConverter.ToInt16( pBuf, 0 );
			return pRet;
		}
		public static ushort BigToBigUSht(byte[] pBuf)
		{
			ushort		pRet = 0;
			pRet = BitConverter.ToUInt16( pBuf, 0 );
			return pRet;
		}
		public static int BigToBigInt(byte[] pBuf)
		{
			int		pRet = 0;
			pRet = BitConverter.ToInt32( pBuf, 0 );
			return pRet;
		}
		public static uint BigToBigUInt(byte[] pBuf)
		{
			uint		pRet = 0;
			pRet = BitConverter.ToUInt32( pBuf, 0 );
			return pRet;
		}
	}
	/// <summary>
	/// 識別ID作成クラス
	/// </summary>
	public static class IDMaker
	{
		/// <summary>
		/// 識別ID取得
		/// </summary>
		/// <returns></returns>
		public static int GetID()
		{
			// Post-increment hands out the current value and then advances it: the first call
			// returns 1, the next 2. Because the counter is static, the sequence is shared by
			// every caller in the process.
			return mUniqID++;
		}

		public static int GetOrgID()
		{
			return 0;
		}
		/// <summary>
		/// Starting at 1 keeps GetID results apart from the 0 that GetOrgID returns.
		/// </summary>
		private static int mUniqID = 1;
	}
/// <summary>
/// サムネイル関連
/// </summary>
	public class Thumbnail : UserControl
	{
		/// <summary>
		/// 戻り値
		/// </summary>
		public enum ReadRet : int
		{
			/// <summary>
			/// readNote and saveNote hand back only OK or NG, cast to int.
			/// </summary>
			OK =	0,
			NG =	-1,
			CANCEL = -2,
			FILE_EXT = -1000,
			FILE_OPEN = -1001,
			FILE_SIZE = -1002
		}
		/// <summary>
		/// 切り替え通知
		/// </summary>
		/// <param name="pID"></param>
		public delegate void SelectChanged(int pID);

		/// <summary>
		/// Delete and rename treat this as a bare file name: they prefix it, or the note name built
		/// from it, with the folder cut from mFilePathName.
		/// </summary>
		public string mFullFileName;

		/// <summary>
		/// Full path of the file; its folder is taken as everything up to and including the last
		/// separator.
		/// </summary>
		protected string mFilePathName;
		protected PictureBox mDrawArea;
		protected ToolStrip mClickMenu;
		protected ToolStripButton mClickMenuMemo;
		protected ToolStripButton mClickMenuEdit;
		protected ToolStripButton mClickMenuDelete;
		protected ToolStripButton mClickMenuRename;
		protected ToolStripButton mClickMenuPatInfo;

		protected Label mCSafeFileName;
		protected Label mCTitleNote;
		protected Label mCNote;

		protected int mID = 0;

		protected string mNote;		// メモの表示文字

		/// <summary>
		/// Called with mID when a left or right button goes down on a child label; null means
		/// nobody is notified.
		/// </summary>
		public SelectChanged mSelectChanged = null;
		public Thumbnail()
		{
			// The handler disposes each child control and menu button and then nulls it, so a
			// repeated run skips what is already released.
			Disposed += new EventHandler(Thumbnail_Disposed);
		}
		private void Thumbnail_Disposed(object sender, System.EventArgs e)
		{
			if (null != mDrawArea)
			{
				mDrawArea.Dispose();
				mDrawArea = null;
			}
			if (null != mClickMenu)
			{
				mClickMenu.Dispose();
				mClickMenu = null;
			}
			if (null != mClickMenuMemo)
			{
				mClickMenuMemo.Dispose();
				mClickMenuMemo = null;
			}
			if (null != mClickMenuEdit)
			{
				mClickMenuEdit.Dispose();
				mClickMenuEdit = null;
			}
			if (null != mClickMenuDelete)
			{
				mClickMenuDelete.Dispose();
				mClickMenuDelete = null;
			}
			if (null != mClickMenuRename)
			{
				mClickMenuRename.Dispose();
				mClickMenuRename = null;
			}
			if (null != mClickMenuPatInfo)
			{
				mClickMenuPatInfo.Dispose();
				mClickMenuPatInfo = null;
			}
		}
		/// <summary>
		/// サムネールメニュー表示切り替え
		/// </summary>
		/// <param name="pIsSelected"></param>
		public void ShowThumbnailMenu(bool pIsSelected)
		{
			// mClickMenu must already exist. Selection shows the menu strip above the other
			// children and darkens the background; deselection hides it and restores the normal
			// color.
			if( pIsSelected )
			{
				mClickMenu.Visible = true;
				mClickMenu.BringToFront();
				BackColor = System.Drawing.SystemColors.ControlDark;
			}
			else
			{
				mClickMenu.Visible = false;
				BackColor = SystemColors.Control;
			}
		}
		/// <summary>
		/// IDプロパティ
		/// </summary>
		public int ID
		{
			get{ return mID; }
		}
		/// <summary>
		/// ファイル名プロパティ
		/// </summary>
		public string FileName
		{
			get{ return mFilePathName; }
		}
		/// <summary>
		/// クリックイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void click(object sender, EventArgs e)
		{
			// Empty, so label clicks routed through mCLabelCommon_Click have no effect.
			return;
		}
		/// <summary>
		/// クリックイベントラベル
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void mCLabelCommon_Click(object sender, EventArgs e)
		{
			click(sender, e);
		}
		/// <summary>
		/// ラベルマウスダウンイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void mCLabelCommon_MouseDown(object sender, MouseEventArgs e)
		{
			// The middle and extra buttons are ignored, so only left or right presses select.
			if (	MouseButtons.Left == e.Button ||
					MouseButtons.Right == e.Button )
			{
				// Adds the sender's Location to move the point into thumbnail coordinates: a press
				// at (5,3) in a label placed at (10,40) is raised as (15,43).
				Point		pLocate = ((Control)sender).Location;

				MouseEventArgs		pArg = new MouseEventArgs(
											e.Button,
											e.Clicks,
											e.X + pLocate.X,
											e.Y + pLocate.Y,
											e.Delta);
				// Only events from other controls are passed on, and MouseDown is raised before
				// listeners hear of the selection.
				if( !(sender.Equals(this)) )
				{
					OnMouseDown(pArg);
					if( null != mSelectChanged )
					{
						mSelectChanged(mID);
					}
				}
			}
		}
		/// <summary>
		/// ラベルマウス移動イベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void mCLabelCommon_MouseMove(object sender, MouseEventArgs e)
		{
			// Same offset translation as mouse-down, but with no button filter and no selection
			// notice.
			Point		pLocate = ((Control)sender).Location;

			MouseEventArgs		pArg = new MouseEventArgs(
											e.Button,
											e.Clicks,
											e.X + pLocate.X,
											e.Y + pLocate.Y,
											e.Delta);
			if( !(sender.Equals(this)) )
			{
				OnMouseMove(pArg);
			}
		}
		/// <summary>
		/// ラベルマウスアップイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void mCLabelCommon_MouseUp(object sender, MouseEventArgs e)
		{
			Point		pLocate = ((Control)sender).Location;

			MouseEventArgs		pArg = new MouseEventArgs(
											e.Button,
											e.Clicks,
											e.X + pLocate.X,
											e.Y + pLocate.Y,
											e.Delta);
			if( !(sender.Equals(this)) )
			{
				OnMouseUp(pArg);
			}
		}
		/// <summary>
		/// メモ入力ボックスの呼び出し
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void mInputNote_Click(object sender, EventArgs e)
		{
			// The dialog opens with the current note. Only OK with changed text rewrites the note
			// file and the label, and the note path is derived from mFilePathName.
			Window.InputNote		pInputNoteForm = new Window.InputNote(mNote);
			DialogResult			pRet;

			pRet = pInputNoteForm.ShowDialog();
			if( DialogResult.OK == pRet )
			{
				if( pInputNoteForm.Note != mNote )
				{
					// メモの変更
					mNote = pInputNoteForm.Note;
					saveNote(mFilePathName, mNote);
					mCNote.Text = mNote;
				}
			}
		}
		/// <summary>
		/// ファイルの削除（ゴミ箱への移動）
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void mClickMenuDelete_Click(object sender, EventArgs e)
		{
			Shell32.SHFILEOPSTRUCT		pSHFile;

			pSHFile = new Shell32.SHFILEOPSTRUCT();
			pSHFile.hwnd = this.Handle;
			pSHFile.wFunc = Shell32.FOFunc.FO_DELETE;
			// SHFileOperation takes a list of names ended by two null characters. FOF_ALLOWUNDO
			// sends the file to the Recycle Bin instead of erasing it.
			pSHFile.pFrom = mFilePathName + "\0\0";
			pSHFile.pTo = null;
			pSHFile.fFlags = Shell32.FOFlags.FOF_ALLOWUNDO;
			pSHFile.fAnyOperationsAborted = true;
			pSHFile.hNameMappings = IntPtr.Zero;
			pSHFile.lpszProgressTitle = "";

			int pRet = Shell32.SHFileOperation(ref pSHFile);
			// A nonzero result, or an operation the user declined in the shell dialog, keeps the
			// note and skips the tree refresh.
			if( 0 != pRet || pSHFile.fAnyOperationsAborted )
			{
				return;
			}
			// The note is located from the bare file name, joined below to the file's folder.
			string		pNoteName = getNoteName(mFullFileName);
			string		pFolder;
			
			// The folder keeps its trailing separator, so a file name can be appended directly.
			// For "C:\a\b.ptj" it gives "C:\a\".
			pFolder = mFilePathName.Substring(0, mFilePathName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
			pNoteName = pFolder + pNoteName;
			if( File.Exists(pNoteName) )
			{
				FileInfo		pNoteFile = new FileInfo(pNoteName);
				// The read-only flag is cleared first because deleting a read-only file throws.
				if( (pNoteFile.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly )
				{
					pNoteFile.Attributes = FileAttributes.Normal;
				}
				pNoteFile.Delete();
			}

			// ParentForm must be a Main, or the cast throws. The tree node is marked selected,
			// then the folder is reloaded so the deleted thumbnail disappears.
			Main		pMain = (Main)ParentForm;
			pMain.TreeView.setImageSelectNode( Tree.TreeViewEx.NodeState.Select);
			pMain.mTreeView_SelectedNode(pFolder);
		}
		/// <summary>
		/// ファイルのリネーム
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void mClickMenuRename_Click(object sender, EventArgs e)
		{
			// The rename dialog opens with the current bare name; an unchanged name or a cancel
			// does nothing.
			Window.ReNameBox	pReName = new Window.ReNameBox(mFullFileName);
			DialogResult		pRet;

			pRet = pReName.ShowDialog();
			string		pFolder;
			
			pFolder = mFilePathName.Substring(0, mFilePathName.LastIndexOf(Path.DirectorySeparatorChar) + 1);

			if( DialogResult.OK == pRet )
			{
				if( pReName.boxName != mFullFileName )
				{
					char[]	pStrs = Path.GetInvalidFileNameChars();
					// Rejecting invalid file-name characters, separators included, keeps the new
					// name inside the same folder.
					if( 0 <= pReName.boxName.IndexOfAny(pStrs) )
					{
						MessageBox.Show(Resources.Text_Msg_Error008, "SOLNEVEX", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					try
					{
						string		pPathName = pFolder + pReName.boxName;
						// An existing file of the new name stops the rename before anything is
						// moved.
						if (File.Exists(pPathName))
						{
							MessageBox.Show(Resources.Text_Msg_Error025, "SOLNEVEX", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}
						// A stale note already named for the new file is removed first, because
						// File.Move below throws when its destination exists.
						string		pNoteName = getNoteName(pReName.boxName);
						if( File.Exists(pFolder + pNoteName) )
						{
							FileInfo		pNoteFile = new FileInfo(pFolder + pNoteName);
							if( ((int)(pNoteFile.Attributes) & (int)(FileAttributes.ReadOnly)) == (int)(FileAttributes.ReadOnly) )
							{
								pNoteFile.Attributes = FileAttributes.Normal;
							}
							pNoteFile.Delete();
						}

						// The file is moved first and its note after it. Any exception in the
						// block shows the same error message and skips the folder reload.
						File.Move(mFilePathName, pPathName);
						string		pOldNote = getNoteName(mFullFileName);
						if( File.Exists(pFolder + pOldNote) )
						{
							File.Move(pFolder + pOldNote,pFolder + pNoteName);
						}
					}
					catch
					{
						MessageBox.Show(Resources.Text_Msg_Error008, "SOLNEVEX", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					Main		pMain = (Main)ParentForm;
					pMain.mTreeView_SelectedNode(pFolder);
				}
			}
		}
		/// <summary>
		/// パターン編集対象
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void mClickMenuEditPattern_Click(object sender, EventArgs e)
		{
			Main		pMain = (Main)ParentForm;
			// The extension is compared in upper case, so ".ptj" and ".PTJ" both open the pattern
			// editor; any other extension is ignored.
			if( ".PTJ" == Path.GetExtension(mFilePathName).ToUpper() )
			{
				pMain.runPTNJX(mFilePathName);
			}
		}
		/// <summary>
		/// パターンサムネイル
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void mCLabelCommonPat_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Only a left double-click opens the editor.
			if (System.Windows.Forms.MouseButtons.Left == e.Button)
			{
				mClickMenuEditPattern_Click(sender, new EventArgs());
			}
		}
		/// <summary>
		/// DXF編集編集対象
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void mClickMenuEditDXF_Click(object sender, EventArgs e)
		{
			Main		pMain = (Main)ParentForm;
			// Unlike the pattern handler, no extension is checked before the path is handed to the
			// converter.
			pMain.runDXFConverterJ(mFilePathName);
		}
		/// <summary>
		/// DXFサムネイル
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void mCLabelCommonDXF_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (System.Windows.Forms.MouseButtons.Left == e.Button)
			{
				mClickMenuEditDXF_Click(sender, new EventArgs());
			}
		}
		/// <summary>
		/// 補足メモの読み込み
		/// </summary>
		/// <param name="pFileName"></param>
		/// <returns></returns>
		protected int readNote(string pFileName, ref string pReadData)
		{
			// The result is NG when no note exists and OK after a successful read; pReadData stays
			// "" unless the read succeeds. pFileName should carry its folder, since the note path
			// is built from it.
			int		pRet = (int)ReadRet.NG;
			pReadData = "";

			string		pNoteName = "";

			pNoteName = getNoteName(pFileName);

			if( File.Exists(pNoteName) )
			{
				pRet = (int)ReadRet.OK;
				// The reader opens outside the try, so a failure to open throws to the caller
				// rather than returning NG.
				StreamReader		pFp = new StreamReader( pNoteName );
				try
				{
					pReadData = pFp.ReadToEnd();
				}
				catch(Exception)
				{
					pRet = (int)ReadRet.NG;
					return pRet;
				}
				finally
				{
					pFp.Close();
					pFp.Dispose();
				}
				pRet = (int)ReadRet.OK;
			}
			return pRet;
		}
		/// <summary>
		/// メモ情報保存
		/// </summary>
		/// <returns></returns>
		private int saveNote(string pFileName, string pSaveData)
		{
			int		pRet = (int)ReadRet.NG;
			string		pNoteName = "";
			
			pNoteName = getNoteName(pFileName);

			pRet = (int)ReadRet.OK;
			// StreamWriter creates the note or overwrites it. Opening it sits outside the try, so
			// an open failure throws instead of returning NG.
			StreamWriter		pFp = new StreamWriter( pNoteName );
			try
			{
				pFp.Write( pSaveData );
			}
			catch(Exception)
			{
				pRet = (int)ReadRet.NG;
				return pRet;
			}
			finally
			{
				pFp.Close();
				pFp.Dispose();
			}
			pRet = (int)ReadRet.OK;
			return pRet;
		}
		/// <summary>
		/// フルパス指定で、メモのファイル名を返す
		/// </summary>
		/// <param name="pFullFileName"></param>
		/// <returns></returns>
		public static string getNoteName(string pFullFileName)
		{
			string		pRet = "";

			// The extension without its dot, an underscore and the base name are joined in the
			// same folder: "C:\a\b.ptj" gives "C:\a\ptj_b.txt". A name with no extension gives
			// "_b.txt", and a bare name gives just "ptj_b.txt".
			pRet = Path.Combine(
						Path.GetDirectoryName(pFullFileName),
						Path.GetExtension(pFullFileName).Replace(".", "") + "_"
						+ Path.GetFileNameWithoutExtension(pFullFileName) + ".txt");
			return pRet;
		}
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// Thumbnail
			// 
			this.Name = "Thumbnail";
			this.Load += new System.EventHandler(this.Thumbnail_Load);
			this.ResumeLayout(false);

		}

		private void Thumbnail_Load(object sender, EventArgs e)
		{

		}
	}

/// <summary>
/// 単位変換
/// </summary>
	public class Unit
	{
		/// <summary>
		/// A DXF unit is 4 drawing units or 10 PLK units, so DXF (1,2) maps to PLK (10,20) and to
		/// drawing (4,8).
		/// </summary>
		public const float DrawRatioF = 4.0f;
		public const float PlkRatioF = 10.0f;

		// 角度値ラジアン
		public static float Radians(float pAngle)
		{
			// Degrees to radians: 90 gives π/2 ≈ 1.5708.
			return (float)(Math.PI * pAngle / 180);
		}
		public static float Degrees(float pRadian)
		{
			return (float)(pRadian * 180.0f / Math.PI);
		}
		public static float Atan(float pX, float pY)
		{
			// Returns the angle of (pX, pY) from the +X axis in the range 0 to 2π, with x first,
			// unlike Math.Atan2. The origin maps to 0.
			float		pAbsX = 0;
			float		pAbsY = 0;
			float		pRadian = 0;

			if( 0.0f == pX && 0.0f == pY )
			{
				pRadian = 0;
			}
			else if( 0.0f < pX && 0.0f == pY )
			{
				pRadian = 0;
			}
			else if( 0.0f == pX && 0.0f < pY )
			{
				pRadian = (float)(Math.PI / 2);
			}
			else if( pX < 0.0f && 0.0f == pY )
			{
				pRadian = (float)(Math.PI);
			}
			else if( 0.0f == pX && pY < 0.0f )
			{
				pRadian = (float)(Math.PI * 3.0f / 2.0f);
			}
			else
			{
				pAbsX = Math.Abs(pX);
				pAbsY = Math.Abs(pY);
				
				if( 0.0f < pX && 0.0f < pY )
				{
					pRadian = (float)(Math.Atan(pAbsY / pAbsX));
				}
				else if( pX < 0.0f && 0.0f < pY )
				{
					pRadian = (float)(Math.PI - Math.Atan(pAbsY / pAbsX));
				}
				else if( pX < 0.0f && pY < 0.0f )
				{
					// Third quadrant: (-1,-1) gives π + π/4 = 5π/4 ≈ 3.927.
					pRadian = (float)(Math.PI + Math.Atan(pAbsY / pAbsX));
				}
				else
				{
					// Only x > 0, y < 0 remains here: (1,-1) gives 2π − π/4 = 7π/4 ≈ 5.498.
					pRadian = (float)(Math.PI * 2.0f - Math.Atan(pAbsY / pAbsX));
				}
			}
			return pRadian;
		}
		public static PointF DXFToPLK(Data.Dxf.DxfPoint pPoint)
		{
			PointF		pRet = new PointF()
			{
				X = pPoint.X * PlkRatioF,
				Y = pPoint.Y * PlkRatioF
			};
			return pRet;
		}
		public static PointF DXFToDraw(Data.Dxf.DxfPoint pPoint)
		{
			PointF		pRet = new PointF()
			{
				X = pPoint.X * DrawRatioF,
				Y = pPoint.Y * DrawRatioF
			};
			return pRet;
		}
		public static Data.Dxf.DxfPoint PLKToDXF(PointF pPoint)
		{
			Data.Dxf.DxfPoint		pRet = new Data.Dxf.DxfPoint()
			{
				X = pPoint.X / PlkRatioF,
				Y = pPoint.Y / PlkRatioF
			};
			return pRet;
		}
		public static PointF PLKToDraw(PointF pPoint)
		{
			PointF		pRet = new PointF()
			{
				X = pPoint.X / PlkRatioF * DrawRatioF,
				Y = pPoint.Y / PlkRatioF * DrawRatioF
			};
			return pRet;
		}
		public static SizeF PLKToDraw(SizeF pSize)
		{
			SizeF		pRet = new SizeF(pSize.Width / PlkRatioF * DrawRatioF, pSize.Height / PlkRatioF * DrawRatioF);
			return pRet;
		}
		public static PointF DrawToPLK(PointF pPoint)
		{
			PointF		pRet = new PointF()
			{
				X = pPoint.X * PlkRatioF / DrawRatioF,
				Y = pPoint.Y * PlkRatioF / DrawRatioF
			};
			return pRet;
		}
		public static Data.Dxf.DxfPoint DrawToDXF(PointF pPoint)
		{
			Data.Dxf.DxfPoint		pRet = new Data.Dxf.DxfPoint()
			{
				X = pPoint.X / DrawRatioF,
				Y = pPoint.Y / DrawRatioF
			};
			return pRet;
		}
	}
}
