/*
 * Saves and loads a LocalSettings object as XML in LocalSetting.config under App.MyDocumentFolder,
 * reporting success as a bool instead of throwing.
 */
using System.Windows;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Input;

namespace TPPenUT
{
    internal class LocalSettingsHelper
    {
        public static bool Serialize(LocalSettings LocalSetting)
        {
            try
            {
                string strFilePath = string.Empty;
                // The current App.MyPanelInputMode is copied into the object before writing, so
                // the saved InputMode reflects the app rather than the caller's value.
                LocalSetting.InputMode = App.MyPanelInputMode;

                strFilePath = string.Format("{0}\\{1}", App.MyDocumentFolder, "LocalSetting.config");
                XmlSerializer xs = new XmlSerializer(typeof(LocalSettings));

                // The file is closed even when writing fails.
                using (FileStream fileStream = new FileStream(strFilePath, FileMode.Create))
                {
                    xs.Serialize(fileStream, LocalSetting);
                    fileStream.Close();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// LocalSetting is replaced only on success; a missing file, a root element the serializer
        /// cannot read, or a parse error returns false and leaves it as passed in.
        /// </summary>
        public static bool Deserialize(ref LocalSettings LocalSetting)
        {
            try
            {
                string strFilePath = string.Empty;
                strFilePath = string.Format("{0}\\{1}", App.MyDocumentFolder, "LocalSetting.config");
                XmlSerializer xs = new XmlSerializer(typeof(LocalSettings));

                FileStream fileStream = new FileStream(strFilePath, FileMode.Open);

                try
                {
                    System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(fileStream);
                    // With no resolver, external resources referenced by the file are not fetched
                    // during the check.
                    xmlReader.XmlResolver = null;

                    if (xs.CanDeserialize(xmlReader))
                    {
                        // The check has already read into the stream, so the file is reopened to
                        // deserialize from the start.
                        fileStream.Close();

                        fileStream = new FileStream(strFilePath, FileMode.Open);

                        LocalSetting = xs.Deserialize(fileStream) as LocalSettings;
                    }
                    else
                    {
                        fileStream.Close();
                        fileStream.Dispose();
                        return false;
                    }
                }
                catch
                {
                    fileStream.Close();
                    return false;
                }

                fileStream.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
