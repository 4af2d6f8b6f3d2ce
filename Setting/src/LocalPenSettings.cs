/*
 * Holds the local state that LocalPenSettingsHelper writes as XML: a battery-table revision, the
 * input mode and a fixed array of per-pen entries. Each entry carries a base voltage, three
 * battery thresholds and a modified flag, and Clear puts one entry back to its defaults.
 */
using TPPenUT;

namespace Setting
{
    /// <summary>
    /// PenSettingList starts as Definition.MaxTouchPen (10) null slots, so each entry must be
    /// created before use.
    /// </summary>
    public class LocalSettings
    {
        //バッテリ表示用テーブルリビジョン
        public int BatTableRev;

        public InputMode InputMode { get; set; }
        // うまくシリアライズが出来ない場合の処理
        public LocalPenSettings[] PenSettingList = new LocalPenSettings[Definition.MaxTouchPen];
    }

    /// <summary>
    /// ローカルペン設定格納クラス
    /// </summary>
    public class LocalPenSettings
    {
        /// <summary>
        /// ペンID
        /// </summary>
        public decimal PenID { get; set; }

        /// <summary>
        /// ベース電圧[V]
        /// </summary>
        public decimal BaseVolt { get; set; }

        /// <summary>
        /// バッテリ残量しきい値1
        /// </summary>
        public int RemainingBattery1 { get; set; }

        /// <summary>
        /// バッテリ残量しきい値2
        /// </summary>
        public int RemainingBattery2 { get; set; }

        /// <summary>
        /// バッテリ残量しきい値3
        /// </summary>
        public int RemainingBattery3 { get; set; }

        /// <summary>
        /// ユーザ設定変更済みフラグ
        /// </summary>
        public int UserModified { get; set; }

        public void Clear()
        {
            // uint.MaxValue (4294967295) lies far past any index below Definition.MaxTouchPen, so
            // a cleared entry matches no pen.
            PenID = uint.MaxValue;    // 初期値は配列外
            BaseVolt = Definition.DefaultBaseVolt;
            // The thresholds come from the application settings DefBat1 to DefBat3, not from the
            // Definition constants.
            RemainingBattery1 = Properties.Settings.Default.DefBat1;
            RemainingBattery2 = Properties.Settings.Default.DefBat2;
            RemainingBattery3 = Properties.Settings.Default.DefBat3;
            UserModified = 0;
        }
    }
}
