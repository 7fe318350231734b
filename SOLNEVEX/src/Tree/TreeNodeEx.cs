/*
 * Extends the WinForms tree node with three extra values: a settable flag saying whether
 * subdirectories have been added, a directory name that starts as the node's display text, and a
 * node type fixed at construction.
 */
using System;

namespace SOLNEVEX.Tree
{
    public class TreeNodeEx : System.Windows.Forms.TreeNode
    {
        private bool mIsSubDirectoriesAdded;
        private String mDirectoryName;
        private NodeType mType;

        public TreeNodeEx(String pText, int pImageIndex, int pSelectedImageIndex, NodeType pType)
            : base(pText, pImageIndex, pSelectedImageIndex)
        {
            initializeComponent();
            // This is stored separately from Text, so a later change to either one does not update
            // the other.
            this.mDirectoryName = pText;
            this.mType = pType;
        }

        public bool IsSubDirectoriesAdded
        {
            get { return mIsSubDirectoriesAdded; }
            set { mIsSubDirectoriesAdded = value; }
        }

        public String DirectoryName
        {
            get { return mDirectoryName; }
            set { mDirectoryName = value; }
        }
        /// <summary>
        /// There is no setter, so the type can be set only through the constructor.
        /// </summary>
        public NodeType Type
        {
            get { return mType; }
        }

        private void initializeComponent()
        {
            mIsSubDirectoriesAdded = false;
        }
    }
}
