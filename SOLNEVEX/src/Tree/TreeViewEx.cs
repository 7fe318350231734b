/*
 * Shows the desktop folder and every ready logical drive as a folder tree, filling it lazily and
 * picking each folder's icon from the kinds of files it holds. RefreshTreeView builds the roots
 * and their first levels, and beforeExpand fills the grandchildren of a node as it opens;
 * IsSubDirectoriesAdded stops a node from being filled twice. Every path comes from node text
 * through getPathFromNode, so a folder node's text must stay equal to its directory name. A
 * selection raises NodeSelected with the full path, except while a drag is over the tree. The
 * context menu, label editing and drag-and-drop of pattern or DXF blocks then rename, create,
 * delete, paste, copy or move files in the selected folder and refresh the affected icons.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Drawing;
using SOLNEVEX.Step;

namespace SOLNEVEX.Tree
{
    public class TreeViewEx : TreeView
    {
        /// <summary>
        /// Built by makeImageList and handed to ImageList; the order of its images is the numbering
        /// used by ImageIndexEx.
        /// </summary>
        private ImageList mIcons = null;

        /// <summary>
        /// Attached to this control in initializeComponent and set to accept PatternBlock and
        /// DxfBlock controls; its Droped and DragOver events drive the drop handling below.
        /// </summary>
        private ElveMex.DragDrop.DragDropReceiver mDropReceiver = null;

        /// <summary>
        /// Node text captured in beforeLabelEdit; afterLabelEdit uses it to spot an unchanged name
        /// and to build the directory path that is renamed.
        /// </summary>
        private string mBeforeName = "";
        /// <summary>
        /// Entries that paste copies or moves; assigned from outside through CopyFiles and null
        /// until then.
        /// </summary>
        private List<CopyFileInfo> mCopyFiles = null;
        /// <summary>
        /// Decides whether paste moves (Cut, AddCut) or copies (Copy, AddCopy) the files; None
        /// disables the Paste menu item.
        /// </summary>
        private CopyStatus mCopyStatus = CopyStatus.None;
        /// <summary>
        /// True from the first DragOver until the drop or drag-leave; while it is set, selectNode
        /// raises no NodeSelected.
        /// </summary>
        private bool mDropping = false;

        /// <summary>
        /// Selection saved at DragEnter; it is restored after a drop or when the drag leaves.
        /// </summary>
        private TreeNode mBeforeSelectedNode = null;
        /// <summary>
        /// Node selected when the drop arrives, that is the drop target, whose icon is refreshed
        /// after the files land.
        /// </summary>
        private TreeNode mAfterSelectedNode = null;
        /// <summary>
        /// Desktop directory captured by RefreshTreeView; getPathFromNode returns it for the
        /// desktop root and beforeExpand builds desktop child paths from it.
        /// </summary>
        public string mDeskTopUserPath = null;

        /// <summary>
        /// Indexes into the image list, in the order makeImageList adds the images; for example
        /// HDNet = 11 is the twelfth image added, b16_NET.
        /// </summary>
        private class ImageIndexEx
        {
            public const int CD = 0;
            public const int FD = 1;
            public const int FolderClose = 2;
            public const int FolderOpen = 3;
            public const int FolderClosePat = 4;
            public const int FolderCloseStep = 5;
            public const int FolderClosePatStep = 6;
            public const int FolderOpenPat = 7;
            public const int FolderOpenStep = 8;
            public const int FolderOpenPatStep = 9;
            public const int HDLocal = 10;
            public const int HDNet= 11;
            public const int DeskTop = 12;
        }

        /// <summary>
        /// Positions in the menu built by makeRClickMenu, with separators counted; for example
        /// Paste is 4 because Rename, CreateFolder, DeleteFolder and the first separator come
        /// before it.
        /// </summary>
        private class TreeViewMenuIndex
        {
            public const int Rename = 0;
            public const int CreateFolder = 1;
            public const int DeleteFolder = 2;
            public const int Separator_1 = 3;
            public const int Paste = 4;
            public const int Separator_2 = 5;
            public const int OpenAtExplorer = 6;
            public const int Property = 7;
        }

        /// <summary>
        /// Picks the node that setImageSelectNode re-icons: the current selection, the node saved
        /// at DragEnter, or the drop target.
        /// </summary>
        public enum NodeState
        {
            Select = 0,
            Before = 1,
            After = 2,
        }

        /// <summary>
        /// Receives the full directory path of the selected or renamed folder.
        /// </summary>
        public delegate void NodeSelectedHandler(string pPath);
        public event NodeSelectedHandler NodeSelected;
        /// <summary>
        /// Progress events raised only by beforeExpand: the child count first, one step per child
        /// filled, then finish.
        /// </summary>
        public delegate void StartTreeMakeHandler(int pNum);
        public event StartTreeMakeHandler StartTreeMake;
        public delegate void StepTreeMakeHandler();
        public event StepTreeMakeHandler StepTreeMake;
        public delegate void FinishTreeMakeHandler();
        public event FinishTreeMakeHandler FinishTreeMake;

        public TreeViewEx() : base()
        {
            initializeComponent();
            mBeforeName = "";
            mIcons = null;
            NodeSelected = null;
            mDropReceiver = null;
            mCopyStatus = CopyStatus.None;
            mCopyFiles = null;
            mDropping = false;
            mBeforeSelectedNode = null;
            mAfterSelectedNode = null;
            // The tree stays empty until RefreshTreeView is called.
            addUserEvent();
        }

        /// <summary>
        /// Releases the image list, empties the copy list and takes the saved drag nodes out of the
        /// tree when the control is disposed.
        /// </summary>
        private void TreeViewEx_Disposed(object sender, EventArgs e)
        {
            if (mIcons != null) mIcons.Dispose();
            mIcons = null;

            if (mCopyFiles != null) mCopyFiles.Clear();
            mCopyFiles = null;

            if (mBeforeSelectedNode != null) mBeforeSelectedNode.Remove();
            mBeforeSelectedNode = null;
            if (mAfterSelectedNode != null) mAfterSelectedNode.Remove();
            mAfterSelectedNode = null;
        }

        /// <summary>
        /// AfterSelect handler, also called by reDisp and paste; it raises NodeSelected with the
        /// node's full path.
        /// </summary>
        public void selectNode(object sender, TreeViewEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            TreeNodeEx node = e.Node as TreeNodeEx;
            if (node == null) return;

            // A drag passing over nodes changes the selection, and this keeps those passing
            // selections from being reported.
            if (mDropping) return;

            string path = getPathFromNode(node);
            if (NodeSelected != null) NodeSelected(path);

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Reports the current selection again; with no selection the event args carry a null node
        /// and selectNode returns without raising anything.
        /// </summary>
        public void reDisp(object sender, EventArgs e)
        {
            selectNode(this, new TreeViewEventArgs(SelectedNode));
        }

        /// <summary>
        /// Rebuilds every root: the desktop first, then one node for each logical drive that
        /// reports IsReady.
        /// </summary>
        public void RefreshTreeView()
        {
            Nodes.Clear();
            string[] drives = Directory.GetLogicalDrives();

            Cursor.Current = Cursors.WaitCursor;

            mDeskTopUserPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            TreeNodeEx node = null;
            int iNo = ImageIndexEx.DeskTop;

            DirectoryInfo diDeskTop = new DirectoryInfo(mDeskTopUserPath);
            // The desktop root is recognised elsewhere by this resource text. Its DirectoryName is
            // only the folder's own name, with no trailing separator, so getNodeFromPath never
            // matches it.
            node = new TreeNodeEx(Properties.Resources.Text_Tree_DeskTop, iNo, iNo, NodeType.Folder);
            node.ContextMenuStrip = makeRClickMenu();
            node.DirectoryName = diDeskTop.Name;
            node.BackColor = Color.LightPink;
            // Only the desktop's first level is filled here; deeper levels come when it is
            // expanded.
            makeChildNodesFromPath(node, mDeskTopUserPath, false);
            Nodes.Add(node);

            foreach (string drivename in drives)
            {
                DriveInfo drive = new DriveInfo(drivename);
                iNo = ImageIndexEx.FolderClose;
                if (!drive.IsReady) continue;

                // A drive name such as "C:\" splits into "C:" and "", so element 0 is the bare
                // drive letter used in the label and the WMI key.
                string[] sSplitData = drive.Name.Split('\\');

                string sVolumeLabel = drive.VolumeLabel;
                // Drive types not listed keep the plain closed-folder icon.
                switch (drive.DriveType)
                {
                case DriveType.CDRom:
                    iNo = ImageIndexEx.CD;
                    break;
                case DriveType.Fixed:
                    iNo = ImageIndexEx.HDLocal;
                    break;
                case DriveType.Network:
                    iNo = ImageIndexEx.HDNet;
                    // For a network drive the label becomes the WMI ProviderName of that logical
                    // disk; any failure, including a null value, keeps the volume label.
                    try
                    {
                        string wmiPath = "Win32_LogicalDisk=\"" + sSplitData[0] + "\"";
                        System.Management.ManagementObject wmi = new System.Management.ManagementObject(wmiPath);
                        sVolumeLabel = wmi.Properties["ProviderName"].Value.ToString();
                    }
                    catch
                    { }
                    break;
                case DriveType.NoRootDirectory:
                    break;
                case DriveType.Ram:
                    break;
                case DriveType.Removable:
                    iNo = ImageIndexEx.FD;
                    break;
                case DriveType.Unknown:
                    break;
                }

                // With label "Data" on drive "C:\" the text is "Data(C:)"; DirectoryName keeps
                // "C:\", which getPathFromNode and getNodeFromPath rely on.
                node = new TreeNodeEx(sVolumeLabel + "(" + sSplitData[0] + ")", iNo, iNo, NodeType.Drive);
                node.ContextMenuStrip = makeRClickMenu();
                node.DirectoryName = drive.Name;

                makeChildNodesFromNode(node);
                // Local drives get one more level of children so their folders show expand glyphs;
                // a network drive gets only its first level here.
                if (DriveType.Network != drive.DriveType)
                {
                    foreach (TreeNodeEx n in node.Nodes)
                    {
                        //深さ2まで
                        makeChildNodesFromNode(n);
                    }
                }

                Nodes.Add(node);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Finds the node for a full path by matching one path segment per tree level below the
        /// drive root whose name is the first segment, such as a drive letter, and a separator.
        /// </summary>
        public TreeNode getNodeFromPath(string pPath)
        {
            TreeNode node = null;
            // For "C:\A\B" the segments are "C:", "A", "B"; the root whose DirectoryName is "C:\"
            // is searched from segment 1.
            string[] sSplitData = pPath.Split(Path.DirectorySeparatorChar);

            foreach (TreeNode tn in Nodes)
            {
                if (sSplitData[0] + Path.DirectorySeparatorChar != ((TreeNodeEx)tn).DirectoryName) continue;
                node = nodeSearchFromPath(tn, sSplitData, 1);
                if (node != null) break;
            }
            return node;
        }

        /// <summary>
        /// Looks among pNode's children for the first node whose text equals segment pNo, compared
        /// case-sensitively, and recurses one level down. Only loaded nodes are found, and it
        /// returns null when a segment has no match.
        /// </summary>
        private TreeNode nodeSearchFromPath(TreeNode pNode ,string[] sSplitData, int pNo)
        {
            TreeNode get = null;
            foreach (TreeNode node in pNode.Nodes)
            {
                if (sSplitData[pNo] == node.Text)
                {
                    // Returns once the last segment matches; a path with a trailing separator
                    // leaves an empty last segment that matches no node.
                    if (sSplitData.Length - 1 <= pNo) return node;

                    // Only the first matching child is followed; the break stops the loop after
                    // the recursive result is taken.
                    get = nodeSearchFromPath(node, sSplitData, pNo + 1);
                    break;
                }
            }
            return get;
        }
        /// <summary>
        /// Recomputes the icon pair of the folder at pPath from its current files; a path with no
        /// loaded node is ignored.
        /// </summary>
        public void setImageSpecialNode(string pPath)
        {
            TreeNode node = getNodeFromPath(pPath);
            if (node == null) return;

            int idx = ImageIndexEx.FolderClose;
            int selectedIdx = ImageIndexEx.FolderOpen;
            getImageFromPath(pPath, ref idx, ref selectedIdx);
            node.ImageIndex = idx;
            node.SelectedImageIndex = selectedIdx;
        }

        /// <summary>
        /// Recomputes the icon pair of the chosen node from its folder's files. Root nodes (no
        /// parent) keep their drive or desktop icon, although their path is still scanned.
        /// </summary>
        public void setImageSelectNode(NodeState pNodeState)
        {
            string path = "";
            if (NodeState.Before == pNodeState)
            {
                path = getPathFromNode(mBeforeSelectedNode);
            }
            else if (NodeState.After == pNodeState)
            {
                path = getPathFromNode(mAfterSelectedNode);
            }
            else
            {
                path = getPathFromNode(SelectedNode);
            }

            int idx = ImageIndexEx.FolderClose;
            int selectedIdx = ImageIndexEx.FolderOpen;
            getImageFromPath(path, ref idx, ref selectedIdx);
            if (NodeState.Before == pNodeState)
            {
                if (mBeforeSelectedNode.Parent != null)
                {
                    mBeforeSelectedNode.ImageIndex = idx;
                    mBeforeSelectedNode.SelectedImageIndex = selectedIdx;
                }
            }
            else if (NodeState.After == pNodeState)
            {
                if (mAfterSelectedNode.Parent != null)
                {
                    mAfterSelectedNode.ImageIndex = idx;
                    mAfterSelectedNode.SelectedImageIndex = selectedIdx;
                }
            }
            else
            {
                if (SelectedNode.Parent != null)
                {
                    SelectedNode.ImageIndex = idx;
                    SelectedNode.SelectedImageIndex = selectedIdx;
                }
            }
        }

        /// <summary>
        /// Builds a path by walking up to the root. The desktop root gives mDeskTopUserPath and a
        /// drive root gives its DirectoryName; for example a node "B" under "A" under root "C:\"
        /// gives "C:\A\B".
        /// </summary>
        public string getPathFromNode(TreeNode node)
        {
            if (node.Parent == null)
            {
                if ((Properties.Resources.Text_Tree_DeskTop == node.Text))
                {
                    return mDeskTopUserPath;
                }
                return ((TreeNodeEx)node).DirectoryName;
            }
            else return Path.Combine(getPathFromNode(node.Parent), node.Text);
        }

        /// <summary>
        /// The list paste works through; this control does not fill it itself.
        /// </summary>
        public List<CopyFileInfo> CopyFiles
        {
            get { return mCopyFiles; }
            set { mCopyFiles = value; }
        }

        /// <summary>
        /// Paste mode, read by changeMenuEnable and paste.
        /// </summary>
        public CopyStatus CopyStatus
        {
            get { return mCopyStatus; }
            set { mCopyStatus = value; }
        }

        /// <summary>
        /// 必要なコンポーネントの初期化
        /// </summary>
        private void initializeComponent()
        {
            // ImageList must be set before nodes are created, since nodes only store index numbers
            // into it.
            mIcons = makeImageList();
            ImageList = mIcons;

            // Keeps the selected folder highlighted when focus moves to another control.
            HideSelection = false;

            // Enables in-place renaming; beforeLabelEdit and afterLabelEdit refuse roots and apply
            // the rename to disk.
            LabelEdit = true;

            // Only controls of these types are accepted as drops; mDropReceiver_Droped checks the
            // exact type again.
            List<Type> types = new List<Type>()
            {
                typeof(SOLNEVEX.Data.Pattern.PatternBlock),
                typeof(SOLNEVEX.Data.Dxf.DxfBlock)
            };
            mDropReceiver = new ElveMex.DragDrop.DragDropReceiver(types);
            mDropReceiver.Attach(this);

            mDropReceiver.Droped += mDropReceiver_Droped;

            mDropReceiver.DragOver += mDropReceiver_DragOver;
        }

        private void addUserEvent()
        {
            // BeforeExpand fills the next level, AfterSelect reports the path, MouseDown prepares
            // the context menu, and the label edits carry out renames.
            BeforeExpand += beforeExpand;
            AfterSelect += selectNode;
            MouseDown += mouseDown;
            BeforeLabelEdit += beforeLabelEdit;
            AfterLabelEdit += afterLabelEdit;

            KeyUp += keyUp;

            DragEnter += dragEnter;
            DragLeave += dragLeave;

            Disposed += TreeViewEx_Disposed;
        }

        /// <summary>
        /// A right click selects the node under the cursor and sets the menu items' enabled state
        /// first, so menu commands act on that node. A click off a node returns early.
        /// </summary>
        private void mouseDown(object sender, MouseEventArgs e)
        {
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            if (MouseButtons.Right == e.Button)
            {
                TreeViewEx tv = sender as TreeViewEx;
                if (tv == null) return;

                TreeNodeEx node = tv.GetNodeAt(e.Location) as TreeNodeEx;
                if (node == null) return;

                changeMenuEnable(node);

                tv.SelectedNode = tv.GetNodeAt(e.Location) as TreeNodeEx;
            }

            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Fills the children of each child of the opening node, one level ahead, so those children
        /// show an expand glyph when they have subfolders. Nodes already filled return at once
        /// through IsSubDirectoriesAdded.
        /// </summary>
        private void beforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            TreeNodeEx tn = e.Node as TreeNodeEx;
            if (tn == null) return;

            if (StartTreeMake != null) StartTreeMake(tn.Nodes.Count);
            if (Properties.Resources.Text_Tree_DeskTop == tn.Text)
            {
                foreach (TreeNodeEx node in tn.Nodes)
                {
                    // Children of the desktop root take their path from mDeskTopUserPath plus the
                    // node text.
                    makeChildNodesFromPath(node, mDeskTopUserPath + "\\" + node.Text, false);
                    if (StepTreeMake != null) StepTreeMake();
                }
            }
            else
            {
                foreach (TreeNodeEx node in tn.Nodes)
                {
                    makeChildNodesFromNode(node);
                    if (StepTreeMake != null) StepTreeMake();
                }
            }
            if (FinishTreeMake != null) FinishTreeMake();

            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// For each dropped control that is exactly a PatternBlock or DxfBlock, copies or moves its
        /// file and its note file into the selected folder. It returns -1 when the sender is not
        /// this tree type, otherwise 0.
        /// </summary>
        private int mDropReceiver_Droped(object sender, ElveMex.DragDrop.DragDropedEventArgs e)
        {
            TreeViewEx tv = sender as TreeViewEx;
            if (tv == null) return -1;

            // Cleared before the selection changes below, so the final reselection raises
            // NodeSelected again.
            mDropping = false;

            foreach (Control ctrl in e.DropedItem)
            {
                Data.Thumbnail thumbnail = null;

                if (ctrl.GetType() == typeof(Data.Pattern.PatternBlock)) thumbnail = ctrl as Data.Pattern.PatternBlock;
                else if (ctrl.GetType() == typeof(Data.Dxf.DxfBlock)) thumbnail = ctrl as Data.Dxf.DxfBlock;

                if (thumbnail == null) continue;

                string srcFileName = thumbnail.FileName;
                string dstPath = Path.Combine(getPathFromNode(tv.SelectedNode), Path.GetFileName(srcFileName));

                // The note keeps its file name and changes only directory; for example with note
                // name n, "D:\P\a.ptj" gives source "D:\P\n" and target "<target folder>\n".
                string srcNoteName = Path.GetFileName(Data.Thumbnail.getNoteName(srcFileName));
                string dstNoteFileName = srcNoteName;
                srcNoteName = Path.Combine(Path.GetDirectoryName(srcFileName), srcNoteName);
                dstNoteFileName = Path.Combine(Path.GetDirectoryName(dstPath), dstNoteFileName);
                
                // Dropping onto the folder the file already lives in shows an error and returns at
                // once, skipping the remaining items and the icon refresh below.
                if (srcNoteName == dstNoteFileName)
                {
                    MessageBox.Show(Properties.Resources.Text_Msg_Error022, "SOLNEVEX", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }

                // The shell dialogs show progress and overwrite prompts; a user cancel does
                // nothing. Effects other than Copy or Move leave the files untouched.
                if (DragDropEffects.Copy == e.Effects)
                {
                    Microsoft.VisualBasic.FileIO.FileSystem.CopyFile(srcFileName, dstPath,
                                Microsoft.VisualBasic.FileIO.UIOption.AllDialogs,
                                Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);

                    // A note file is copied only when one exists beside the source file.
                    if (File.Exists(srcNoteName))
                    {
                        Microsoft.VisualBasic.FileIO.FileSystem.CopyFile(srcNoteName, dstNoteFileName,
                                Microsoft.VisualBasic.FileIO.UIOption.AllDialogs,
                                Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);
                    }
                }
                else if (DragDropEffects.Move == e.Effects)
                {
                    Microsoft.VisualBasic.FileIO.FileSystem.MoveFile(srcFileName, dstPath,
                                Microsoft.VisualBasic.FileIO.UIOption.AllDialogs,
                                Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);
                    if (File.Exists(srcNoteName))
                    {
                        Microsoft.VisualBasic.FileIO.FileSystem.MoveFile(srcNoteName, dstNoteFileName,
                                Microsoft.VisualBasic.FileIO.UIOption.AllDialogs,
                                Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);
                    }
                }
            }
            // Both the node selected before the drag and the drop target are re-iconed, and the
            // old selection is selected again.
            mAfterSelectedNode = tv.SelectedNode;
            setImageSelectNode(NodeState.Before);
            setImageSelectNode(NodeState.After);
            tv.SelectedNode = mBeforeSelectedNode;

            return 0;
        }

        /// <summary>
        /// While dragging, the node under the cursor becomes selected to show the target. mDropping
        /// keeps selectNode from raising NodeSelected on each of these passing selections.
        /// </summary>
        private void mDropReceiver_DragOver(object sender, Point e)
        {
            // Takes focus on every drag pass.
            Focus();

            TreeViewEx tv = sender as TreeViewEx;
            if (tv == null) return;

            TreeNodeEx node = tv.GetNodeAt(e) as TreeNodeEx;
            if (node == null) return;

            // Set before SelectedNode changes, because that change raises AfterSelect and
            // selectNode checks this flag.
            mDropping = true;

            tv.SelectedNode = node;
        }

        /// <summary>
        /// F2 starts a rename of the selected node, the same as the Rename menu item.
        /// </summary>
        private void keyUp(object sender, KeyEventArgs e)
        {
            TreeViewEx tv = sender as TreeViewEx;
            if (tv == null) return;

            if (Keys.F2 == e.KeyCode)
            {
                if (tv.SelectedNode != null && tv.LabelEdit)
                {
                    rename(tv);
                }
            }
        }

        /// <summary>
        /// Roots, the drives and the desktop, cannot be renamed. The old text is saved even when
        /// the edit is cancelled.
        /// </summary>
        private void beforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Node.Parent == null)
            {
                e.CancelEdit = true;
            }

            mBeforeName = e.Node.Text;
        }
       
        /// <summary>
        /// Renames the directory on disk to match the edited label. A null label means the edit
        /// ended without a change. Invalid characters or leading or trailing spaces give Error009,
        /// a sibling with the same text gives Error010, and a failed rename gives Error009. Each
        /// error cancels the edit, so the node keeps its old text.
        /// </summary>
        private void afterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Node.Parent == null)
            {
                e.CancelEdit = true;
                return;
            }
            if (e.Label == null || string.Empty == e.Label)
            {
                e.CancelEdit = true;
                return;
            }
            string newName = e.Label;

            if (mBeforeName == newName)
            {
                e.CancelEdit = true;
                return;
            }
            
            char[] c = Path.GetInvalidPathChars();
            string errhead = string.Empty;
            bool okflg = true;

            string beforePath = "";
            string afterPath = "";
            if (newName.IndexOfAny(c) < 0)
            {
                string workName = newName.TrimStart();
                workName = workName.TrimEnd();
                if (newName != workName)
                {
                    errhead = Properties.Resources.Text_Msg_Error009;
                    okflg = false;
                }
            }
            else
            {
                errhead = Properties.Resources.Text_Msg_Error009;
                okflg = false;
            }

            // The break stops at the first duplicate, so okflg ends true only when no other
            // sibling has the new text; the comparison is case-sensitive.
            if (okflg)
            {
                // 同じファイル名が存在するか確認
                foreach (TreeNode node in e.Node.Parent.Nodes)
                {
                    if (node != e.Node && node.Text == newName)
                    {
                        errhead = Properties.Resources.Text_Msg_Error010;
                        okflg = false;
                        break;
                    }
                    else
                    {
                        okflg = true;
                    }
                }

            }

            if (okflg)
            {
                beforePath = Path.Combine(getPathFromNode(e.Node.Parent), mBeforeName);
                afterPath = Path.Combine(getPathFromNode(e.Node.Parent), newName);
                try
                {
                    // RenameDirectory takes the full old path but only the new name.
                    Microsoft.VisualBasic.FileIO.FileSystem.RenameDirectory(beforePath, newName);
                    okflg = true;
                }
                catch (Exception)
                {
                    errhead = Properties.Resources.Text_Msg_Error009;
                    okflg = false;
                }
            }

            if (okflg)
            {
                // Success leaves the edit in place, so the node takes the new label and the new
                // path is reported.
                if (NodeSelected != null) NodeSelected(afterPath);
            }
            else
            {
                MessageBox.Show(errhead, "SOLNEVEX", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.CancelEdit = true;
            }
        }

        /// <summary>
        /// Saves the selection so it can be restored after the drag, and offers Copy as the effect.
        /// </summary>
        private void dragEnter(object sender, DragEventArgs e)
        {
            TreeViewEx tv = sender as TreeViewEx;
            if (tv == null) return;

            mBeforeSelectedNode = tv.SelectedNode;
            e.Effect = System.Windows.Forms.DragDropEffects.Copy;
        }

        private void dragLeave(object sender, EventArgs e)
        {
            TreeViewEx tv = sender as TreeViewEx;
            if (tv == null) return;

            // The flag is still set while the old selection is restored, so this restore raises no
            // NodeSelected; the flag is cleared afterwards.
            tv.SelectedNode = mBeforeSelectedNode;
            mDropping = false;
        }

        /// <summary>
        /// Menu handlers act on this control's selected node, which mouseDown set to the
        /// right-clicked node.
        /// </summary>
        private void rename_menu(object sender, EventArgs e)
        {
            rename(this);
        }

        private void createFolder_menu(object sender, EventArgs e)
        {
            createFolder(this);
        }

        private void deleteFolder_menu(object sender, EventArgs e)
        {
            deleteFolder(this);
        }

        private void paste_menu(object sender, EventArgs e)
        {
            paste(this);
        }

        private void explore_menu(object sender, EventArgs e)
        {
            explore(this);
        }
        private void property_menu(object sender, EventArgs e)
        {
            property(this);
        }
        
        /// <summary>
        /// Fills pParent's children using the path worked out from the node chain.
        /// </summary>
        private void makeChildNodesFromNode(TreeNodeEx pParent)
        {
            makeChildNodesFromPath(pParent, getPathFromNode(pParent), false);
        }

        /// <summary>
        /// Adds one child node per visible, listable subdirectory of pPath and then marks pParent
        /// as filled. With blAdd false, a node already filled returns at once.
        /// </summary>
        private void makeChildNodesFromPath(TreeNodeEx pParent, string pPath, bool blAdd)
        {
            if (!blAdd)
            {
                //既に子Nodeを追加していたら終了
                if (pParent.IsSubDirectoriesAdded) return;
            }

            FileAttributes attributes;
            List<string> lstDir = getSubDirectories(pPath);
            foreach (string p in lstDir)
            {
                DirectoryInfo di = new DirectoryInfo(p);
                string[] sFiles = null;
                // A directory whose files cannot be listed, for example when access is denied, is
                // left out of the tree.
                try
                {
                    sFiles = Directory.GetFiles(p);
                }
                catch
                {
                    continue;
                }

                attributes = File.GetAttributes(p);
                // Hidden directories are not shown.
                if (FileAttributes.Hidden == (attributes & FileAttributes.Hidden)) continue;

                int idx = ImageIndexEx.FolderClose;
                int selectedIdx = ImageIndexEx.FolderOpen;
                getImageFromPath(p, ref idx, ref selectedIdx);

                // The node text is the directory name, which getPathFromNode later joins back into
                // the path.
                TreeNodeEx node = new TreeNodeEx(di.Name, idx, selectedIdx, NodeType.Folder);
                node.ContextMenuStrip = makeRClickMenu();

                //子Nodeの追加
                pParent.Nodes.Add(node);
            }

            // 子Nodeを追加したので、フラグを立てておく
            pParent.IsSubDirectoriesAdded = true;
        }

        /// <summary>
        /// Any error while listing subdirectories gives an empty list, so the parent is still
        /// marked as filled but gets no children.
        /// </summary>
        private List<string> getSubDirectories(string pPath)
        {
            List<string> lstDir = new List<string>();

            string[] pDirs = null;
            try
            {
                pDirs = Directory.GetDirectories(pPath);
            }
            catch
            {
                return lstDir;
            }

            foreach (string p in pDirs)
            {
                lstDir.Add(p);
            }
            return lstDir;
        }

        /// <summary>
        /// Images are added in the exact order that ImageIndexEx numbers them. Magenta becomes
        /// transparent in every image except the desktop one.
        /// </summary>
        private ImageList makeImageList()
        {
            Bitmap bmp;
            ImageList ilist = new ImageList();

            bmp = Properties.Resources.b16_CDROM;
            bmp.MakeTransparent(Color.Magenta);
            ilist.Images.Add(bmp);

            bmp = Properties.Resources.b16_FD;
            bmp.MakeTransparent(Color.Magenta);
            ilist.Images.Add(bmp);

            bmp = Properties.Resources.b16_FOLDERCLOSE;
            bmp.MakeTransparent(Color.Magenta);
            ilist.Images.Add(bmp);

            bmp = Properties.Resources.b16_FOLDEROPEN;
            bmp.MakeTransparent(Color.Magenta);
            ilist.Images.Add(bmp);

            bmp = Properties.Resources.b16_FOLDERPLKCLOSE1;
            bmp.MakeTransparent(Color.Magenta);
            ilist.Images.Add(bmp);

            bmp = Properties.Resources.b16_FOLDERPLKCLOSE2;
            bmp.MakeTransparent(Color.Magenta);
            ilist.Images.Add(bmp);

            bmp = Properties.Resources.b16_FOLDERPLKCLOSE3;
            bmp.MakeTransparent(Color.Magenta);
            ilist.Images.Add(bmp);

            bmp = Properties.Resources.b16_FOLDERPLKOPEN1;
            bmp.MakeTransparent(Color.Magenta);
            ilist.Images.Add(bmp);

            bmp = Properties.Resources.b16_FOLDERPLKOPEN2;
            bmp.MakeTransparent(Color.Magenta);
            ilist.Images.Add(bmp);

            bmp = Properties.Resources.b16_FOLDERPLKOPEN3;
            bmp.MakeTransparent(Color.Magenta);
            ilist.Images.Add(bmp);

            bmp = Properties.Resources.b16_HD;
            bmp.MakeTransparent(Color.Magenta);
            ilist.Images.Add(bmp);

            bmp = Properties.Resources.b16_NET;
            bmp.MakeTransparent(Color.Magenta);
            ilist.Images.Add(bmp);

            bmp = Properties.Resources.b16_DESKTOP;
            ilist.Images.Add(bmp);

            return ilist;
        }

        /// <summary>
        /// Takes an extension that includes its dot; ".PTJ" and ".ptj" both give true.
        /// </summary>
        private bool isPatFile(string pExtension)
        {
            if (4 != pExtension.Length) return false;

            bool ret = false;
            if (".ptj" == pExtension.ToLower())
            {
                ret = true;
            }
            return ret;
        }

        private bool isDxfFile(string pExtension)
        {
            if (4 != pExtension.Length) return false;

            bool ret = false;
            if (".dxf" == pExtension.ToLower())
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// True for ".jst", ".jtl" or ".jep" in any letter case.
        /// </summary>
        private bool isStepFile(string pExtension)
        {
            bool ret = false;
            switch (pExtension.ToLower())
            {
            case ".jst":
                ret = true;
                break;
            case ".jtl":
            case ".jep":
                ret = true;
                break;
            default:
                ret = false;
                break;
            }
            return ret;
        }

        /// <summary>
        /// Each node gets its own menu. Items must stay in the order TreeViewMenuIndex expects, and
        /// each item carries a 5x5 blank bitmap as its image.
        /// </summary>
        private ContextMenuStrip makeRClickMenu()
        {
            ContextMenuStrip ctMenu = new ContextMenuStrip();
            ctMenu.Items.Add(Properties.Resources.Text_TreeRightClick_Rename,new Bitmap(5,5), rename_menu);
            ctMenu.Items.Add(Properties.Resources.Text_TreeRightClick_CreateFolder, new Bitmap(5, 5), createFolder_menu);
            ctMenu.Items.Add(Properties.Resources.Text_TreeRightClick_DeleteFolder, new Bitmap(5, 5), deleteFolder_menu);
            ctMenu.Items.Add(new ToolStripSeparator());
            ctMenu.Items.Add(Properties.Resources.Text_TreeRightClick_Paste, new Bitmap(5, 5), paste_menu);
            ctMenu.Items.Add(new ToolStripSeparator());
            ctMenu.Items.Add(Properties.Resources.Text_TreeRightClick_Explore, new Bitmap(5, 5), explore_menu);
            ctMenu.Items.Add(Properties.Resources.Text_TreeRightClick_Property, new Bitmap(5, 5), property_menu);

            return ctMenu;
        }

        /// <summary>
        /// Drives and the desktop root cannot be renamed or deleted, and Paste is enabled only when
        /// CopyStatus is not None. The other items are never changed here.
        /// </summary>
        private void changeMenuEnable(TreeNodeEx pNode)
        {
            ToolStripItemCollection ctMenus = pNode.ContextMenuStrip.Items;
            if (NodeType.Drive == pNode.Type)
            {
                ctMenus[TreeViewMenuIndex.Rename].Enabled = false;
            }
            else if (Properties.Resources.Text_Tree_DeskTop == pNode.Text)
            {
                ctMenus[TreeViewMenuIndex.Rename].Enabled = false;
            }
            else
            {
                ctMenus[TreeViewMenuIndex.Rename].Enabled = true;
            }

            if (NodeType.Drive == pNode.Type)
            {
                ctMenus[TreeViewMenuIndex.DeleteFolder].Enabled = false;
            }
            else if (Properties.Resources.Text_Tree_DeskTop == pNode.Text)
            {
                ctMenus[TreeViewMenuIndex.DeleteFolder].Enabled = false;
            }
            else
            {
                ctMenus[TreeViewMenuIndex.DeleteFolder].Enabled = true;
            }

            if (CopyStatus.None == mCopyStatus)
            {
                ctMenus[TreeViewMenuIndex.Paste].Enabled = false;
            }
            else
            {
                ctMenus[TreeViewMenuIndex.Paste].Enabled = true;
            }
        }

        /// <summary>
        /// Starts in-place editing; afterLabelEdit carries out the rename on disk.
        /// </summary>
        private void rename(TreeViewEx pView)
        {
            pView.SelectedNode.BeginEdit();
        }

        /// <summary>
        /// Creates "Folder" in the selected folder, or "Folder1", "Folder2" and so on, whichever is
        /// the first free name. Then it adds the node and starts a rename. Any error is ignored.
        /// </summary>
        private void createFolder(TreeViewEx pView)
        {
            string folderName = "Folder";
            string paths = Path.Combine(getPathFromNode(pView.SelectedNode), folderName);
            try
            {
                int iNo = 0;
                while (Directory.Exists(paths))
                {
                    iNo++;
                    paths = Path.Combine(getPathFromNode(pView.SelectedNode), folderName + iNo.ToString());
                }

                Microsoft.VisualBasic.FileIO.FileSystem.CreateDirectory(paths);

                folderName = Path.GetFileName(paths);
                TreeNodeEx node = new TreeNodeEx(folderName, ImageIndexEx.FolderClose, ImageIndexEx.FolderOpen, NodeType.Folder);
                node.ContextMenuStrip = makeRClickMenu();
                pView.SelectedNode.Nodes.Add(node);
                node.BeginEdit();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends the folder to the recycle bin with the shell dialogs. A user cancel throws, the
        /// exception is caught, and the node stays.
        /// </summary>
        private void deleteFolder(TreeViewEx pView)
        {
            string paths = getPathFromNode(pView.SelectedNode);
            try
            {
                Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(paths,
                                Microsoft.VisualBasic.FileIO.UIOption.AllDialogs,
                                Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin,
                                Microsoft.VisualBasic.FileIO.UICancelOption.ThrowException);
                pView.SelectedNode.Remove();
            }
            catch
            { }
        }

        /// <summary>
        /// Resolves each CopyFiles entry, by its type tag, to exact file names in its directory's
        /// top level. Each file is moved or copied into the selected folder according to
        /// CopyStatus, and the folders involved are re-iconed. A copy onto the same path is
        /// skipped.
        /// </summary>
        private void paste(TreeViewEx pView)
        {
            string path = getPathFromNode(pView.SelectedNode);
            foreach (CopyFileInfo c in mCopyFiles)
            {
                ReadOnlyCollection<string> fileList = null;

                try
                {
                    switch (c.Type) {
                    case "J STEP":
                        {
                            string[] files = { c.FileName + ".jst" };
                            fileList = Microsoft.VisualBasic.FileIO.FileSystem.GetFiles(c.Directory,
                                    Microsoft.VisualBasic.FileIO.SearchOption.SearchTopLevelOnly, files);
                        }
                        break;
                    case "J SET":
                        {
                            string[] files = { c.FileName + ".jtl", c.FileName + ".jep" };
                            fileList = Microsoft.VisualBasic.FileIO.FileSystem.GetFiles(c.Directory,
                                    Microsoft.VisualBasic.FileIO.SearchOption.SearchTopLevelOnly, files);
                        }
                        break;
                    case "G SET":
                        {
                            string[] files = { c.FileName + ".dsk", c.FileName + ".dsg" };
                            fileList = Microsoft.VisualBasic.FileIO.FileSystem.GetFiles(c.Directory,
                                    Microsoft.VisualBasic.FileIO.SearchOption.SearchTopLevelOnly, files);
                        }
                        break;
                    case "G STEP":
                        {
                            string[] files = { c.FileName + ".pgs" };
                            fileList = Microsoft.VisualBasic.FileIO.FileSystem.GetFiles(c.Directory,
                                    Microsoft.VisualBasic.FileIO.SearchOption.SearchTopLevelOnly, files);
                        }
                        break;
                    }
                }
                catch
                {
                    // A directory lookup that fails skips this entry; the others are still pasted.
                    continue;
                }

                foreach (string file in fileList)
                {
                    FileInfo fileInfo = new FileInfo(file);
                    if (CopyStatus.Cut == mCopyStatus || CopyStatus.AddCut == mCopyStatus)
                    {
                        Microsoft.VisualBasic.FileIO.FileSystem.MoveFile(file, Path.Combine(path, fileInfo.Name),
                                Microsoft.VisualBasic.FileIO.UIOption.AllDialogs,
                                Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);
                    }
                    else if (CopyStatus.Copy == mCopyStatus || CopyStatus.AddCopy == mCopyStatus)
                    {
                        if (file.Equals(Path.Combine(path, fileInfo.Name)))
                        {
                            continue;
                        }
                        Microsoft.VisualBasic.FileIO.FileSystem.CopyFile(file, Path.Combine(path, fileInfo.Name),
                                Microsoft.VisualBasic.FileIO.UIOption.AllDialogs,
                                Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);
                    }
                }
                foreach (string file in fileList)
                {
                    // Re-icons each source folder, since a move may have taken its last pattern or
                    // step file; folders not loaded in the tree are skipped by
                    // setImageSpecialNode.
                    setImageSpecialNode(System.IO.Path.GetDirectoryName(file));
                }
                setImageSelectNode(NodeState.Select);
            }
            // Reports the target folder so its listing can be refreshed.
            selectNode(this, new TreeViewEventArgs(pView.SelectedNode));
        }

        private void explore(TreeViewEx pView)
        {
            // Opens the selected folder in the desktop's file manager; a failure to start it is
            // ignored.
            string path = getPathFromNode(pView.SelectedNode);

            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();

            psi.FileName = path;
            psi.Verb = "explore";
            // Mono's shell execute gives up before it starts the desktop's opener, so on Linux
            // the folder is handed to xdg-open itself.
            if (PlatformID.Unix == Environment.OSVersion.Platform)
            {
                psi.FileName = "xdg-open";
                psi.Arguments = "\"" + path + "\"";
            }

            try
            {
                System.Diagnostics.Process.Start(psi);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Opens the shell's properties dialog for the selected folder through Other.Shell32; any
        /// exception is ignored.
        /// </summary>
        private void property(TreeViewEx pView)
        {
            string path = getPathFromNode(pView.SelectedNode);

            try
            {
                Other.Shell32.SHObjectProperties(IntPtr.Zero, Other.Shell32.SHOP_FILEPATH, path, string.Empty);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Scans the visible files directly in pPath and picks one of four icon pairs. For example,
        /// a folder with a.dxf and b.jst gets FolderClosePatStep and FolderOpenPatStep, and a
        /// folder with neither kind keeps the plain pair. Exceptions from listing the folder reach
        /// the caller.
        /// </summary>
        private void getImageFromPath(string pPath, ref int pidx, ref int pselectedIdx)
        {
            FileAttributes attributes;
            string[] files = null;
            files = Directory.GetFiles(pPath);

            bool patFile = false;
            bool stepFile = false;
            foreach (string p in files)
            {
                FileInfo fi = new FileInfo(p);
                attributes = File.GetAttributes(p);
                if (FileAttributes.Hidden == (attributes & FileAttributes.Hidden)) continue;

                if (isPatFile(fi.Extension) || isDxfFile(fi.Extension))
                {
                    patFile = true;
                }

                if (isStepFile(fi.Extension))
                {
                    stepFile = true;
                }
            }

            pidx = ImageIndexEx.FolderClose;
            pselectedIdx = ImageIndexEx.FolderOpen;
            // The pattern flag covers both .ptj and .dxf files; the step flag covers the three
            // extensions accepted by isStepFile.
            if (patFile & stepFile)
            {
                pidx = ImageIndexEx.FolderClosePatStep;
                pselectedIdx = ImageIndexEx.FolderOpenPatStep;
            }
            else if (patFile && !stepFile)
            {
                pidx = ImageIndexEx.FolderClosePat;
                pselectedIdx = ImageIndexEx.FolderOpenPat;
            }
            else if (!patFile & stepFile)
            {
                pidx = ImageIndexEx.FolderCloseStep;
                pselectedIdx = ImageIndexEx.FolderOpenStep;
            }
        }
    }
}
