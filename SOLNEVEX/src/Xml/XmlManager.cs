/*
 * Writes an object to an XML file, or fills one from such a file, using XmlSerializer for the
 * object's runtime type. Both methods build the full path the same way through GetPathXmlData and
 * create the parent folder if it is missing. They then change the working directory while the
 * serializer runs and put it back afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;


namespace SOLNEVEX.Xml
{
    /// <summary>
    /// Saves and loads objects as XML under the user's roaming AppData SOLNEVEX folder; file names
    /// are relative to that folder.
    /// </summary>
    public class XmlManager
    {
        // データ書き込み
        public void WriteToXmlData(object pDataSource, string pFileName)
        {
            // Example: pFileName Setting\Path.xml becomes <AppData>\SOLNEVEX\Setting\Path.xml, and
            // the text before the last backslash, <AppData>\SOLNEVEX\Setting, is created if it is
            // absent; a bare Path.xml yields <AppData>\SOLNEVEX as the folder.
            pFileName = GetPathXmlData() + pFileName;

            //ファイルパスが無い場合追加
            string tDirectoryPath = pFileName.Remove(pFileName.LastIndexOf(@"\"));
            if(!Directory.Exists(tDirectoryPath))
            {
                Directory.CreateDirectory(tDirectoryPath);
            }

            //カレントディレクトリ保存
            string tCurrentDirectory = Environment.CurrentDirectory;
            // The working directory is switched to the program folder while serializing and
            // restored afterwards, as the stream is closed, even when serializing fails.
            Environment.CurrentDirectory = Application.StartupPath;

            // The serializer is built from the runtime type, so a value typed as object is still
            // written with all of its own public members.
            XmlSerializer tSerializer = new XmlSerializer(pDataSource.GetType());
            // FileMode.Create replaces any existing file of that name.
            FileStream tFileStream = new FileStream(pFileName, FileMode.Create, FileAccess.Write);

            try
            {
                tSerializer.Serialize(tFileStream, pDataSource);
            }
            finally
            {
                tFileStream.Close();
                tFileStream.Dispose();

                Environment.CurrentDirectory = tCurrentDirectory;
            }
        }

        // データ読み込み
        public void ReadXmlData(ref object pTargetObject, string pFileName)
        {
            pFileName = GetPathXmlData() + pFileName;

            //ファイルパスが無い場合追加
            string tDirectoryPath = pFileName.Remove(pFileName.LastIndexOf(@"\"));
            if (!Directory.Exists(tDirectoryPath))
            {
                Directory.CreateDirectory(tDirectoryPath);
            }

            //カレントディレクトリ保存
            string tCurrentDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Application.StartupPath;

            // pTargetObject must be non-null, because its runtime type chooses the serializer; on
            // success the reference is replaced by a newly built object.
            XmlSerializer tSerializer = new XmlSerializer(pTargetObject.GetType());
            try
            {
                FileStream tFileStream = new FileStream(pFileName, FileMode.Open,
                                                        FileAccess.Read);

                try
                {
                    // Malformed XML raises InvalidOperationException and a missing file raises
                    // FileNotFoundException; both are ignored and leave pTargetObject as the
                    // caller passed it, so the caller keeps its defaults.
                    pTargetObject = tSerializer.Deserialize(tFileStream);
                }
                catch (InvalidOperationException)
                {
                }

                tFileStream.Close();
                tFileStream.Dispose();
            }
            catch (FileNotFoundException)
            {
            }

            Environment.CurrentDirectory = tCurrentDirectory;
        }

        /// <summary>
        /// xmlファイルの保存先パスを返します。
        /// </summary>
        public string GetPathXmlData()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\SOLNEVEX\";
        }
    }
}
