/*
 * Moves one pen's service-mode settings between a two-line Shift_JIS CSV file and the
 * Program.ServiceModeList entry for that pen. Save and MySave write a header row of column names
 * and then a value row. Both use the same twelve-column order that Load reads back by position, so
 * the order must stay identical in all three methods. Load parses every field into a scratch
 * ServiceModeData before it touches the shared entry. Each method reports failure only by
 * returning false, because every exception is swallowed.
 */
using System;
using System.Text;
using System.IO;
using static Setting.ServiceModeList;

namespace Setting
{
    /// <summary>
    /// Holds no state: every member is static and gets the file name on each call.
    /// </summary>
    internal class TouchPenCsvFile
    {
        /// <summary>
        /// ファイルから値を取得する
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <param name="penId">ペンID</param>
        /// <returns></returns>
        public static bool Load(string fileName, int penId)
        {
            // Any failure lands in the empty catch, and the method returns false with no detail.
            // Failures include a missing file, an unavailable encoding, a short row or a bad
            // number.
            try
            {
                // Values are parsed into this scratch object first, so a parse error part way
                // through the row leaves the shared entry unchanged.
                ServiceModeData tempData = new ServiceModeData(penId);

                Encoding encoding = Encoding.GetEncoding("Shift_JIS");
                using (StreamReader sr = new StreamReader(fileName, encoding))
                {
                    //1行目はヘッダなので読み飛ばす
                    sr.ReadLine();

                    string buf;

                    //設定値
                    buf = sr.ReadLine();
                    // If the file holds only the header, buf is null and Split throws, so Load
                    // returns false. A row with fewer than twelve fields fails on the index, and
                    // any extra trailing fields are ignored.
                    string[] data = buf.Split(new char[] { ',' });
                    // dataIndex advances by one per field, so each line below takes the next
                    // column in the order Save writes them: PEN_ID, STBY_GSEN, TH_GSEN_STBY,
                    // EMU_WAIT, V_HIGH, V_LOW, LEVEL_SEND, BAT_1, BAT_2, BAT_3, CH, COM.
                    int dataIndex = 0;
                    tempData.PenID = int.Parse(data[dataIndex++]);
                    tempData.StandbyVoltTime = int.Parse(data[dataIndex++]);
                    tempData.StandbyVoltThreshold = int.Parse(data[dataIndex++]);
                    tempData.KeyEmuWait = int.Parse(data[dataIndex++]);
                    // Parsed with the current culture, just as Save formats it with the current
                    // culture; a value written as "1.50" reads back as 1.50.
                    tempData.BaseVolt = decimal.Parse(data[dataIndex++]);
                    tempData.ThresholdVolt = decimal.Parse(data[dataIndex++]);
                    tempData.SendLevel = int.Parse(data[dataIndex++]);
                    tempData.RemainingBattery1 = int.Parse(data[dataIndex++]);
                    tempData.RemainingBattery2 = int.Parse(data[dataIndex++]);
                    tempData.RemainingBattery3 = int.Parse(data[dataIndex++]);
                    tempData.Channel = int.Parse(data[dataIndex++]);
                    // The COM column is taken as raw text with no checks; it is the last column
                    // and has no trailing comma.
                    tempData.ComPort = data[dataIndex++];

                    // The parsed values are copied field by field into the entry returned for
                    // penId. An exception from this lookup is caught like any other.
                    ServiceModeData serviceInfo = Program.ServiceModeList[penId];
                    // The PenID read from the file is not copied, so the entry keeps its own pen
                    // ID whatever the file says.
                    serviceInfo.StandbyVoltTime = tempData.StandbyVoltTime;
                    serviceInfo.StandbyVoltThreshold = tempData.StandbyVoltThreshold;
                    serviceInfo.KeyEmuWait = tempData.KeyEmuWait;
                    serviceInfo.BaseVolt = tempData.BaseVolt;
                    serviceInfo.ThresholdVolt = tempData.ThresholdVolt;
                    serviceInfo.SendLevel = tempData.SendLevel;
                    serviceInfo.RemainingBattery1 = tempData.RemainingBattery1;
                    serviceInfo.RemainingBattery2 = tempData.RemainingBattery2;
                    serviceInfo.RemainingBattery3 = tempData.RemainingBattery3;
                    serviceInfo.Channel = tempData.Channel;
                    serviceInfo.ComPort = tempData.ComPort;

                    // The method returns true only after all eleven assignments have run.
                    sr.Close();
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// 値をファイルに保存する
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <param name="penId">ペンID</param>
        /// <returns></returns>
        public static bool Save(string fileName, int penId)
        {
            // Same error policy as Load: any exception, including one from the lookup or from
            // writing, returns false.
            try
            {
                // The entry is looked up before the file is opened, so a failed lookup leaves any
                // existing file untouched.
                ServiceModeData serviceInfo = Program.ServiceModeList[penId];

                Encoding encoding = Encoding.GetEncoding("Shift_JIS");
                // Passing false for append truncates an existing file, so a successful save leaves
                // exactly the header line and one value line.
                using (StreamWriter sw = new StreamWriter(fileName, false, encoding))
                {
                    // strbuf1 collects the header row and strbuf2 the value row. Each field
                    // appends its name and its value to the two builders together, then a comma to
                    // both, which keeps the columns aligned.
                    StringBuilder strbuf1 = new StringBuilder();
                    StringBuilder strbuf2 = new StringBuilder();

                    // 共通部情報
                    //PEN_ID
                    strbuf1.Append("PEN_ID");
                    // Save writes the entry's own PenID into the first column, although Load does
                    // not copy that column back.
                    strbuf2.Append(String.Format("{0}", serviceInfo.PenID));
                    strbuf1.Append(",");
                    strbuf2.Append(",");

                    //スタンバイ移行までの時間
                    strbuf1.Append("STBY_GSEN");
                    strbuf2.Append(String.Format("{0}", serviceInfo.StandbyVoltTime));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //スタンバイ移行に必要な閾値
                    strbuf1.Append("TH_GSEN_STBY");
                    strbuf2.Append(String.Format("{0}", serviceInfo.StandbyVoltThreshold));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //キーエミュレーションウエイト
                    strbuf1.Append("EMU_WAIT");
                    strbuf2.Append(String.Format("{0}", serviceInfo.KeyEmuWait));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //ペン圧「高」状態として認識する感知電圧
                    strbuf1.Append("V_HIGH");
                    // f2 fixes the voltages at two decimals, so 1.5 is written as "1.50" and 1.234
                    // as "1.23". Load then reads back the rounded value.
                    strbuf2.Append(String.Format("{0:f2}", serviceInfo.BaseVolt));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //ペン圧「低」状態として認識する感知電圧
                    strbuf1.Append("V_LOW");
                    strbuf2.Append(String.Format("{0:f2}", serviceInfo.ThresholdVolt));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //ペン圧送信レベル
                    strbuf1.Append("LEVEL_SEND");
                    strbuf2.Append(String.Format("{0}", serviceInfo.SendLevel));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //電池残量監視
                    strbuf1.Append("BAT_1");
                    strbuf2.Append(String.Format("{0}", serviceInfo.RemainingBattery1));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    strbuf1.Append("BAT_2");
                    strbuf2.Append(String.Format("{0}", serviceInfo.RemainingBattery2));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    strbuf1.Append("BAT_3");
                    strbuf2.Append(String.Format("{0}", serviceInfo.RemainingBattery3));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //PC接続チャンネル設定
                    strbuf1.Append("CH");
                    strbuf2.Append(String.Format("{0}", serviceInfo.Channel));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //PC接続COMポート設定
                    strbuf1.Append("COM");
                    // COM is the last column, so no comma follows it in either row.
                    strbuf2.Append(String.Format("{0}", serviceInfo.ComPort));

                    // Two lines are written: the header that Load skips and the value row that it
                    // parses.
                    sw.WriteLine(strbuf1.ToString());
                    sw.WriteLine(strbuf2.ToString());

                    sw.Close();
                    return true;

                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Writes the same two-line layout as Save, but from the ServiceModeData passed in, so
        /// Program.ServiceModeList is not read. A null serviceInfo throws inside the try, and the
        /// method returns false.
        /// </summary>
        public static bool MySave(string fileName, ServiceModeData serviceInfo)
        {
            try
            {
                Encoding encoding = Encoding.GetEncoding("Shift_JIS");
                using (StreamWriter sw = new StreamWriter(fileName, false, encoding))
                {
                    StringBuilder strbuf1 = new StringBuilder();
                    StringBuilder strbuf2 = new StringBuilder();

                    // 共通部情報
                    //PEN_ID
                    strbuf1.Append("PEN_ID");
                    // The column order and formats below must match Save and Load field for field,
                    // or files written here will not load.
                    strbuf2.Append(String.Format("{0}", serviceInfo.PenID));
                    strbuf1.Append(",");
                    strbuf2.Append(",");

                    //スタンバイ移行までの時間
                    strbuf1.Append("STBY_GSEN");
                    strbuf2.Append(String.Format("{0}", serviceInfo.StandbyVoltTime));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //スタンバイ移行に必要な閾値
                    strbuf1.Append("TH_GSEN_STBY");
                    strbuf2.Append(String.Format("{0}", serviceInfo.StandbyVoltThreshold));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //キーエミュレーションウエイト
                    strbuf1.Append("EMU_WAIT");
                    strbuf2.Append(String.Format("{0}", serviceInfo.KeyEmuWait));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //ペン圧「高」状態として認識する感知電圧
                    strbuf1.Append("V_HIGH");
                    strbuf2.Append(String.Format("{0:f2}", serviceInfo.BaseVolt));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //ペン圧「低」状態として認識する感知電圧
                    strbuf1.Append("V_LOW");
                    strbuf2.Append(String.Format("{0:f2}", serviceInfo.ThresholdVolt));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //ペン圧送信レベル
                    strbuf1.Append("LEVEL_SEND");
                    strbuf2.Append(String.Format("{0}", serviceInfo.SendLevel));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //電池残量監視
                    strbuf1.Append("BAT_1");
                    strbuf2.Append(String.Format("{0}", serviceInfo.RemainingBattery1));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    strbuf1.Append("BAT_2");
                    strbuf2.Append(String.Format("{0}", serviceInfo.RemainingBattery2));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    strbuf1.Append("BAT_3");
                    strbuf2.Append(String.Format("{0}", serviceInfo.RemainingBattery3));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //PC接続チャンネル設定
                    strbuf1.Append("CH");
                    strbuf2.Append(String.Format("{0}", serviceInfo.Channel));
                    strbuf1.Append(",");
                    strbuf2.Append(",");
                    //PC接続COMポート設定
                    strbuf1.Append("COM");
                    strbuf2.Append(String.Format("{0}", serviceInfo.ComPort));

                    sw.WriteLine(strbuf1.ToString());
                    sw.WriteLine(strbuf2.ToString());

                    sw.Close();
                    return true;

                }
            }
            catch
            {
            }

            // Reached only after an exception while opening, formatting or writing; by then the
            // file may already have been truncated.
            return false;
        }
    }
}
