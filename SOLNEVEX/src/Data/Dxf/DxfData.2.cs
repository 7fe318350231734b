namespace SOLNEVEX.Data.Dxf
{
    /// <summary>
    /// One group code and value pair; immutable because both fields are set only in the
    /// constructor.
    /// </summary>
    public class DxfData
    {
        private int mGroup;
        private string mValue;

        /// <summary>
        /// Null pValue is stored as is; callers should expect Value may be null.
        /// </summary>
        public DxfData(int pGroup, string pValue)
        {
            mGroup = pGroup;
            mValue = pValue;
        }

        public int Group
        {
            get { return mGroup; }
        }

        public string Value
        {
            get { return mValue; }
        }
    }
}
