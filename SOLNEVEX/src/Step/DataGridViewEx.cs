/*
 * Lists the .jst and .jtl files directly inside one folder in a grid and lets the user open,
 * rename, delete, cut or copy them. UpdateView builds the rows and reads each file's header for
 * version, model and author. It writes a Kind text into each row, and getExtension later maps that
 * text back to the primary and companion extensions that opening, renaming, deleting and the copy
 * list work from. Opening and deleting go through the Main form given by ParentForm, so that form
 * must be set before those actions run. Cut and copy only record CopyFileInfo entries and a
 * CopyStatus, and raise CopyStatusChanged; no code here moves or pastes the files.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;
using SOLNEVEX.Properties;
using SOLNEVEX.Other;

namespace SOLNEVEX.Step
{
	/// <summary>
	/// A DataGridView that owns its eight columns and event handlers. One instance tracks one
	/// folder, one cut/copy list and the row that was last pressed.
	/// </summary>
	public class DataGridViewEx : DataGridView
	{
		/// <summary>
		/// The folder that UpdateView lists. Every rename, open, delete and copy entry builds its
		/// paths from this folder, so set it before calling UpdateView.
		/// </summary>
		public string DirectoryPath
		{
			set
			{
				this.mDirectoryPath = value;
			}
			get
			{
				return this.mDirectoryPath;
			}
		}

		/// <summary>
		/// Returns the live cut/copy list itself, so callers see later changes to it. It returns
		/// null once the grid has been disposed.
		/// </summary>
		public List<CopyFileInfo> CopyFiles
		{
			get
			{
				return this.mCopyFiles;
			}
		}

		/// <summary>
		/// Records whether Copy, Cut, AddCopy or AddCut last filled CopyFiles. It stays None until
		/// the first cut or copy.
		/// </summary>
		public CopyStatus CopyStatus
		{
			get
			{
				return this.mCopyStatus;
			}
		}

		/// <summary>
		/// Write-only. Every Run method and deleteFiles cast this form to Main, so it must hold a
		/// Main before any of them runs.
		/// </summary>
		public Form ParentForm
		{
			set
			{
				this.mParentForm = value;
			}
		}

		/// <summary>
		/// Raised by changeCopyStatus after the status is stored but before the new entries are
		/// added to CopyFiles.
		/// </summary>
		public event DataGridViewEx.StatusChanged CopyStatusChanged;

		/// <summary>
		/// Builds the columns and wires the handlers first, then limits the listing to two
		/// extensions. Extensions are lower-cased before they are compared, so these entries must
		/// stay lower case.
		/// </summary>
		public DataGridViewEx()
		{
			this.initializeComponent();
			this.mViewFiles = new List<string>
			{
				".jst",
				".jtl"
			};
			this.mDirectoryPath = "";
			this.mBeforeName = "";
			this.mCopyFiles = new List<CopyFileInfo>();
			this.mCopyStatus = CopyStatus.None;
			this.Disposed += this.DataGridViewEx_Disposed;
		}

		/// <summary>
		/// Releases the columns and empties both lists when the grid is disposed. After this,
		/// CopyFiles returns null.
		/// </summary>
		private void DataGridViewEx_Disposed(object sender, EventArgs e)
		{
			this.mImage?.Dispose();
			this.mImage = null;
			this.mName?.Dispose();
			this.mName = null;
			this.mKind?.Dispose();
			this.mKind = null;
			this.mDate?.Dispose();
			this.mDate = null;
			this.mSize?.Dispose();
			this.mSize = null;
			this.mAuthor?.Dispose();
			this.mAuthor = null;
			this.mVersion?.Dispose();
			this.mVersion = null;
			this.mModel?.Dispose();
			this.mModel = null;
			this.tmp?.Dispose();
			this.tmp = null;
			this.mViewFiles?.Clear();
			this.mViewFiles = null;
			this.mCopyFiles?.Clear();
			this.mCopyFiles = null;
			// The parent form is not this grid's to dispose.
			this.mParentForm = null;
		}

		/// <summary>
		/// Rebuilds every row from the files directly inside DirectoryPath. A file is listed only
		/// if its lower-cased extension is .jst or .jtl, its name without the extension has 1 to 12
		/// characters, and it is not hidden. If the folder can't be read, the method returns and
		/// leaves the grid as it was.
		/// </summary>
		public void UpdateView()
		{
			string[] files;
			try
			{
				files = Directory.GetFiles(this.mDirectoryPath);
			}
			catch
			{
				return;
			}
			// Rows are cleared only after the folder has been read. If reading fails, the old list
			// stays on screen. Each row's menu goes with its row.
			foreach (DataGridViewRow oldRow in base.Rows)
			{
				oldRow.ContextMenuStrip?.Dispose();
			}
			base.Rows.Clear();
			foreach (string filePath in files)
			{
				FileInfo fileInfo = new FileInfo(filePath);
				string fileExtension = fileInfo.Extension.ToLower();
				// The name without its extension is the row name. Open, rename and delete rebuild
				// the path as this name + extension.
				string baseName = Path.GetFileNameWithoutExtension(fileInfo.Name);
				if ("" != fileExtension)
				{
					if (this.mViewFiles.Contains(fileExtension))
					{
						if (baseName.Length > 0)
						{
							// The limit of 12 matches the name column's MaxInputLength, so a
							// rename typed into the grid can't produce a name that this filter
							// would drop.
							if (12 >= baseName.Length)
							{
								FileAttributes attributes = File.GetAttributes(filePath);
								if (FileAttributes.Hidden != (attributes & FileAttributes.Hidden))
								{
									// The row is added before the file is opened so that its cells
									// can be filled as values are read. If opening the file fails,
									// the row is removed again.
									base.Rows.Add();
									DataGridViewRow dataGridViewRow = base.Rows[base.Rows.Count - 1];
									// The generic image is the default. The type-specific icon set
									// below replaces it once the file has been opened.
									dataGridViewRow.Cells[this.mImage.Name].Value = Resources.bSET;
									dataGridViewRow.Cells[this.mName.Name].Value = baseName;
									dataGridViewRow.Cells[this.mKind.Name].Value = "";
									dataGridViewRow.Cells[this.mDate.Name].Value = fileInfo.LastWriteTime.ToString("yyyy/MM/dd HH:mm:ss");
									// Size is shown in whole kilobytes of 1024 bytes, truncated.
									// For example, 5000 bytes gives 5000 / 1024 = 4, shown as
									// "4k", and any file under 1024 bytes shows "0k".
									dataGridViewRow.Cells[this.mSize.Name].Value = ((int)(fileInfo.Length / 1024L)).ToString() + "k";
									dataGridViewRow.Cells[this.mAuthor.Name].Value = "";
									FileStream fileStream;
									try
									{
										fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
									}
									catch (IOException)
									{
										// A file that another program holds open is left out, and
										// the rest of the folder is still listed.
										base.Rows.Remove(dataGridViewRow);
										continue;
									}
									// Header fields are read at fixed offsets. If a file is too
									// short, ReadBytes returns fewer bytes and a later index in
									// getAuthor throws. The empty catch below then keeps the row
									// with whatever cells were already filled.
									try
									{
										string value = "";
										Bitmap icon = null;
										BinaryReader reader = new BinaryReader(fileStream);
										byte[] buffer = new byte[1];
										// Only .jtl and .jst files reach this point, because
										// mViewFiles holds just those two extensions.
										if (!(fileExtension == ".jtl"))
										{
											if (fileExtension == ".jst")
											{
												// This literal must equal JStepFileType, and "J SET"
												// below must equal JSetFileType, because
												// getExtension and open_menu match on the Kind cell
												// text.
												dataGridViewRow.Cells[this.mKind.Name].Value = "J STEP";
												icon = Resources.GARVETIX_STEP;
												icon.MakeTransparent(Color.Magenta);
												dataGridViewRow.Cells[this.mImage.Name].Value = icon;
												dataGridViewRow.Cells[this.mVersion.Name].Value = this.getStepVer(reader);
												dataGridViewRow.Cells[this.mModel.Name].Value = "---";
												dataGridViewRow.Cells[this.mAuthor.Name].Value = this.getAuthor(reader, fileExtension);
											}
										}
										else
										{
											dataGridViewRow.Cells[this.mKind.Name].Value = "J SET";
											icon = Resources.GARVETIX_SET;
											icon.MakeTransparent(Color.White);
											dataGridViewRow.Cells[this.mImage.Name].Value = icon;
											// A J SET header holds the version as 16 UTF-8 bytes
											// at offset 16 and the model as 16 bytes at offset 0.
											// Any zero bytes inside those 16 are kept in the
											// decoded text.
											buffer = new byte[JSetLenVer];
											reader.BaseStream.Position = JSetStartVer;
											buffer = reader.ReadBytes(JSetLenVer);
											value = Encoding.UTF8.GetString(buffer);
											dataGridViewRow.Cells[this.mVersion.Name].Value = value;
											buffer = new byte[JSetLenKisyu];
											reader.BaseStream.Position = JSetStartKisyu;
											buffer = reader.ReadBytes(JSetLenKisyu);
											value = Encoding.UTF8.GetString(buffer);
											dataGridViewRow.Cells[this.mModel.Name].Value = value;
											dataGridViewRow.Cells[this.mAuthor.Name].Value = this.getAuthor(reader, fileExtension);
										}
									}
									catch (Exception)
									{
									}
									finally
									{
										fileStream.Close();
										fileStream.Dispose();
									}
									// Each listed row gets its own new menu. The loop at the top
									// of the next UpdateView disposes it.
									dataGridViewRow.ContextMenuStrip = this.makeRClickMenu();
									dataGridViewRow.MinimumHeight = 2;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Starts the program that Main has configured for E STEP files, passing the quoted file
		/// path as its one argument and using that program's folder as the working directory. If
		/// the program file is missing, passEStep_menu(0) is called and the path is checked again;
		/// if it is still missing, the method returns without a message. If the start fails, the
		/// Error023 message is shown instead of an exception. The other five Run methods follow the
		/// same steps with their own path and pass method.
		/// </summary>
		public void RunEStep(string pFileName)
		{
			Main main = (Main)this.mParentForm;
			if (!File.Exists(main.FullFnameEStep))
			{
				main.passEStep_menu(0);
				if (!File.Exists(main.FullFnameEStep))
				{
					return;
				}
			}
			try
			{
				Process process = new Process();
				process.StartInfo.FileName = main.FullFnameEStep;
				// The quotes keep a path that contains spaces as a single argument.
				process.StartInfo.Arguments = "\"" + pFileName + "\"";
				process.StartInfo.WorkingDirectory = Path.GetDirectoryName(main.FullFnameEStep);
				process.Start();
			}
			catch (Exception)
			{
				MessageBox.Show(Resources.Text_Msg_Error023, Resources.Text_Msg_title);
			}
		}

		public void RunGStep(string pFileName)
		{
			Main main = (Main)this.mParentForm;
			if (!File.Exists(main.FullFnameGStep))
			{
				main.passGStep_menu(0);
				if (!File.Exists(main.FullFnameGStep))
				{
					return;
				}
			}
			try
			{
				Process process = new Process();
				process.StartInfo.FileName = main.FullFnameGStep;
				process.StartInfo.Arguments = "\"" + pFileName + "\"";
				process.StartInfo.WorkingDirectory = Path.GetDirectoryName(main.FullFnameGStep);
				process.Start();
			}
			catch (Exception)
			{
				MessageBox.Show(Resources.Text_Msg_Error023, Resources.Text_Msg_title);
			}
		}

		public void RunJStep(string pFileName)
		{
			Main main = (Main)this.mParentForm;
			if (!File.Exists(main.FullFnameJStep))
			{
				main.passJStep_menu(0);
				if (!File.Exists(main.FullFnameJStep))
				{
					return;
				}
			}
			try
			{
				Process process = new Process();
				process.StartInfo.FileName = main.FullFnameJStep;
				process.StartInfo.Arguments = "\"" + pFileName + "\"";
				process.StartInfo.WorkingDirectory = Path.GetDirectoryName(main.FullFnameJStep);
				process.Start();
			}
			catch (Exception)
			{
				MessageBox.Show(Resources.Text_Msg_Error023, Resources.Text_Msg_title);
			}
		}

		public void RunESet(string pFileName)
		{
			Main main = (Main)this.mParentForm;
			if (!File.Exists(main.FullFnameESet))
			{
				main.passESet_menu(0);
				if (!File.Exists(main.FullFnameESet))
				{
					return;
				}
			}
			try
			{
				Process process = new Process();
				process.StartInfo.FileName = main.FullFnameESet;
				process.StartInfo.Arguments = "\"" + pFileName + "\"";
				process.StartInfo.WorkingDirectory = Path.GetDirectoryName(main.FullFnameESet);
				process.Start();
			}
			catch (Exception)
			{
				MessageBox.Show(Resources.Text_Msg_Error023, Resources.Text_Msg_title);
			}
		}

		public void RunGSet(string pFileName)
		{
			Main main = (Main)this.mParentForm;
			if (!File.Exists(main.FullFnameGSet))
			{
				main.passGSet_menu(0);
				if (!File.Exists(main.FullFnameGSet))
				{
					return;
				}
			}
			try
			{
				Process process = new Process();
				process.StartInfo.FileName = main.FullFnameGSet;
				process.StartInfo.Arguments = "\"" + pFileName + "\"";
				process.StartInfo.WorkingDirectory = Path.GetDirectoryName(main.FullFnameGSet);
				process.Start();
			}
			catch (Exception)
			{
				MessageBox.Show(Resources.Text_Msg_Error023, Resources.Text_Msg_title);
			}
		}

		public void RunJSet(string pFileName)
		{
			Main main = (Main)this.mParentForm;
			if (!File.Exists(main.FullFnameJSet))
			{
				main.passJSet_menu(0);
				if (!File.Exists(main.FullFnameJSet))
				{
					return;
				}
			}
			try
			{
				Process process = new Process();
				process.StartInfo.FileName = main.FullFnameJSet;
				process.StartInfo.Arguments = "\"" + pFileName + "\"";
				process.StartInfo.WorkingDirectory = Path.GetDirectoryName(main.FullFnameJSet);
				process.Start();
			}
			catch (Exception)
			{
				MessageBox.Show(Resources.Text_Msg_Error023, Resources.Text_Msg_title);
			}
		}

		private void mouseDown(object sender, MouseEventArgs e)
		{
		}

		/// <summary>
		/// These shortcuts act on every selected row, while Open and Rename use pressedRow. KeyData
		/// includes the modifier keys, so Ctrl+Shift+C or Shift+Delete match no case and do
		/// nothing.
		/// </summary>
		private void keyDown(object sender, KeyEventArgs e)
		{
			if (base.SelectedRows != null)
			{
				switch (e.KeyData)
				{
				case Keys.Escape:
					this.releaseAllSelection();
					return;
				// Ctrl+C and Ctrl+X replace the list rather than appending to it. The status is
				// changed before addFiles runs, so CopyStatusChanged handlers see the new status
				// while the list is still empty.
				case Keys.C | Keys.Control:
					this.mCopyFiles.Clear();
					this.changeCopyStatus(CopyStatus.Copy);
					this.addFiles(base.SelectedRows);
					return;
				case Keys.X | Keys.Control:
					this.mCopyFiles.Clear();
					this.changeCopyStatus(CopyStatus.Cut);
					this.addFiles(base.SelectedRows);
					return;
				case Keys.Delete:
					this.deleteFiles(base.SelectedRows);
					return;
				}
			}
		}

		/// <summary>
		/// RowIndex is -1 for the header row, so double-clicking a column header opens nothing.
		/// </summary>
		private void cellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (0 <= e.RowIndex)
			{
				this.open_menu(sender, new EventArgs());
			}
		}

		/// <summary>
		/// A press with any mouse button records its row. This means the right click that brings up
		/// a row's menu also decides which row Open and Rename act on.
		/// </summary>
		private void cellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			this.editRow = e.RowIndex;
		}

		/// <summary>
		/// Stores the cell text before editing so that cellEndEdit can compare against it and
		/// restore it. Only the name column can be edited, because every other column is read-only.
		/// </summary>
		private void cellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			DataGridView dataGridView = sender as DataGridView;
			if (dataGridView != null)
			{
				this.mBeforeName = (dataGridView[e.ColumnIndex, e.RowIndex].Value as string);
			}
		}

		/// <summary>
		/// Turns a finished edit of the name cell into a file rename. The new name must differ from
		/// the old one, contain no invalid file-name characters, and not collide with an existing
		/// primary file; any failure shows a message and puts the old name back. Example for a J
		/// SET row renamed from A to B: ext1 is .jtl and ext2 is .jep, so B.jtl must not exist, any
		/// existing B.jep is deleted, then A.jtl becomes B.jtl and A.jep becomes B.jep.
		/// </summary>
		private void cellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			DataGridView dataGridView = sender as DataGridView;
			if (dataGridView != null)
			{
				string newName = dataGridView[e.ColumnIndex, e.RowIndex].Value as string;
				// A cleared cell (null, or empty under Mono) is restored to the old name.
				if (string.IsNullOrEmpty(newName))
				{
					dataGridView[e.ColumnIndex, e.RowIndex].Value = this.mBeforeName;
				}
				else if (this.mBeforeName != newName)
				{
					char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
					if (0 <= newName.IndexOfAny(invalidFileNameChars))
					{
						MessageBox.Show(Resources.Text_Msg_Error008, "SOLNEVEX", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						dataGridView[e.ColumnIndex, e.RowIndex].Value = this.mBeforeName;
					}
					else
					{
						try
						{
							DataGridViewRow dataGridViewRow = base.Rows[e.RowIndex];
							string kind = dataGridViewRow.Cells[this.mKind.Name].Value as string;
							string ext1 = "";
							string ext2 = "";
							this.getExtension(kind, ref ext1, ref ext2);
							string newPath = Path.Combine(this.mDirectoryPath, newName + ext1);
							if (File.Exists(newPath))
							{
								MessageBox.Show(Resources.Text_Msg_Error025, "SOLNEVEX", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								dataGridView[e.ColumnIndex, e.RowIndex].Value = this.mBeforeName;
							}
							else
							{
								// A companion file that already has the new name is removed so the
								// companion rename below can't collide. Its read-only flag is
								// cleared first, because Delete throws on a read-only file.
								newPath = Path.Combine(this.mDirectoryPath, newName + ext2);
								if (File.Exists(newPath))
								{
									FileInfo fileInfo = new FileInfo(newPath);
									if (FileAttributes.ReadOnly == (FileAttributes.ReadOnly & fileInfo.Attributes))
									{
										fileInfo.Attributes = FileAttributes.Normal;
									}
									fileInfo.Delete();
								}
								if ("" != ext1)
								{
									// A missing old file is skipped without an error, so the cell
									// keeps the new name even when no file was renamed.
									string oldPath1 = Path.Combine(this.mDirectoryPath, this.mBeforeName + ext1);
									if (File.Exists(oldPath1))
									{
										// FileSystem.RenameFile takes only the new file name, not
										// a path, so the file stays in its folder.
										FileSystem.RenameFile(oldPath1, newName + ext1);
									}
								}
								// The companion file is renamed after the primary one. If this
								// second step throws, the primary file gets its old name back, as
								// the cell does.
								if ("" != ext2)
								{
									string oldPath2 = Path.Combine(this.mDirectoryPath, this.mBeforeName + ext2);
									if (File.Exists(oldPath2))
									{
										try
										{
											FileSystem.RenameFile(oldPath2, newName + ext2);
										}
										catch (Exception)
										{
											string renamed = Path.Combine(this.mDirectoryPath, newName + ext1);
											if ("" != ext1 && File.Exists(renamed))
											{
												FileSystem.RenameFile(renamed, this.mBeforeName + ext1);
											}
											// Rethrown so that the outer catch shows the message
											// and restores the cell.
											throw;
										}
									}
								}
							}
						}
						catch (Exception)
						{
							MessageBox.Show(Resources.Text_Msg_Error008, "SOLNEVEX", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							dataGridView[e.ColumnIndex, e.RowIndex].Value = this.mBeforeName;
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens the row returned by pressedRow, not the whole selection, in the program that
		/// matches its Kind, and needs at least one selected row. Nothing happens if the row has no
		/// name, if its Kind maps to no extension, or if name plus primary extension is not a file.
		/// E Maker SET and E SET rows both open in the E SET program.
		/// </summary>
		private void open_menu(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection selectedRows = base.SelectedRows;
			if (selectedRows == null)
			{
			}
			else if (0 < base.RowCount)
			{
				if (0 < selectedRows.Count)
				{
					DataGridViewRow dataGridViewRow = this.pressedRow();
					string name = dataGridViewRow.Cells[this.mName.Name].Value as string;
					if (name != null)
					{
						string kind = dataGridViewRow.Cells[this.mKind.Name].Value as string;
						string ext1 = "";
						string ext2 = "";
						this.getExtension(kind, ref ext1, ref ext2);
						if ("" != ext1)
						{
							string path = Path.Combine(this.mDirectoryPath, name + ext1);
							if (File.Exists(path))
							{
								switch (kind)
								{
								case EStepFileType:
									this.RunEStep(path);
									break;
								case GStepFileType:
									this.RunGStep(path);
									break;
								case JStepFileType:
									this.RunJStep(path);
									break;
								case EMakerSetFileType:
								case ESetFileType:
									this.RunESet(path);
									break;
								case GSetFileType:
									this.RunGSet(path);
									break;
								case JSetFileType:
									this.RunJSet(path);
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps a Kind cell text to the primary file extension (pExt1) and the companion extension
		/// (pExt2). An unknown or null kind leaves both empty, and kinds with only one file leave
		/// pExt2 empty. For example, "E SET" gives .stg and .sek.
		/// </summary>
		private void getExtension(string pType, ref string pExt1, ref string pExt2)
		{
			pExt1 = "";
			pExt2 = "";
			switch (pType)
			{
			case EStepFileType:
				pExt1 = ".stp";
				pExt2 = ".bin";
				break;
			case GStepFileType:
				pExt1 = ".pgs";
				break;
			case JStepFileType:
				pExt1 = ".jst";
				break;
			case EMakerSetFileType:
				pExt1 = ".etb";
				break;
			case ESetFileType:
				pExt1 = ".stg";
				pExt2 = ".sek";
				break;
			case GSetFileType:
				pExt1 = ".dsg";
				pExt2 = ".dsk";
				break;
			case JSetFileType:
				pExt1 = ".jtl";
				pExt2 = ".jep";
				break;
			}
		}

		/// <summary>
		/// The row under the last mouse press, which Open and Rename act on. The selection's first
		/// row is only a fallback, and with neither the result is null.
		/// </summary>
		private DataGridViewRow pressedRow()
		{
			// The index is bounds-checked because editRow survives UpdateView and deletes, either
			// of which can shrink the row list.
			if (0 <= this.editRow && base.Rows.Count > this.editRow)
			{
				return base.Rows[this.editRow];
			}
			return (0 < base.SelectedRows.Count) ? base.SelectedRows[0] : null;
		}

		/// <summary>
		/// Starts in-cell editing of the name on the pressed row. The actual file rename happens in
		/// cellEndEdit when editing ends, and BeginEdit(false) leaves the text unselected.
		/// </summary>
		private void rename_menu(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection selectedRows = base.SelectedRows;
			if (selectedRows == null)
			{
			}
			else
			{
				DataGridViewRow dataGridViewRow = this.pressedRow();
				if (dataGridViewRow != null && dataGridViewRow.Cells[this.mName.Name].Value as string != null)
				{
					this.CurrentCell = dataGridViewRow.Cells[this.mName.Name];
					this.BeginEdit(false);
				}
			}
		}

		/// <summary>
		/// Deletes the files of every selected row, not only the row that was pressed.
		/// </summary>
		private void delete_menu(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection selectedRows = base.SelectedRows;
			if (selectedRows == null)
			{
			}
			else
			{
				this.deleteFiles(selectedRows);
			}
		}

		private void cut_menu(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection selectedRows = base.SelectedRows;
			if (selectedRows == null)
			{
			}
			else
			{
				this.mCopyFiles.Clear();
				this.changeCopyStatus(CopyStatus.Cut);
				this.addFiles(selectedRows);
			}
		}

		private void copy_menu(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection selectedRows = base.SelectedRows;
			if (selectedRows == null)
			{
			}
			else
			{
				this.mCopyFiles.Clear();
				this.changeCopyStatus(CopyStatus.Copy);
				this.addFiles(selectedRows);
			}
		}

		/// <summary>
		/// Adds the selected rows to the list as a cut. The list is emptied first if it holds
		/// copies, so cut and copy entries never mix. For example, Copy of A and then AddCut of B
		/// and C leaves [B, C] with status AddCut, while a list made by a plain Cut is kept and
		/// extended.
		/// </summary>
		private void addCut_menu(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection selectedRows = base.SelectedRows;
			if (selectedRows == null)
			{
			}
			else
			{
				CopyStatus copyStatus = this.mCopyStatus;
				if (CopyStatus.Copy == copyStatus || CopyStatus.AddCopy == copyStatus)
				{
					this.mCopyFiles.Clear();
				}
				this.changeCopyStatus(CopyStatus.AddCut);
				this.addFiles(selectedRows);
			}
		}

		/// <summary>
		/// Mirrors addCut_menu: a cut list is emptied first, and a Copy or AddCopy list is
		/// extended.
		/// </summary>
		private void addCopy_menu(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection selectedRows = base.SelectedRows;
			if (selectedRows == null)
			{
			}
			else
			{
				CopyStatus copyStatus = this.mCopyStatus;
				if (CopyStatus.Cut == copyStatus || CopyStatus.AddCut == copyStatus)
				{
					this.mCopyFiles.Clear();
				}
				this.changeCopyStatus(CopyStatus.AddCopy);
				this.addFiles(selectedRows);
			}
		}

		/// <summary>
		/// Every Cells[...] lookup in this class goes through a column's Name, so changing a Name
		/// string here needs no other edit.
		/// </summary>
		private void initializeComponent()
		{
			this.mImage = new DataGridViewImageColumn();
			this.mName = new DataGridViewTextBoxColumn();
			this.mKind = new DataGridViewTextBoxColumn();
			this.mDate = new DataGridViewTextBoxColumn();
			this.mSize = new DataGridViewTextBoxColumn();
			this.mAuthor = new DataGridViewTextBoxColumn();
			this.mVersion = new DataGridViewTextBoxColumn();
			this.mModel = new DataGridViewTextBoxColumn();

			// Image

			this.mImage.HeaderText = "";
			this.mImage.Name = "mImage";
			this.mImage.ReadOnly = true;
			this.mImage.MinimumWidth = 30;
			this.mImage.Image = Resources.bSET;

			this.mName.HeaderText = Resources.Text_StepList_Name;
			// The limit of 12 matches the name-length filter in UpdateView.
			this.mName.MaxInputLength = 12;
			this.mName.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.mName.Name = "mName";
			this.mName.MinimumWidth = 150;

			this.mKind.HeaderText = Resources.Text_StepList_Kind;
			this.mKind.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.mKind.Name = "mKind";
			this.mKind.ReadOnly = true;
			this.mKind.MinimumWidth = 70;

			this.mDate.HeaderText = Resources.Text_StepList_Date;
			this.mDate.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.mDate.Name = "mDate";
			this.mDate.ReadOnly = true;
			this.mDate.MinimumWidth = 150;

			this.mSize.HeaderText = Resources.Text_StepList_Size;
			this.mSize.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.mSize.Name = "mSize";
			this.mSize.ReadOnly = true;
			this.mSize.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			this.mSize.MinimumWidth = 70;

			this.mAuthor.HeaderText = Resources.Text_StepList_Author;
			this.mAuthor.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.mAuthor.Name = "mAuthor";
			this.mAuthor.ReadOnly = true;
			this.mAuthor.MinimumWidth = 100;

			this.mVersion.HeaderText = Resources.Text_StepList_DataVersion;
			this.mVersion.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.mVersion.Name = "mVersion";
			this.mVersion.ReadOnly = true;
			this.mVersion.MinimumWidth = 150;

			this.mModel.HeaderText = Resources.Text_StepList_Machine;
			this.mModel.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.mModel.Name = "mModel";
			this.mModel.ReadOnly = true;
			this.mModel.MinimumWidth = 100;

			// The order in this array is the order in which the columns are displayed.
			Columns.AddRange(new DataGridViewColumn[]
			{
				this.mImage,
				this.mName,
				this.mKind,
				this.mDate,
				this.mSize,
				this.mAuthor,
				this.mVersion,
				this.mModel
			});

			CellBeginEdit += new DataGridViewCellCancelEventHandler(this.cellBeginEdit);
			CellEndEdit += new DataGridViewCellEventHandler(this.cellEndEdit);
			MouseDown += new MouseEventHandler(this.mouseDown);
			KeyDown += new KeyEventHandler(this.keyDown);
			CellDoubleClick += new DataGridViewCellEventHandler(this.cellDoubleClick);
			CellMouseDown += new DataGridViewCellMouseEventHandler(this.cellMouseDown);
			// Mono's DataGridView never shows a row's menu, so there the list itself carries it.
			if (PlatformID.Unix == Environment.OSVersion.Platform)
			{
				this.ContextMenuStrip = this.makeRClickMenu();
			}
		}

		/// <summary>
		/// Builds a new menu on each call, so rows never share a menu and each can be disposed with
		/// its row. The item positions, separators included, match the GridViewMenuIndex constants.
		/// </summary>
		private ContextMenuStrip makeRClickMenu()
		{
			ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
			contextMenuStrip.Items.Add(Resources.Text_StepListRightClick_Open, new Bitmap(5, 5), this.open_menu);
			contextMenuStrip.Items.Add(new ToolStripSeparator());
			contextMenuStrip.Items.Add(Resources.Text_StepListRightClick_Rename, new Bitmap(5, 5), this.rename_menu);
			contextMenuStrip.Items.Add(Resources.Text_StepListRightClick_Delete, new Bitmap(5, 5), this.delete_menu);
			contextMenuStrip.Items.Add(new ToolStripSeparator());
			contextMenuStrip.Items.Add(Resources.Text_StepListRightClick_Cut, new Bitmap(5, 5), this.cut_menu);
			contextMenuStrip.Items.Add(Resources.Text_StepListRightClick_Copy, new Bitmap(5, 5), this.copy_menu);
			contextMenuStrip.Items.Add(new ToolStripSeparator());
			contextMenuStrip.Items.Add(Resources.Text_StepListRightClick_CutAppend, new Bitmap(5, 5), this.addCut_menu);
			contextMenuStrip.Items.Add(Resources.Text_StepListRightClick_CopyAppend, new Bitmap(5, 5), this.addCopy_menu);
			return contextMenuStrip;
		}

		/// <summary>
		/// Reads and decodes the author field of a file header. The extension selects two offsets:
		/// .jtl, .dsg, .stp, or .jst and .pgs (which share one pair). Any other extension returns
		/// "---" without reading. The method reads 16 author bytes and 4 key bytes, and decodes the
		/// result with code page 932.
		/// </summary>
		private string getAuthor(BinaryReader br, string ext)
		{
			string result = "";
			byte[] authorBytes = new byte[StepLenAuthor];
			byte[] keyBytes = new byte[StepLenAngo];
			long position = 0L;
			long position2 = 0L;
			if (!(ext == ".jtl"))
			{
				if (!(ext == ".dsg"))
				{
					if (!(ext == ".jst") && !(ext == ".pgs"))
					{
						if (!(ext == ".stp"))
						{
							return "---";
						}
						position = EStepStartAuthor;
						position2 = EStepStartAngo;
					}
					else
					{
						position = GStepStartAuthor;
						position2 = GStepStartAngo;
					}
				}
				else
				{
					position = GSetStartAuthor;
					position2 = GSetStartAngo;
				}
			}
			else
			{
				position = JSetStartAuthor;
				position2 = JSetStartAngo;
			}
			br.BaseStream.Position = position;
			authorBytes = br.ReadBytes(StepLenAuthor);
			br.BaseStream.Position = position2;
			keyBytes = br.ReadBytes(StepLenAngo);

			// The key is the sum of (245 - b - 48) over the 4 key bytes. Each term passes through
			// char, so a negative term wraps to 65536 plus that term. For example, key bytes of
			// 48, 48, 48, 48 give 149 per term and a key of 596.
			int key = 0;
			for (int i = 0; i < StepLenAngo; i++)
			{
				key += Convert.ToInt32((char)(StepAngoKey - (int)keyBytes[i] - 48));
			}
			// Each author byte up to the first zero byte becomes the low 8 bits of 242 - (b -
			// key). With key 596 and b = 100, that is 242 - (100 - 596) = 738, stored as 738 - 512
			// = 226. Bytes after the first zero are left as read and are still passed to the
			// decoder.
			for (int i = 0; i < StepLenAuthor; i++)
			{
				if (authorBytes[i] == 0)
				{
					break;
				}
				authorBytes[i] = (byte)(StepAuthorKey - ((int)authorBytes[i] - key));
			}
			result = Encoding.GetEncoding(932).GetString(authorBytes);
			return result;
		}

		/// <summary>
		/// Reads 4 bytes from the start of the file as version text in code page 932. A shorter
		/// file gives a shorter string rather than an error.
		/// </summary>
		private string getStepVer(BinaryReader br)
		{
			string result = "";
			byte[] bytes = new byte[StepLenVer];
			br.BaseStream.Position = StepStartVer;
			bytes = br.ReadBytes(StepLenVer);
			result = Encoding.GetEncoding(932).GetString(bytes);
			return result;
		}

		/// <summary>
		/// The status is stored before the event fires, so handlers that read CopyStatus see the
		/// new value.
		/// </summary>
		private void changeCopyStatus(CopyStatus pStatus)
		{
			this.mCopyStatus = pStatus;
			if (this.CopyStatusChanged != null)
			{
				this.CopyStatusChanged();
			}
		}

		private bool judgeEmpty(object obj)
		{
			return obj == null;
		}

		private void releaseAllSelection()
		{
			foreach (object obj in base.SelectedRows)
			{
				DataGridViewRow dataGridViewRow = (DataGridViewRow)obj;
				dataGridViewRow.Selected = false;
			}
		}

		/// <summary>
		/// Collects each selected row's primary and companion file from the top level of
		/// DirectoryPath, then deletes them all in one Windows shell operation. Only the first
		/// match of each pattern is taken, and a row whose files are missing adds nothing. If no
		/// file is found at all, nothing is deleted and no row is removed.
		/// </summary>
		private void deleteFiles(DataGridViewSelectedRowCollection pRows)
		{
			List<string> paths = new List<string>();
			foreach (object obj in pRows)
			{
				DataGridViewRow dataGridViewRow = (DataGridViewRow)obj;
				string name = dataGridViewRow.Cells[this.mName.Name].Value as string;
				if (name != null)
				{
					ReadOnlyCollection<string> files1 = null;
					ReadOnlyCollection<string> files2 = null;
					string kind = dataGridViewRow.Cells[this.mKind.Name].Value as string;
					string ext1 = "";
					string ext2 = "";
					this.getExtension(kind, ref ext1, ref ext2);
					files1 = FileSystem.GetFiles(this.mDirectoryPath, Microsoft.VisualBasic.FileIO.SearchOption.SearchTopLevelOnly, new string[]
					{
						name + ext1
					});
					files2 = FileSystem.GetFiles(this.mDirectoryPath, Microsoft.VisualBasic.FileIO.SearchOption.SearchTopLevelOnly, new string[]
					{
						name + ext2
					});
					if (files1 != null && 0 != files1.Count)
					{
						paths.Add(files1[0]);
					}
					if (files2 != null && 0 != files2.Count)
					{
						paths.Add(files2[0]);
					}
				}
			}
			// The shell's pFrom field takes paths that each end in a NUL, with one more NUL after
			// the last path. For example, two files give "a\0b\0\0".
			string fromList = "";
			int count = 0;
			foreach (string path in paths)
			{
				fromList = fromList + path + "\0";
				count++;
			}
			fromList += "\0";
			if (0 < count)
			{
				Shell32.SHFILEOPSTRUCT shfileopstruct = default(Shell32.SHFILEOPSTRUCT);
				shfileopstruct.hwnd = this.Handle;
				shfileopstruct.wFunc = Shell32.FOFunc.FO_DELETE;
				shfileopstruct.pFrom = fromList;
				shfileopstruct.pTo = null;
				// FOF_ALLOWUNDO asks the shell to keep the files recoverable. No confirmation flag
				// is set, so the shell asks the user first, and a cancel is reported as an abort.
				shfileopstruct.fFlags = Shell32.FOFlags.FOF_ALLOWUNDO;
				// Preset to true so that the rows are removed only when the shell explicitly sets
				// it to false.
				shfileopstruct.fAnyOperationsAborted = true;
				shfileopstruct.hNameMappings = IntPtr.Zero;
				shfileopstruct.lpszProgressTitle = "";
				int result = Shell32.SHFileOperation(ref shfileopstruct);
				// After a non-zero result or an abort, the grid is left unchanged.
				if (0 != result || shfileopstruct.fAnyOperationsAborted)
				{
					return;
				}
				// Rows are removed directly instead of calling UpdateView. After that, Main's
				// TreeView.setImageSpecialNode is called with this folder.
				foreach (object obj in pRows)
				{
					DataGridViewRow dataGridViewRow = (DataGridViewRow)obj;
					base.Rows.Remove(dataGridViewRow);
				}
				Main main = (Main)this.mParentForm;
				main.TreeView.setImageSpecialNode(this.mDirectoryPath);
			}
		}

		/// <summary>
		/// Appends one CopyFileInfo for each selected row that has a name, recording the current
		/// DirectoryPath and the row's Kind. An entry equal to one already in the list is skipped,
		/// so adding the same row twice under AddCopy keeps a single entry.
		/// </summary>
		private void addFiles(DataGridViewSelectedRowCollection pRows)
		{
			foreach (object obj in pRows)
			{
				DataGridViewRow dataGridViewRow = (DataGridViewRow)obj;
				string name = dataGridViewRow.Cells[this.mName.Name].Value as string;
				if (name != null)
				{
					string kind = dataGridViewRow.Cells[this.mKind.Name].Value as string;
					if (name != null)
					{
						CopyFileInfo item = default(CopyFileInfo);
						item.FileName = name;
						item.Directory = this.mDirectoryPath;
						item.Type = kind;
						if (!this.mCopyFiles.Contains(item))
						{
							this.mCopyFiles.Add(item);
						}
					}
				}
			}
		}

		/// <summary>
		/// Row index of the last cell mouse press, or -1 for the header. It starts at 0, so before
		/// any click pressedRow picks the first row if one exists.
		/// </summary>
		public int editRow;

		/// <summary>
		/// Extensions of the file formats. getExtension repeats these values as literals, so the
		/// two places must be changed together.
		/// </summary>
		public const string JPatternFileExtension = ".ptj";

		public const string JStepFileExtension = ".jst";

		public const string JSetFileExtension = ".jtl";

		public const string JSetFileSekExtension = ".jep";

		public const string GPatternFileExtension = ".ptg";

		public const string GStepFileExtension = ".pgs";

		public const string GSetFileExtension = ".dsg";

		public const string GSetFileSekExtension = ".dsk";

		public const string EStepFileExtension = ".stp";

		public const string EStepFileBinExtension = ".bin";

		public const string ESetFileExtension = ".stg";

		public const string ESetFileSekExtension = ".sek";

		public const string ESetFileMakerSettei = ".etb";

		public const string DxfFileExtension = ".dxf";

		/// <summary>
		/// Kind cell texts. UpdateView shows them, and getExtension and open_menu switch on them.
		/// </summary>
		public const string EStepFileType = "E STEP";

		public const string GStepFileType = "G STEP";

		public const string JStepFileType = "J STEP";

		public const string EMakerSetFileType = "E Maker SET";

		public const string ESetFileType = "E SET";

		public const string GSetFileType = "G SET";

		public const string JSetFileType = "J SET";

		/// <summary>
		/// Lengths and byte offsets of the header fields that getStepVer and getAuthor read.
		/// </summary>
		private const int StepLenVer = 4;

		private const int StepLenAuthor = 16;

		private const int StepLenAngo = 4;

		private const int StepLenPassword = 8;

		private const int StepLenFileName = 8;

		private const int StepStartVer = 0;

		private const int GStepStartAuthor = 4;

		private const int GStepStartAngo = 20;

		private const int EStepStartAuthor = 8156;

		private const int EStepStartAngo = 8172;

		/// <summary>
		/// The two constants used in getAuthor's key and byte arithmetic.
		/// </summary>
		private const byte StepAngoKey = 245;

		private const byte StepAuthorKey = 242;

		private const int ESetLenVer = 2;

		private const int ESetLenKisyu = 4;

		private const int ESetStartVer = 8194;

		private const int ESetStartKisyu = 8200;

		private const int GSetLenVer = 8;

		private const int GSetLenKisyu = 4;

		private const int GSetStartVer = 10;

		private const int GSetStartKisyu = 0;

		private const int GSetStartAuthor = 4031;

		private const int GSetStartAngo = 4047;

		/// <summary>
		/// J SET header layout read by UpdateView and getAuthor: version and model are 16 bytes
		/// each, at offsets 16 and 0.
		/// </summary>
		private const int JSetLenVer = 16;

		private const int JSetLenKisyu = 16;

		private const int JSetStartVer = 16;

		private const int JSetStartKisyu = 0;

		private const int JSetStartAuthor = 28176;

		private const int JSetStartAngo = 28192;

		private DataGridViewImageColumn mImage;

		private DataGridViewTextBoxColumn mName;

		private DataGridViewTextBoxColumn mKind;

		private DataGridViewTextBoxColumn mDate;

		private DataGridViewTextBoxColumn mSize;

		private DataGridViewTextBoxColumn mAuthor;

		private DataGridViewTextBoxColumn mVersion;

		private DataGridViewTextBoxColumn mModel;

		private DataGridViewTextBoxColumn tmp;

		private string mDirectoryPath;

		/// <summary>
		/// Lower-case extensions that UpdateView lists.
		/// </summary>
		private List<string> mViewFiles;

		/// <summary>
		/// Cell text captured by cellBeginEdit. cellEndEdit both compares against it and builds the
		/// old file paths from it.
		/// </summary>
		private string mBeforeName;

		private List<CopyFileInfo> mCopyFiles;

		private CopyStatus mCopyStatus;

		private Form mParentForm;

		/// <summary>
		/// Takes no arguments, so handlers read CopyStatus and CopyFiles from the grid.
		/// </summary>
		public delegate void StatusChanged();

		/// <summary>
		/// Positions of the items that makeRClickMenu adds, separators counted, so index 3 is
		/// Delete.
		/// </summary>
		private class GridViewMenuIndex
		{
			public const int Open = 0;

			public const int Separator_1 = 1;

			public const int Rename = 2;

			public const int Delete = 3;

			public const int Separator_2 = 4;

			public const int Cut = 5;

			public const int Copy = 6;

			public const int Separator_3 = 7;

			public const int AddCut = 8;

			public const int AddCopy = 9;
		}
	}
}
