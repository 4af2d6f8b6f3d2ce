/*
 * Saves and loads LocalSettings as an XML file. Both methods pick its path by the same rule:
 * machine-wide application data when Program.bAllUser is set, else Program.AppSaveDir when
 * AppSaveDirFlag is set, else the user's application data folder. Each returns false instead of
 * throwing when anything fails. Serialize first puts Program.LocalPenSettingList into the object
 * it writes. Deserialize opens the file twice: one pass checks the root element, then a fresh
 * stream reads the data. The caller's reference is replaced only when that read succeeds.
 */
using System.IO;
using System.Xml.Serialization;
using System;

namespace Setting
{
    /// <summary>
    /// ローカルペン設定シリアライズ用クラス
    /// </summary>
    class LocalPenSettingsHelper
    {
        //[mm]
        public static bool Serialize(LocalSettings LocalSetting)
        {
            // XML ファイルへのシリアライズ処理
            try
            {
                string settingFilePath = string.Empty;
                // This assigns the array reference, not its elements, so the file holds whatever
                // Program.LocalPenSettingList contains at this moment.
                LocalSetting.PenSettingList = Program.LocalPenSettingList;	//PenSettingListをLocalSettingにコピーしてからシリアライズ
                
                // ALL USERS時は、AllUsers\App Dataに保存
                if (Program.bAllUser)
                {
                    // Definition.LocalSettingFile is a relative path with subfolders, so the file
                    // sits two folders below the common application data folder.
                    settingFilePath = string.Format(@"{0}\{1}",
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        Definition.LocalSettingFile);
                }
                else
                {
                    //保存先指定時
                    if(Program.AppSaveDirFlag == true)
                    {
                        // A chosen save folder receives the bare file name, without the subfolders
                        // used in the other two cases.
                        settingFilePath = string.Format(@"{0}\{1}",
                                            Program.AppSaveDir, "LocalPenSetting.config");
                    }
                    else
                    {
                        // 通常時は、ユーザに合わせた特殊フォルダに保存
                        settingFilePath = string.Format(@"{0}\{1}",
                            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                            Definition.LocalSettingFile);
                    }
                }
                XmlSerializer serializer = new XmlSerializer(typeof(LocalSettings));
                // FileMode.Create overwrites an existing file; a missing directory throws and
                // returns false. The file is closed even when writing fails.
                using (FileStream fs = new FileStream(settingFilePath, FileMode.Create))
                {
                    serializer.Serialize(fs, LocalSetting);
                    fs.Close();
                }
            }
            catch
            {
                return false;
            }            
            // True is returned only after the whole object has been written and the stream closed.
            return true;
        }

        public static bool Deserialize(ref LocalSettings LocalSetting)
        {
            // XML ファイルから読み込んでデシリアライズして変数に格納する処理
            try
            {
                string settingFilePath = string.Empty;
                // ALL USERS時は、AllUsers\App Dataを参照する
                if (Program.bAllUser)
                {
                    settingFilePath = string.Format(@"{0}\{1}",
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        Definition.LocalSettingFile);
                }
                else
                {
                    //保存先指定時
                    if(Program.AppSaveDirFlag == true)
                    {
                        settingFilePath = string.Format(@"{0}\{1}",
                                            Program.AppSaveDir, "LocalPenSetting.config");
                    }
                    else 
                    {
                        // 通常時は、ユーザに合わせた特殊フォルダを参照する
                        settingFilePath = string.Format(@"{0}\{1}",
                                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                    Definition.LocalSettingFile);
                    }
                }
                XmlSerializer serializer = new XmlSerializer(typeof(LocalSettings));
                // FileMode.Open throws when the file does not exist; the outer catch then returns
                // false and LocalSetting keeps the object the caller passed.
                FileStream fs = new FileStream(settingFilePath, FileMode.Open);
            
                try
                {
                    System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fs);
                    // A null XmlResolver stops the reader from fetching external resources named
                    // in the document.
                    reader.XmlResolver = null;
                    // CanDeserialize tells whether the reader stands on a root element this
                    // serializer accepts. It moves the reader forward while checking, which is why
                    // the data is read from a new stream.
                    if (serializer.CanDeserialize(reader))
                    {
                        // The check has consumed part of the stream, so the file is reopened to
                        // read from its start.
                        fs.Close();
                        fs = new FileStream(settingFilePath, FileMode.Open);
                        System.Xml.XmlTextReader dataReader = new System.Xml.XmlTextReader(fs);
                        // Only significant whitespace is reported, and attribute values are
                        // normalized while reading.
                        dataReader.WhitespaceHandling = System.Xml.WhitespaceHandling.Significant;
                        dataReader.Normalization = true;
                        dataReader.XmlResolver = null;
                        // The caller's variable is replaced only here. If Deserialize throws, the
                        // assignment does not happen and the inner catch returns false.
                        LocalSetting = (LocalSettings)serializer.Deserialize(dataReader);
                    }
                    else
                    {
                        fs.Close();
                        fs.Dispose();
                        // A file whose root does not match LocalSettings is reported as a failure
                        // without being read.
                        return false;
                    }
                }
                catch
                {
                    // Any error while checking or reading closes the stream and returns false,
                    // leaving the caller's object unchanged.
                    fs.Close();
                    return false;
                }
                fs.Close();
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LocalPenSettingsHelper() { }
    }
}
