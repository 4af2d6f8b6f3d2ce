namespace Setting
{
    /// <summary>
    /// AP共通の定義クラス
    /// </summary>
    public class Definition
    {
        /// <summary>
        /// 最大筆数
        /// </summary>
        public const int MaxTouchPen    = 10; // SG#7840 Mod

        /// <summary>
        /// 最大プリセット数
        /// </summary>
        public const int MaxPreset      = 10;

        /// <summary>
        /// 最大セグメント数
        /// </summary>
        public const int MaxSegment     = 8;

        /// <summary>
        /// 無効なRSSI値
        /// </summary>
        public const int InvalidRssi    = -128;

        /// <summary>
        /// テスト描画で作成するINIファイル名
        /// </summary>
        public const string TestDrawIniFileName = "TestDraw.ini";

        /// <summary>
        /// プリセットで作成するINIファイル名
        /// </summary>
        public const string PresetIniFileName = @"SHARP\Touch pen Management Tool\Preset.ini";

        /// <summary>
        /// ローカル設定ファイル名
        /// </summary>
        public const string LocalSettingFile    = @"SHARP\Touch pen Management Tool\LocalPenSetting.config";
        /// <summary>
        /// Settings file for TPPenUT, written alongside LocalSettingFile whenever the input mode is
        /// applied.
        /// </summary>
        public const string TPPenUTLocalSettingFile = @"SHARP\Touch pen Management Tool\LocalSetting.config";

        /// <summary>
        /// ペンデジ対応
        /// Taskch リモート操作対応
        /// </summary>
        public enum OptionMode
        {
            /// <summary>
            /// オプション指定無
            /// </summary>
            OPTION_MODE_SERVICE = 0,

            /// <summary>
            /// 終了
            /// </summary>
            OPTION_MODE_EXIT = 1,

            /// <summary>
            /// フローティングメニューの表示切替
            /// </summary>
            OPTION_MODE_CHANGEMENU = 2,

            /// <summary>
            /// マニュアルの保存先
            /// </summary>
            OPTION_MODE_SAVEDIR = 3,

            /// <summary>
            /// 設定メニューをタスクトレイ上に表示
            /// </summary>
            OPTION_MODE_DISPLAYMENU = 4,

            /// <summary>
            /// 設定メニューを閉じる
            /// </summary>
            OPTION_MODE_CLOSEMENU = 5
        }
        
        /// <summary>
        /// 設定メニュー制御IPC用
        /// </summary>
        public const string ArgService = "-service";
        public const string ArgAppExit = "-exit";

        public const string SendOption = "message";
        
        public const string ArgChangemenu = "-changemenu";
        public const string ArgSavedir = "-savedir";
        
        public const string ArgDisplayMenu = "-displaymenu";
        /// <summary>
        /// These six end in '=' so the value is written directly after them with no separator.
        /// </summary>
        public const string XL = "-XL=";
        public const string XR = "-XR=";
        public const string XC = "-XC=";
        public const string YT = "-YT=";
        public const string YB = "-YB=";
        public const string YC = "-YC=";
        
        public const string ArgCloseMenu = "-closemenu";

        /// <summary>
        /// [ES5.1]ペン電源ON信号処理 復帰コード設定値
        /// </summary>
        public const int    ExitCodeOK = 0;
        /// <summary>
        /// Nonzero exit code for failure; ExitCodeOK is 0.
        /// </summary>
        public const int    ExitCodeNG = 1;

        /// <summary>
        /// 待機モード用の閾値
        /// </summary>
        public const int    DefaultStandbyVolt = 60;

        /// <summary>
        /// 待機モードの時間を管理する為の閾値
        /// </summary>
        public const int    DefaultStandbyVoltThreshold = 6;

        /// <summary>
        /// デフォルトのキーエミュレーション時間待ち
        /// </summary>
        public const int    DefaultKeyEmuWait = 200;

        /// <summary>
        /// デフォルトの送信レベル
        /// </summary>
        public const int    DefaultSendLevel = 7;

        /// <summary>
        /// デフォルトのバッテリしきい値1
        /// </summary>
        public const int    DefaultRemainingBattery1 = 20;

        /// <summary>
        /// デフォルトのバッテリしきい値2
        /// </summary>
        public const int    DefaultRemainingBattery2 = 27;

        /// <summary>
        /// デフォルトのバッテリしきい値3
        /// </summary>
        public const int    DefaultRemainingBattery3 = 35;

        /// <summary>
        /// デフォルトのベース電圧
        /// </summary>
        public const decimal DefaultBaseVolt = 1.5M;

        /// <summary>
        /// デフォルトの割り込み閾値電圧
        /// </summary>
        public const decimal DefaultThresholdVolt = 0.9M;

        public const int    DefaultChannel = 11;

        /// <summary>
        /// Default serial port name.
        /// </summary>
        public const string DefaultComPort = "COM1";

        /// <summary>
        /// 設定メニュー制御IPC用
        /// </summary>
        public const string IpcServerPortName = "SHARPTouchPen";
    }
}
