/*
 * Holds a file's directory, name and type as strings, plus five copy states numbered 0 to 4.
 */
using System;


namespace SOLNEVEX.Step
{
    public struct CopyFileInfo
    {
        public string Directory;
        public string FileName;
        public string Type;
    }

    public enum CopyStatus
    {
        None,
        Copy,
        Cut,
        AddCopy,
        AddCut,
    }
}
