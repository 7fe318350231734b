/*
 * Holds the folder and program paths the application keeps as settings: a working directory plus
 * separate PTN, DXF converter, step and sub paths in several variants. It is a plain data holder
 * with a public parameterless constructor and public read/write properties, the shape
 * XmlSerializer needs, so XmlManager can save and load it. Only DirectoryPath gets a starting
 * value; the rest stay null until they are set or read from a file.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace SOLNEVEX.Xml
{
    public class PathSetting
    {
        /// <summary>
        /// ディレクトリパス
        /// </summary>
        private string mDirectoryPath;

        /// <summary>
        /// プラス原点登録先アドレスパス
        /// </summary>
        private string mPTNGXPath;
        
        /// <summary>
        /// プラス原点登録先アドレスパス
        /// </summary>
        private string mPTNJXPath;

        /// <summary>
        /// DXF変換アドレス
        /// </summary>
        private string mDXFConverterPath;

        /// <summary>
        /// DXF変換アドレス
        /// </summary>
        private string mDXFConverterJPath;

        /// <summary>
        /// 英語工程アドレスパス
        /// </summary>
        private string mEStepPath;

        /// <summary>
        /// 汎工程アドレスパス
        /// </summary>
        private string mGStepPath;

        /// <summary>
        /// 日工程アドレスパス
        /// </summary>
        private string mJStepPath;

        /// <summary>
        /// 英語サブアドレスパス
        /// </summary>
        private string mESetPath;

        /// <summary>
        /// 汎サブアドレスパス
        /// </summary>
        private string mGSetPath;

        /// <summary>
        /// 日サブアドレスパス
        /// </summary>
        private string mJSetPath;

        /// <summary>
        /// 初期化コンストラクタ
        /// </summary>
        public PathSetting()
        {
            // Defaults to the user's Personal (documents) folder. XmlSerializer runs this
            // constructor before reading a file, so a file without a DirectoryPath element keeps
            // this default.
            this.mDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        public string DirectoryPath
        {
            get
            {
                return this.mDirectoryPath;
            }
            // No checks or normalisation: null, empty, or a path with or without a trailing
            // separator is stored and returned exactly as given.
            set
            {
                this.mDirectoryPath = value;
            }
        }

        /// <summary>
        /// Like every property below, this passes straight through to its field and starts as null;
        /// XmlSerializer leaves null strings out when writing, so an unset path is simply absent
        /// from the saved file.
        /// </summary>
        public string PTNGXPath
        {
            get
            {
                return this.mPTNGXPath;
            }
            set
            {
                this.mPTNGXPath = value;
            }
        }

        public string PTNJXPath
        {
            get
            {
                return this.mPTNJXPath;
            }
            set
            {
                this.mPTNJXPath = value;
            }
        }

        /// <summary>
        /// DXFConverterPath and DXFConverterJPath are stored separately, and setting one leaves the
        /// other unchanged.
        /// </summary>
        public string DXFConverterPath
        {
            get
            {
                return this.mDXFConverterPath;
            }
            set
            {
                this.mDXFConverterPath = value;
            }
        }
        
        public string DXFConverterJPath
        {
            get
            {
                return this.mDXFConverterJPath;
            }
            set
            {
                this.mDXFConverterJPath = value;
            }
        }

        /// <summary>
        /// The E, G and J step paths, like the E, G and J sub paths below, are three separate
        /// values; nothing in this class chooses among them by language.
        /// </summary>
        public string EStepPath
        {
            get
            {
                return this.mEStepPath;
            }
            set
            {
                this.mEStepPath = value;
            }
        }

        public string GStepPath
        {
            get
            {
                return this.mGStepPath;
            }
            set
            {
                this.mGStepPath = value;
            }
        }

        public string JStepPath
        {
            get
            {
                return this.mJStepPath;
            }
            set
            {
                this.mJStepPath = value;
            }
        }

        public string ESetPath
        {
            get
            {
                return this.mESetPath;
            }
            set
            {
                this.mESetPath = value;
            }
        }

        public string GSetPath
        {
            get
            {
                return this.mGSetPath;
            }
            set
            {
                this.mGSetPath = value;
            }
        }

        public string JSetPath
        {
            get
            {
                return this.mJSetPath;
            }
            set
            {
                this.mJSetPath = value;
            }
        }
    }
}
