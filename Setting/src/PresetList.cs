/*
 * Holds presets in memory as a name-sorted list of entries, each a touch level plus up to eight
 * pressure-to-thickness table points, and loads and saves them in an ini file. Every method picks
 * the file the same way: the all-users data folder when Program.bAllUser is set, else
 * Program.AppSaveDir when Program.AppSaveDirFlag is set, else the user's roaming application data
 * folder. ReadAllIni creates the file from a default copy if it is missing, validates each section
 * and adds entries through Add. WritePresetList rewrites the name index, and WritePreset writes
 * one preset's section. LastSection records the section being handled so callers can report
 * failures.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Setting
{
    /// <summary>
    /// プリセットリスト
    /// </summary>
    public class PresetList
    {
        /// <summary>
        /// プリセットデータ情報
        /// </summary>
        public class PresetDataInfo
        {
            /// <summary>
            /// プリセット名
            /// </summary>
            public string Name { get; private set; }
            /// <summary>
            /// リードオンリー
            /// </summary>
            public bool ReadOnly { get; private set; }
            /// <summary>
            /// 接触判定レベル
            /// </summary>
            public int TouchLevel { get; set; }
            /// <summary>
            /// ポイント数
            /// </summary>
            public int PointNum { get; set; }
            /// <summary>
            /// 筆圧テーブルポイント
            /// </summary>
            public int[] TablePoint = new int[8];
            /// <summary>
            /// 筆圧テーブル太さ
            /// </summary>
            public int[] TableThick = new int[8];

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="name">名称</param>
            /// <param name="readOnly">リードオンリー</param>
            public PresetDataInfo(string name, bool readOnly)
            {
                // Name and read-only flag are fixed at construction. The table arrays always have
                // eight slots, of which only the first PointNum are meaningful.
                Name = name;
                ReadOnly = readOnly;
            }
        }

        /// <summary>
        /// リスト
        /// </summary>
        private List<PresetDataInfo> List = new List<PresetDataInfo>();
        /// <summary>
        /// 最後の読み書きiniセクション名
        /// </summary>
        public string LastSection;

        /// <summary>
        /// リスト数
        /// </summary>
        public int Count { get { return List.Count; } }

        /// <summary>
        /// 添字指定
        /// </summary>
        /// <param name="index">添字</param>
        /// <returns>プリセットデータ情報</returns>
        public PresetDataInfo this[int index]
        {
            get
            {
                // An index at or past Count returns null instead of throwing. A negative index
                // goes straight to List and throws ArgumentOutOfRangeException.
                if (List.Count <= index) return null;
                else return List[index];
            }
        }

        /// <summary>
        /// プリセット名指定
        /// </summary>
        /// <param name="name">プリセット名</param>
        /// <returns>プリセットデータ情報</returns>
        public PresetDataInfo this[string name]
        {
            get
            {
                foreach (PresetDataInfo pdi in List)
                {
                    // Names match when string.CompareTo returns 0, which is a culture-aware
                    // comparison. The first match wins, and no match gives null.
                    if (0 == pdi.Name.CompareTo(name)) return pdi;
                }
                return null;
            }
        }

        /// <summary>
        /// プリセットを追加
        /// </summary>
        /// <param name="name"></param>
        public PresetDataInfo Add(string name, bool readOnly = false)
        {
            //nameに対応するプリセットを検索
            PresetDataInfo pdi = this[name];
            // A duplicate name returns the existing entry unchanged, so the readOnly argument is
            // ignored for it.
            if (null != pdi)
            {
                //既存のプリセットを返す
                return pdi;
            }

            //プリセットを生成
            pdi = new PresetDataInfo(name, readOnly);
            if (null != pdi)
            {
                //プリセットをリストに追加
                List.Add(pdi);
            }

            //リストをソート
            SortList();

            //生成したプリセットを返す
            return pdi;
        }

        /// <summary>
        /// リストをソート
        /// </summary>
        private void SortList()
        {
            //リストを名前でソートする
            List.Sort(
                (x, y) =>
                {
                    // Re-sorting after every Add keeps the list in culture-aware name order, which
                    // is also the order WritePresetList numbers the names in. For example, adding
                    // "B" then "A" leaves A first.
                    return x.Name.CompareTo(y.Name);
                }
            );
        }

        /// <summary>
        /// プリセットを削除
        /// </summary>
        /// <param name="name"></param>
        public void Remove(string name)
        {
            foreach (PresetDataInfo pdi in List)
            {
                // Only the first matching entry is handled. The break after List.Remove is needed
                // because changing a List while a foreach walks it makes the next step throw
                // InvalidOperationException. A name with no match changes nothing.
                if (0 == pdi.Name.CompareTo(name))
                {
                    string fileName = string.Empty;
                    if(Program.bAllUser)
                    {
                        // The path is chosen with the same precedence as in ReadAllIni, so the ini
                        // opened here is the one the presets were read from.
                        fileName = string.Format(@"{0}\{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Definition.PresetIniFileName);
                    }
                    else if(Program.AppSaveDirFlag)
                    {
                        fileName = string.Format(@"{0}\{1}", Program.AppSaveDir, "Preset.ini");
                    }
                    else
                    {
                        fileName = string.Format(@"{0}\{1}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Definition.PresetIniFileName);
                    }
                    IniFile ini = new IniFile(fileName);
                    ini.SelectSection(name);

                    List.Remove(pdi);
                    break;
                }
            }
        }

        /// <summary>
        /// プリセットファイルの読込
        /// </summary>
        /// <returns></returns>
        public bool ReadAllIni()
        {
            // Other exceptions, such as those from creating the directory or reading the file,
            // also end in false from the catch below.
            try
            {
                //Presetファイル名を生成
                string presetName = string.Empty;
                if (Program.bAllUser)
                {
                    presetName = string.Format(@"{0}\{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Definition.PresetIniFileName);
                }
                else if (Program.AppSaveDirFlag)
                {
                    presetName = string.Format(@"{0}\{1}", Program.AppSaveDir, "Preset.ini");
                }
                else
                {
                    presetName = string.Format(@"{0}\{1}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Definition.PresetIniFileName);
                }


                // On first run the default Preset.Ini is copied in from the program's folder; a
                // missing source makes the copy throw, so the read returns false.
                if (!System.IO.File.Exists(presetName))
                {
                    //ディレクトリを作成
                    if (Program.bAllUser)
                    {
                        PenIODllAPI.CreateAllUserDirectory();
                    }
                    else if(Program.AppSaveDirFlag)
                    {
                        System.IO.Directory.CreateDirectory(Program.AppSaveDir);
                    }
                    else
                    {
                        // In this case a fixed subfolder under the roaming application data folder
                        // is created before the copy.
                        System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SHARP\\Touch pen Management Tool");
                    }

                    //初期状態のファイルをコピー
                    string presetIni = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Preset.Ini");
                    // File.Copy does not overwrite, and this line is reached only when the target
                    // file is absent.
                    System.IO.File.Copy(presetIni, presetName);
                }

                //Presetファイルの読込
                IniFile iniFile = new IniFile(presetName);

                //プリセット数
                LastSection = "PRESET";
                // PRESET_NUMBER sets how many PRESETn keys are read. With 0 the loop is skipped
                // and the read succeeds with no presets.
                int presetNum = iniFile.GetInt32(LastSection, "PRESET_NUMBER");

                //プリセット分ループ
                for (int i = 0; i < presetNum; i++)
                {
                    //プリセット名を取得
                    LastSection = "PRESET";
                    string presetName2 = iniFile[LastSection, string.Format("PRESET{0}", (i + 1))];
                    // Keys are numbered from 1, so PRESET1 names the first section. An empty name
                    // stops the whole read with false, and presets added earlier in the loop stay
                    // in the list.
                    if (presetName2.Length == 0)
                    {
                        //プリセット名が取得できない場合は失敗
                        return false;
                    }
                    // From here on, LastSection holds the preset's own section name, which is also
                    // its name in the list.
                    LastSection = presetName2;

                    //リードオンリー属性を読み込む
                    bool readOnly = iniFile.GetBool(LastSection, "READ_ONLY");

                    //接触判定レベルを取得
                    int touchLevel = iniFile.GetInt32(LastSection, "TOUCH_LEVEL");
                    if ((touchLevel < 0) || (4095 < touchLevel))
                    {
                        //接触判定レベルが有効範囲外の場合は失敗
                        return false;
                    }

                    //筆圧テーブルポイント数を取得
                    int pointNum = iniFile.GetInt32(LastSection, "POINT_NUMBER");
                    // Between two and eight points are allowed; eight is the fixed size of
                    // TablePoint and TableThick.
                    if ((pointNum < 2) || (8 < pointNum))
                    {
                        //筆圧テーブルポイント数が有効範囲外の場合は失敗
                        return false;
                    }

                    //筆圧テーブルポイント、太さを取得
                    int[] pressure = new int[8];
                    int[] thickness = new int[8];
                    for(int j = 0; j < pointNum; j++)
                    {
                        //ポイント
                        pressure[j] = iniFile.GetInt32(LastSection,string.Format("TBL_P{0}",(j+1)));
                        if ((pressure[j] < 0) || (4095 < pressure[j]))
                        {
                            //筆圧テーブルポイントが有効範囲外の場合は失敗
                            return false;
                        }
                        if (0 < j)
                        {
                            // Pressure points must rise strictly and thicknesses must not fall. P
                            // = 0, 1000, 1000 fails at the third point, while T = 0, 500, 500 is
                            // accepted.
                            if (!(pressure[j] > pressure[j - 1]))
                            {
                                //値が以前より大きくない場合はエラー
                                return false;
                            }
                        }
                        //太さ
                        thickness[j] = iniFile.GetInt32(LastSection ,string.Format("TBL_T{0}",(j+1)));
                        if ((thickness[j] < 0) || (4095 < thickness[j]))
                        {
                            //筆圧テーブル太さが有効範囲外の場合は失敗
                            return false;
                        }
                        if (0 < j)
                        {
                            //1ポイント目以外
                            if (thickness[j] < thickness[j - 1])
                            {
                                //値が以前より低くなっていたら失敗
                                return false;
                            }
                        }
                    }

                    //プリセットを追加
                    PresetDataInfo pdi = Program.PresetList.Add(presetName2, readOnly);

                    //データを設定
                    pdi.PointNum = pointNum;
                    // An entry is added and filled only after all of a section's values pass, so a
                    // rejected section adds nothing. A name already present is refilled and keeps
                    // its earlier read-only flag.
                    pdi.TouchLevel = touchLevel;
                    for (int j = 0; j < pointNum; j++)
                    {
                        pdi.TablePoint[j] = pressure[j];
                        pdi.TableThick[j] = thickness[j];
                    }
                }

                //読込OK
                return true;
            }
            catch
            {
                // Returning false here does not undo entries added before the exception.
                return false;
            }
        }

        /// <summary>
        /// プリセットファイルを書き込む
        /// </summary>
        /// <returns>書き込み成功・失敗</returns>
        public bool WritePresetList()
        {
            try
            {
                //Presetファイル名を生成
                string presetName = string.Empty;
                if (Program.bAllUser)
                {
                    presetName = string.Format(@"{0}\{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Definition.PresetIniFileName);
                }
                else if(Program.AppSaveDirFlag)
                {
                    presetName = string.Format(@"{0}\{1}", Program.AppSaveDir, "Preset.ini");
                }
                else
                {
                    presetName = string.Format(@"{0}\{1}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Definition.PresetIniFileName);
                }

                //プリセットセクションを削除
                IniFile iniFile = new IniFile(presetName);
                LastSection = "PRESET";
                iniFile.SelectSection(LastSection);

                //プリセット数を書込む
                iniFile[LastSection, "PRESET_NUMBER"] = List.Count.ToString();

                //プリセット名を書込む
                for (int i = 0; i < List.Count; i++)
                {
                    // Names are written as PRESET1..PRESETn in list order, which is sorted by
                    // name, matching the keys ReadAllIni reads. A list of A and B gives
                    // PRESET_NUMBER=2, PRESET1=A, PRESET2=B.
                    iniFile[LastSection, string.Format("PRESET{0}", (i + 1))] = List[i].Name;
                }

                //書込み成功
                return true;
            }
            catch
            {
                  // Any exception while opening or writing the ini returns false. LastSection then
                  // still reads PRESET for the error message.
                  return false;
            }
        }

        /// <summary>
        /// プリセットデータを書込む
        /// </summary>
        /// <param name="name">プリセット名</param>
        /// <returns>書込み成功・失敗</returns>
        public bool WritePreset(string name)
        {
            try
            {
                //Presetファイル名を生成
                string presetName = string.Empty;
                if (Program.bAllUser)
                {
                    presetName = string.Format(@"{0}\{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Definition.PresetIniFileName);
                }
                else if(Program.AppSaveDirFlag)
                {
                    presetName = string.Format(@"{0}\{1}", Program.AppSaveDir, "Preset.ini");
                }
                else
                {
                    presetName = string.Format(@"{0}\{1}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Definition.PresetIniFileName);
                }

                //プリセットセクションを削除
                IniFile iniFile = new IniFile(presetName);
                // LastSection is set to the preset's name before any write, so a failure message
                // can point at that section.
                LastSection = name;
                iniFile.SelectSection(LastSection);

                //プリセットデータを格納
                PresetList.PresetDataInfo PresetData = Program.PresetList[name];

                //筆圧テーブルポイント数を書込む
                iniFile[LastSection, "POINT_NUMBER"] = PresetData.PointNum.ToString();

                //接触判定レベルを書込む
                iniFile[LastSection, "TOUCH_LEVEL"] = PresetData.TouchLevel.ToString();

                //リードオンリー属性を書きこむ
                iniFile[LastSection, "READ_ONLY"] = PresetData.ReadOnly ? "1" : "0";

                //筆圧テーブルポイント、太さを書込む
                for (int i = 0; i < PresetData.PointNum; i++)
                {
                    // Only the first PointNum table entries are written, as TBL_P1/TBL_T1 onward.
                    // Values are written as they are held, without the range checks ReadAllIni
                    // applies when reading.
                    iniFile[LastSection, string.Format("TBL_P{0}", i + 1)] = PresetData.TablePoint[i].ToString();
                    iniFile[LastSection, string.Format("TBL_T{0}", i + 1)] = PresetData.TableThick[i].ToString();
                }

                //書込み成功
                return true;
            }
            catch
            {
                // A name not in the list leaves PresetData null, so the first write throws and
                // ends here with false, like any failure of the ini writes.
                return false;
            }

        }
    }
}
