/*
 * Wraps a native pen and dongle library through platform invoke. It declares packed structures
 * that mirror the library's memory layouts, integer codes for message IDs, return values and
 * parameter selectors, and private extern entry points, then exposes static wrappers for the rest
 * of the application. Most pen wrappers turn a 1-based pen number into a paired ID from
 * Program.DongleData.m_dwPairID, build a request with connection type 0, and pass a buffer that is
 * either pinned with fixed or allocated with Marshal.AllocCoTaskMem and copied back. Most dongle
 * wrappers read Program.DongleData.DongleID, so that shared value must already be set when they
 * run. Initialization and finalization open a machine-wide named mutex unless
 * Program.AppSaveDirFlag is set, and the closing helpers read a registry value, add access rules
 * and create a shared data folder.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Threading;
using Microsoft.Win32;
using System.IO;
using System.Security.AccessControl;
using System.Reflection;

namespace Setting
{
    /// <summary>
    /// Holds no instance state: every member is static, constant or a nested type. The only shared
    /// data it reads belongs to Program (AppSaveDirFlag and DongleData) and Properties.Settings.
    /// </summary>
    class PenIODllAPI
    {
        #region 構造体

        /// <summary>
        /// Passed by value to the initialization entry point. With Pack = 1 it is 8 bytes: the
        /// 4-byte window field followed by MsgID. hAppWnd is private and nothing here assigns it,
        /// so MsgID is the only member set from C#, and PenIODllInitialize puts the initialization
        /// kind in it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TD_MSG_ID_INFO
        {
            /// <summary>
            /// Takes the first 4 bytes, so MsgID sits at offset 4.
            /// </summary>
            private HWND hAppWnd;
            public UInt32 MsgID;
        }

        /// <summary>
        /// A 4-byte struct with a single private field and no constructor or setter, so every
        /// instance made here keeps its default value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct HWND
        {
            private Int32 unused;
        }

        /// <summary>
        /// Four switch fields, embedded as the first member of TD_PRES4_DATA. The fields are
        /// private, so nothing in C# here assigns or reads them; they reach native code only as
        /// memory behind a pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TD_PENINF_SW
        {
            char Sw_1;
            char Sw_2;
            char Sw_3;
            char Sw_4;
        }

        /// <summary>
        /// Six signed 16-bit readings packed back to back with no padding, three for the G-sensor
        /// axes and three for the gyro axes, 12 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TD_PENINF_MOTION
        {
            Int16 Gsen_x;
            Int16 Gsen_y;
            Int16 Gsen_z;
            Int16 Gyro_x;
            Int16 Gyro_y;
            Int16 Gyro_z;
        }

        /// <summary>
        /// Target of the pTPenData pointer in _GetMultiUiPenData. In declared order it holds the
        /// switch block, a 16-bit pressure level, two single-character flags and the 12-byte motion
        /// block. Because it travels by pointer and not by marshaling, native code sees its
        /// in-memory layout directly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TD_PRES4_DATA
        {
            TD_PENINF_SW PenSw4;
            UInt16 PenPresLvl;
            char PenMod;
            char Gsen_send;
            TD_PENINF_MOTION acc;
        }

        /// <summary>
        /// Request block passed by pointer to every per-pen call in this class. With Pack = 1 it is
        /// 5 bytes: a 4-byte pen ID and then a 1-byte connection type, with no padding between
        /// them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TD_REQ_PENID_INF
        {
            /// <summary>
            /// Filled from the pairing table (m_dwPairID), never with the caller's 1-based pen
            /// number itself.
            /// </summary>
            public UInt32 PenID;
            /// <summary>
            /// Set to 0 by every wrapper in this class that builds the request.
            /// </summary>
            public byte ConnectType;
        }

        /// <summary>
        /// Same 5-byte shape as TD_REQ_PENID_INF, but it holds a signed pen number. It is the
        /// request type for the UI-settings entry points and for _GetMultiUiPenData.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TD_REQ_PENNUM_INF
        {
            /// <summary>
            /// Signed, unlike the unsigned PenID of the other request block.
            /// </summary>
            public Int32 PenNUM;
            public byte ConnectType;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PEN_SW_DATA_ST
        {
            public Byte DataSw;
        }

        /// <summary>
        /// One signed byte per axis, so each reading ranges from -128 to 127.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ACCEL_DATA_ST
        {
            public sbyte AccelX;
            public sbyte AccelY;
            public sbyte AccelZ;
        }

        /// <summary>
        /// Output of GetPenData, packed to 9 bytes. GetPenData sizes its native buffer with
        /// Marshal.SizeOf of this struct, so adding or reordering fields changes both the buffer
        /// size and how the returned bytes are split.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PEN_DATA_ST
        {
            public UInt16 TimerCount;
            /// <summary>
            /// Offset 2, right after the 16-bit timer count.
            /// </summary>
            public UInt16 Thickness;
            /// <summary>
            /// Offset 4, a single byte.
            /// </summary>
            public PEN_SW_DATA_ST sw_data_st;
            /// <summary>
            /// Offsets 5 to 7, one byte per axis.
            /// </summary>
            public ACCEL_DATA_ST accel_data_st;
            /// <summary>
            /// Last byte, at offset 8, which gives the 9-byte total.
            /// </summary>
            public sbyte accelFlg;
        }

        /// <summary>
        /// Eight one-byte gesture fields, 8 bytes in all. GetMotionData allocates exactly this size
        /// and copies the block back into the caller's struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MOTION_DATA_ST
        {
            public Byte Forward;
            public Byte Back;
            public Byte Up;
            public Byte Down;
            public Byte Left;
            public Byte Right;
            public Byte Swing;
            public Byte DoubleTap;
        }

        /// <summary>
        /// Block for selector NUM_MODE, packed to 3 bytes. Pack = 1 puts ThresholdON right after
        /// the signed mode byte at offset 1; default packing would pad it to offset 2 and give a
        /// 4-byte struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MODE_ST
        {
            public sbyte Mode;
            public Int16 ThresholdON;
        }

        /// <summary>
        /// Block for NUM_TABLE: a table number and two inline arrays of eight 16-bit values, 1 + 16
        /// + 16 = 33 bytes when marshaled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TABLE_PARAM_ST
        {
            public sbyte TableNumber;
            /// <summary>
            /// SizeConst = 8 stores the array inline as 8 elements instead of as a pointer. When
            /// GetPenParam reads the block back, PtrToStructure creates a new 8-element array here.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public Int16[] TablePress;
            /// <summary>
            /// Starts at offset 17, after the 1-byte table number and the 16-byte pressure array.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public Int16[] TableThickness;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LEVEL_SEND_ST
        {
            public sbyte Level_Send;
        }

        /// <summary>
        /// Three signed bytes for NUM_STANDBY, read and written as one 3-byte block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct STANDBY_PARAM_ST
        {
            public sbyte StandbyGSenser;
            public sbyte ThresholdGSenser;
            public sbyte StandbySwitch;
        }

        /// <summary>
        /// Two-byte block for NUM_VOLTAGE_LOW.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VOLTAGE_LOW_ST
        {
            public Int16 VoltageLow;
        }

        /// <summary>
        /// Block for NUM_ADC: a 16-bit period and then a signed count byte, 3 bytes with no
        /// padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ADC_PARAM_ST
        {
            public Int16 PressADCPeriod;
            /// <summary>
            /// Offset 2, directly after the 16-bit period.
            /// </summary>
            public sbyte AverageNumber;
        }

        /// <summary>
        /// Five consecutive signed bytes for NUM_MOTION, marshaled in declaration order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MOTION_PARAM_ST
        {
            public sbyte MotionMode;
            public sbyte ThresholdGSenser;
            public sbyte ChangeGSenser;
            public sbyte CircleGSenser;
            public sbyte ThresholdGSenser2;
        }

        /// <summary>
        /// Four-byte pen ID block for NUM_PEN_ID. It is also the last member of PEN_PARAM1_ST and
        /// the first member of DONGLE_PACKET_ERROR_ST.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PEN_ID_ST
        {
            public UInt32 PenID;
        }

        /// <summary>
        /// NUM_APP_DATA payload: eight bytes held inline. GetPenParam returns a fresh 8-element
        /// array in it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct APP_DATA_ST
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public Byte[] AppData;
        }

        /// <summary>
        /// Aggregate for selector NUM_ALL. Its members follow selectors 1 to 8 in order, so the
        /// marshaled size is 3 + 33 + 1 + 3 + 2 + 3 + 5 + 4 = 54 bytes. GetPenParam and SetPenParam
        /// move the whole block in one native call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PEN_PARAM1_ST
        {
            public MODE_ST mode_st;
            /// <summary>
            /// Starts at offset 3, after the 3-byte mode block.
            /// </summary>
            public TABLE_PARAM_ST table_param_st;
            public LEVEL_SEND_ST level_send_st;
            public STANDBY_PARAM_ST standby_param_st;
            public VOLTAGE_LOW_ST voltage_low_st;
            public ADC_PARAM_ST adc_param_st;
            public MOTION_PARAM_ST motion_param_st;
            /// <summary>
            /// Offset 50, the sum of the seven blocks before it (3 + 33 + 1 + 3 + 2 + 3 + 5).
            /// </summary>
            public PEN_ID_ST pen_id_st;
        }

        /// <summary>
        /// Groups the blocks for selectors 9 to 15 in selector order: 8 + 4 + 4 + 8 + 1 + 1 + 1 =
        /// 27 bytes when packed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PEN_PARAM2_ST
        {
            public APP_DATA_ST app_data_st;
            public SW_CONFIG_ST sw_config_st;
            public DONGLE_ID_ST dongle_id_st;
            public MAC_ADDRESS_ST mac_address_st;
            public GSENSER_SEND_ST gsenser_send_st;
            public SW3_LED_OFF_ST sw3_led_off_st;
            /// <summary>
            /// Final byte, at offset 26.
            /// </summary>
            public SW3_STBY_GSEN_ST sw3_stby_gsen_st;
        }

        /// <summary>
        /// Four one-byte switch settings. The read overload of GetPenParam fills it from the dongle
        /// with selector NUM_SWx_CFG. The write overload of SetPenParam sends it to the pen with
        /// NUM_SW_CONFIG.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SW_CONFIG_ST
        {
            public byte Sw1Config;
            public byte Sw2Config;
            public byte Sw3Config;
            public byte Sw4Config;
        }

        /// <summary>
        /// Signed 32-bit ID block used with NUM_PEN_DONGLE_ID. GetDongleID and SetDongleID work
        /// with UInt32 values directly and do not use this struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DONGLE_ID_ST
        {
            public int DongleID;
        }

        /// <summary>
        /// Eight inline bytes. GetDongleMacAddress copies the same 8-byte width byte by byte.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MAC_ADDRESS_ST
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public Byte[] MacAddress;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct GSENSER_SEND_ST
        {
            public byte GSenserSend;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SW3_LED_OFF_ST
        {
            /// <summary>
            /// Signed, unlike the unsigned single-byte blocks around it.
            /// </summary>
            public sbyte Sw3LedOff;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SW3_STBY_GSEN_ST
        {
            public byte Sw3StbyGSen;
        }

        /// <summary>
        /// Explicit layout puts all three members at offset 0, so they share storage like a C
        /// union. The struct is 4 bytes, and the channel byte and the period byte both alias the
        /// lowest-addressed byte of the ID.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct DONGLE_PARAM1_ST
        {
            [FieldOffset(0)]
            private DONGLE_ID_ST dongle_id_st;
            [FieldOffset(0)]
            private Byte dongle_ch;
            [FieldOffset(0)]
            private Byte pen_change_period;
        }

        /// <summary>
        /// One counter record per pen: a 4-byte pen ID followed by normal and error counts, 12
        /// bytes packed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DONGLE_PACKET_ERROR_ST
        {
            PEN_ID_ST   pen_id_st;
            Int32       NormalNum;
            Int32       ErrorNum;
        }

        /// <summary>
        /// A record count followed by a pointer to records. Because the second field is a raw
        /// pointer, the struct's size follows the process bitness.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DONGLE_REPORT_ST
        {
            UInt32 ErrorNum;
            /// <summary>
            /// Placed right after the 4-byte count. Pack = 1 adds no padding, so the pointer always
            /// starts at offset 4.
            /// </summary>
            unsafe DONGLE_PACKET_ERROR_ST* pDongle_packet_error_st;
        }

        [StructLayout(LayoutKind.Explicit)]
        public struct DONGLE_PARAM2_ST
        {
            [FieldOffset(0)]
            private MAC_ADDRESS_ST mac_address_st;
            [FieldOffset(0)]
            private DONGLE_REPORT_ST dongle_report_st;
        }

        /// <summary>
        /// Mode and count pair, 8 bytes. The multi-display wrappers pass it by address through a
        /// local copy.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TD_DISPLAY_SETTING
        {
            public uint   uiMode;
            public uint   UiNum;
        }

        /// <summary>
        /// A start point plus a width and a height, describing a rectangle by its corner and size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DISP_INFO
        {
            /// <summary>
            /// System.Drawing.Point is two 32-bit ints, so width starts at offset 8 and height at
            /// offset 12.
            /// </summary>
            public Point StartP;
            public int width;
            public int height;
        }

        #endregion

        #region 設定用定数

        //アプリケーション名
        public const string APPLICATION_NAME = "Touch pen Management Tool";

        //dllApi:PenIoＩＤｌｌ　ＡＰＩ起動時のメッセージＩＤ
        public const int DLL_GET_PENDATA = 1;
        /// <summary>
        /// The IDs continue from DLL_GET_PENDATA in steps of one up to 24. They are plain ints with
        /// no enum type, so nothing prevents two of them from sharing a value; check uniqueness
        /// when adding one.
        /// </summary>
        public const int DLL_GET_RSSI = 2;
        public const int DLL_GET_MOTIONDATA = 3;
        public const int DLL_GET_VOLTAGE = 4;
        public const int DLL_GET_PENSTATUS = 5;
        public const int DLL_SET_SELECT = 6;
        public const int DLL_GET_PENVERSION = 7;
        public const int DLL_GET_DONGLEVERSION = 8;
        public const int DLL_TIMERSTART = 9;
        public const int DLL_GET_PENPARAM = 10;
        public const int DLL_SET_PENPARAM = 11;
        public const int DLL_GET_DONGLEPARAM = 12;
        public const int DLL_GET_PACKET_ERROR_REPORT = 13;
        public const int DLL_SET_DONGLEPARAM = 14;
        public const int DLL_GET_PAIRINGLIST = 15;
        public const int DLL_DELETE_PAIRING = 16;
        public const int DLL_GET_KBDWAITTIME = 17;
        public const int DLL_SET_KBDWAITTIME = 18;
        public const int DLL_SET_KBDMSGRCV_WINDOW = 19;
        public const int DLL_GET_EXPFUNC_BUTTON = 20;
        public const int DLL_GET_COMPORT = 21;
        public const int DLL_SET_COMPORT = 22;
	    public const int DLL_SET_ERASER_BUTTON = 23;
	    public const int DLL_SET_ERASER_AREA = 24;

        //dllApi:PenIoＩＤｌｌ　ＡＰＩ戻り値
        public const int DLL_SUCCEEDED = 1;
        /// <summary>
        /// The codes are compared with the UInt32 results that the wrappers return. Only
        /// DLL_SUCCEEDED (1) means success, and among the wrappers only GetDongleMacAddress tests
        /// for it itself.
        /// </summary>
        public const int DLL_ERROR_PEN_ID = 10;
        public const int DLL_ERROR_DONGLE_ID = 11;
        public const int DLL_ERROR_OUT_OF_RANGE = 12;
        public const int DLL_ERROR_COM_TIMEOUT = 15;
        public const int DLL_ERROR_COM_RETRYOVER = 16;
        public const int DLL_ERROR_API_TIMEOUT = 21;
        public const int DLL_ERROR_COM_SEND = 22;
        public const int DLL_ERROR_COM_WAIT = 23;
        public const int DLL_ERROR_COM_UNKNOWN = 30;
        public const int DLL_ERROR_PARAMETER = 40;
        public const int DLL_ERROR_SHARED_MEMORY = 41;
        public const int DLL_ERROR_COMMAND_BUSY = 42;
        public const int DLL_ERROR_MEMORY = 43;
        /// <summary>
        /// Returned by each wrapper's catch block when managed code throws. Examples are an
        /// out-of-range pen number used as a table index, and an OutOfMemoryException from
        /// Marshal.AllocCoTaskMem.
        /// </summary>
        public const int DLL_ERROR_EXCEPTION = 999;

        //dllApi:パラメータ番号の指定用
        public const int NUM_MODE = 1;
        /// <summary>
        /// Passed as the Type argument of the pen parameter calls. Each selector pairs with one
        /// struct above; for example, NUM_TABLE (2) goes with the 33-byte TABLE_PARAM_ST. Passing
        /// the wrong pairing makes the bytes read back fall on the wrong fields.
        /// </summary>
        public const int NUM_TABLE = 2;
        public const int NUM_LEVEL_SEND = 3;
        public const int NUM_STANDBY = 4;
        public const int NUM_VOLTAGE_LOW = 5;
        public const int NUM_ADC = 6;
        public const int NUM_MOTION = 7;
        public const int NUM_PEN_ID = 8;
        public const int NUM_APP_DATA = 9;
        /// <summary>
        /// Used only when switch settings are written. Reading them goes through the dongle
        /// selector NUM_SWx_CFG instead.
        /// </summary>
        public const int NUM_SW_CONFIG = 10;
        public const int NUM_PEN_DONGLE_ID = 11;
        public const int NUM_PEN_MAC_ADDRESS = 12;
        public const int NUM_GSENSER_SEND = 13;
        public const int NUM_SW3_LED_OFF = 14;
        public const int NUM_SW3_STBY_GSEN = 15;

        /// <summary>
        /// Bounds of the per-pen selector range above, 1 to 15 inclusive.
        /// </summary>
        public const int NUM_PEN_MIN = 1;
        public const int NUM_PEN_MAX = 15;
 
        //dllApi:ドングルパラメータ番号の指定用
        public const int NUM_DONGLE_ID = 1;
        /// <summary>
        /// Selectors for the dongle calls. The wrappers here use the ID, channel and MAC address
        /// selectors, plus NUM_SWx_CFG for per-pen switch settings held on the dongle.
        /// </summary>
        public const int NUM_DONGLE_CH = 2;
        public const int NUM_PEN_CHANGE_PERIOD = 3;
        public const int NUM_DONGLE_MAC_ADDRESS = 4;
        public const int NUM_REPORT = 5;
        public const int NUM_REPORT_CLEAR = 6;
        public const int NUM_SWx_CFG = 7;

        /// <summary>
        /// Bounds of the dongle selector range, 1 to 7 inclusive. NUM_ALL (100) lies outside both
        /// ranges and selects a whole block.
        /// </summary>
        public const int NUM_DONGLE_MIN = 1;
        public const int NUM_DONGLE_MAX = 7;

        //dllApi:共通パラメータ番号の指定用
        public const int NUM_ALL = 100;

        //select type
        public const int PEN_SELECT_NONE = 0;
        public const int PEN_SELECT_WAIT_NOTIFY = 1;
        public const int PEN_SELECT_CHANGED = 2;

        //paring type
        public const int PAIRING_NONE = 0;
        public const int PAIRING_OPERATION_WAIT = 1;
        public const int PAIRING_OPERATED = 2;
        public const int PAIRING_PAIRED = 3;
        public const int PAIRING_FAILED = 4;

        //Function button
        public const int EXP_FUNCTION_KEY_1 = 0;
        /// <summary>
        /// Zero-based switch numbers, passed to GetExpFunctionButton as SwitchNo without change.
        /// Pen numbers elsewhere in this class start at 1.
        /// </summary>
        public const int EXP_FUNCTION_KEY_2 = 1;
        public const int EXP_FUNCTION_KEY_3 = 2;
        public const int EXP_FUNCTION_KEY_4 = 3;

        //Keyboard emulation wait time
        public const int KBDEMU_WAIT_100 = 100;
        /// <summary>
        /// Each value equals the number in its name, so the constant can be passed straight to
        /// SetKbdWaitTime. That method accepts any UInt32 and is not limited to these four values.
        /// </summary>
        public const int KBDEMU_WAIT_200 = 200;
        public const int KBDEMU_WAIT_300 = 300;
        public const int KBDEMU_WAIT_500 = 500;

        //Keyboard emulation key code
        public const byte KBDEMU_SELECT = 0xff;

        // Keyボードエミュ ウィンドウ名のサイズ
        public const int KBDEMU_WINDOW_NAME_MAX = 30;

        // Keyボードエミュ ウィンドウクラス名のサイズ
        public const int KBDEMU_CLASS_NAME_MAX = 30;

        // Keyボードエミュ キー名のサイズ
        public const int KBDEMU_KEY_NAME = 10;

        //port name (include'\0:1' + 9=buffer size)
        public const int PORT_NAME_BUF_SIZE = 10;

        //Window拡張
        public const int MAX_PATH = 260;

		// N-trig対応
		// Pen Max
		public const int PEN_NUM_MAX = 10;

        //　Pen タッチした座標軸の数　Min
        public const int PEN_SECTION_POINTS_MIN  = 2;

        // Pen タッチした座標軸の数　Max
        public const int PEN_SECTION_POINTS_MAX  = 8;

        // ディスプレイ設定の最大数
        public const int MaxDisplayNum = 4;

		//ＵＳＢキー初期化種別
		public const uint InitKindDll = 0;	//Ｄｌｌ
		/// <summary>
		/// PenIODllInitialize compares its argument with InitKindPen to decide whether to take the
		/// driver mutex. The other two kinds skip that step.
		/// </summary>
		public const uint InitKindPen = 1;	//ペン
		public const uint InitKindPanel = 2;//パネル

		// パネル種別
		public const int PanleKind_PN_LT60 = 0;		// LT6X系パネル
		/// <summary>
		/// Kinds to compare with the value that IsPanelExist writes. The known kinds run from 0 to
		/// 3, and -1 lies outside that range.
		/// </summary>
		public const int PanleKind_PN_LT70 = 1;		// LT7X系パネル
		public const int PanleKind_PN_C603B = 2;	// C603Bパネル
		public const int PanleKind_PN_LT80 = 3;		// LT80用パネル（N22BG031）
		public const int PanleKind_NONE = -1;		// パネル種別不明

		//エレーザーボタン
		public const byte DEF_ZPEN = 0x00;                    // Ｚペン

        #endregion
       
        #region dll読み込み

        /// <summary>
        /// 共通初期化ＡＰＩ（プログラムデータの場所を変更するパターン）
        ///
        /// 説明：ペンデバイスの初期化をします。
        /// </summary>
        /// <param name="ConnectType">
        /// ペン接続種別
        ///     =0：ＵＳＢ
        ///     =1：Ｂｌｕｅｔｏｏｔｈ
        /// </param>
        /// <param name="wm_info">
        /// メッセージイベントの定義。ＵＳＢキートリガの設定。
        /// </param>
        /// <returns>TRUE：OK/FALSE：NG</returns>
        /// 
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "PenIODllInitializeUT", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _PenIODllInitializeUT(byte ConnectType, TD_MSG_ID_INFO wm_info);

        /// <summary>
        /// 共通初期化ＡＰＩ（プログラムデータの場所を変更するパターンの後始末）
        ///
        /// 説明：終了処理をします。
        /// </summary>
        /// <param name="ConnectType">
        /// ペン接続種別
        ///     =0：ＵＳＢ
        ///     =1：Ｂｌｕｅｔｏｏｔｈ
        /// </param>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "PenIODllFinalizeUT", CallingConvention = CallingConvention.Cdecl)]
        private static extern void _PenIODllFinalizeUT(byte ConnectType);

        /// <summary>
        /// ペンデータ取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="pPen_data_st">ペンデータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetPenData", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetPenData(TD_REQ_PENID_INF* TPen, IntPtr pPen_data_st);

        /// <summary>
        /// ＲＳＳＩ取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <parm name="*pRssi">RSSI</parma>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetRssi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetRssi(TD_REQ_PENID_INF* TPen, sbyte* pRssi);

        /// <summary>
        /// モーションデータ取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="pMotion_data_st">ペンデータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetMotionData", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetMotionData(TD_REQ_PENID_INF* TPen, IntPtr pMotion_data_st);

        /// <summary>
        /// 電池電圧関連情報取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <parm name="pVoltage">信号</parma>
        /// <parm name="pThreshold">閾値</parma>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetVoltage", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetVoltage(TD_REQ_PENID_INF* TPen, UInt16* pVoltage, UInt16* pThreshold);

        /// <summary>
        /// ペンステータス取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="pStatus">選択状態</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetPenStatus", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetPenStatus(TD_REQ_PENID_INF* TPen, IntPtr pStatus);

        /// <summary>
        /// ペン選択状態設定
        /// </summary>
        /// <param name="TPen">ペン情報</param
        /// <param name="bSelect">選択状態</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetSelect", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _SetSelect(TD_REQ_PENID_INF* TPen, bool bSelect);

        /// <summary>
        /// ペン選択状態取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="pStatus">選択状態</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "QueryPenSelectStatus", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _QueryPenSelectStatus(TD_REQ_PENID_INF* TPen, UInt32* pStatus);

        /// <summary>
        /// ペンバージョン取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="Version">バージョン</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetPenVersion", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetPenVersion(TD_REQ_PENID_INF* TPen, byte* Version);

        /// <summary>
        /// ドングルバージョン取得
        /// </summary>
        /// <param name="DongleID">ドングルＩＤ</param>
        /// <param name="Version">バージョン</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetDongleVersion", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetDongleVersion(UInt32 DongleID, byte* Version);

        /// <summary>
        /// タイマースタート
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "TimerStart", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _TimerStart(TD_REQ_PENID_INF* TPen);

        /// <summary>
        /// ペンパラメータゲット
        /// ・動作モード
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="Type">取得するパラメータのタイプ</param>
        /// <param name="pParam">取得パラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetPenParam", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetPenParam(TD_REQ_PENID_INF* TPen, UInt32 Type, IntPtr pParam);

        /// <summary>
        /// ペンパラメータセット
        /// ・動作モード
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="Type">セットパラメータのタイプ</param>
        /// <param name="pParam">セットパラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetPenParam", CallingConvention=CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _SetPenParam(TD_REQ_PENID_INF* TPen, UInt32 Type, IntPtr pParam);

        /// <summary>
        /// ドングルパラメータゲット
        /// ・ドングルＩＤ
        /// </summary>
        /// <param name="DongleID">ドングルＩＤ</param>
        /// <param name="Type">取得するパラメータのタイプ</param>
        /// <param name="pParam">取得パラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetDongleParam", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _GetDongleParam(UInt32 DongleID, UInt32 Type, IntPtr pParam);

        /// <summary>
        /// ドングルパラメータゲット()
        /// ・各ペンユーザー設定 設定情報
        /// </summary>
        /// <param name="DongleID">ドングルＩＤ</param>
        /// <param name="Type">取得するパラメータのタイプ</param>
        /// <param name="PairID">対抗ペンID</param>
        /// <param name="pParam">取得パラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetDongleParamSw", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _GetDongleParamSw(UInt32 DongleID, UInt32 Type, UInt32 PenID, IntPtr pParam);

        /// <summary>
        /// パケットエラーレポートゲット
        /// </summary>
        /// <param name="DongleID">ドングルＩＤ</param>
        /// <param name="pReport">取得パラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetPacketErrorReport", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _GetPacketErrorReport(UInt32 DongleID, IntPtr pReport);

        /// <summary>
        /// ドングルパラメータセット
        /// ・ドングルＩＤ
        /// </summary>
        /// <param name="DongleID">ドングルＩＤ</param>
        /// <param name="Type">セットパラメータのタイプ</param>
        /// <param name="pParam">セットパラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetDongleParam", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _SetDongleParam(UInt32 DongleID, UInt32 Type, IntPtr pParam);

        /// <summary>
        /// ペアリングリスト取得
        /// </summary>
        /// <param name="DongleID">DongleID</param>
        /// <pram name="pairNum ">ペアリング数</pram>
        /// <pram name="PairID ">ペアリングされたID</pram>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetPairingList", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetPairingList(UInt32 DongleID, ref UInt32 pPairNum, UInt32* PairID);

        /// <summary>
        /// 指定したＩＤのペアリング情報を削除する。（クリア）
        /// </summary>
        /// <param name="DongleID">DongleID</param>
        /// <param name="bAll">false:Pen_ID指定, true:全解除</param>
        /// <param name="PenID">対抗ペンID（bAllがtrueの場合は、設定しない）</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "DetetePairing", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _DeletePairing(UInt32 DongleID, bool bAll, UInt32 PenID);

        /// <summary>
        /// 新規ペアリングを行う（動作モードをペアリング設定状態にする）
        /// </summary>
        /// <param name="DongleID">DongleID</param>
        /// <param name="bEnable">false:禁止, true:許可</param>
        /// <param name="PenID">対抗ペンID</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetPairingMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _SetPairingMode(UInt32 DongleID, bool bEnable, Int32 PenID);

        /// <summary>
        /// ペアリング状態を取得する
        /// </summary>
        /// <param name="pStatus>ペアリング状態</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "QueryPairingStatusAPI", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _QueryPairingStatus(UInt32* pStatus);

        /// <summary>
        /// キーボードエミュレーション時の入力間隔を取得する
        /// </summary>
        /// <param name="pWaitTime>入力間隔</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetKbdWaitTime", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _GetKbdWaitTime(IntPtr pWaitTime);

        /// <summary>
        /// キーボードエミュレーション時の入力間隔を設定する
        /// </summary>
        /// <param name="WaitTime>入力間隔</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetKbdWaitTime", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _SetKbdWaitTime(UInt32 WaitTime);

        /// <summary>
        /// キーボードエミュレーション時のメッセージを受け取るウィンドウを設定する
        /// </summary>
        /// <param name="pWindowName>ウィンドウ名</param>
        /// <param name="pWindowClassName>ウィンドウクラス名</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetKbdMessageReceiveWindow", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _SetKbdMessageReceiveWindow(string pWindowName, string pWindowClassName);

        /// <summary>
        /// Functionボタンの機能割り当て内容を取得する
        /// </summary>
        /// <param name="DongleID">一時ボタンの番号</param>
        /// <param name="pDspName>表示するキー名</param>
        /// <param name="pKeyCode>キー割り当て内容</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetExpFunctionButton", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetExpFunctionButton(TD_REQ_PENID_INF* TPen,UInt32 SwitchNo, char* DspName, byte* pKeyCode);

        /// <summary>
        /// COMポート（ＵＡＲＴ経由）で通信する際の接続先ポートを設定する
        /// </summary>
        /// <param name="pPortName">ポート名</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetComPortName", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetComPortName(char* pPortName);

        /// <summary>
        /// COMポート（ＵＡＲＴ経由）で通信する際の接続先ポートを設定する
        /// </summary>
        /// <param name="pPortName">ポート名</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetComPortName", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _SetComPortName(char* pPortName);

        /// <summary>
        /// Takes the mode by value. Its counterpart _GetInputMode returns the mode through a UInt32
        /// pointer.
        /// </summary>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetInputMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _SetInputMode(UInt32 pInput);


		/// <summary>
		/// エレーザーボタンの機能を設定する
		/// </summary>
	    /// <param name="iPenNum">対応ペン数</param>
		/// <param name="pbButton">割り当て内容</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
		[DllImportAttribute("TchPenDll.dll", EntryPoint = "SetEraserButton", CallingConvention = CallingConvention.Cdecl)]
		private static extern unsafe UInt32 _SetEraserButton(Int32 iPenNum, byte* bButton);

		/// <summary>
		/// エレーザー領域を設定する
		/// </summary>
		/// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
		[DllImportAttribute("TchPenDll.dll", EntryPoint = "SetEraserArea", CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 _SetEraserArea();

        /// <summary>
        /// Writes the current mode through the pointer. GetInputMode pins a one-element array for
        /// it.
        /// </summary>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetInputMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetInputMode(UInt32* pInput);

        /// <summary>
        /// ペンスリープイベント取得
        /// </summary>
        /// <param name="hWnd">ハンドル値</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetPenSleepNotice", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _SetPenSleepNotice(IntPtr hWnd);

        /// <summary>
        /// ペンスリープイベント　取得
        /// </summary>
        /// <param name="uintflag">01=uintflag(下位16ビットのみ見る)</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetPenSleepNoticeUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _SetPenSleepNoticeUi(IntPtr hWnd);
        
        /// <summary>
        /// タッチ認識 Windowの より起動される
        /// </summary>
        /// <param name=hWnd">hWnd値</param>
        /// <param name=ulFlags">フラグ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SHRegisterTouchWindow", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _SHRegisterTouchWindow(IntPtr hWnd, UInt32 ulFlags);

        /// <summary>
        /// タッチ認識 Windowの より起動される
        /// </summary>
        /// <param name=hWnd">hWnd値</param>
        /// <param name=ulFlags">フラグ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SHRegisterTouchWindowUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _SHRegisterTouchWindowUi(IntPtr hWnd, UInt32 ulFlags);

        /// <summary>
        /// タッチ抑止登録の解除
        /// </summary>
        /// <param name="hWnd">hWnd値</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SHUnregisterTouchWindow", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _SHUnregisterTouchWindow(IntPtr hWnd);

        /// <summary>
        /// タッチ抑止登録の解除
        /// </summary>
        /// <param name="hWnd">hWnd値</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SHUnregisterTouchWindowUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _SHUnregisterTouchWindowUi(IntPtr hWnd);

        #region //ペン設定

        /// <summary>
        /// マルチデータ取得
        /// </summary>
        /// <param name="touchEvent">ダウン/移動/削除の状態情報</param>
        /// <param name="x">タッチしたｘ座標</param>
        /// <param name="y">タッチしたｙ座標</param>
        /// <param name="dwTouchID">タッチＩＤ</param>
        /// <param name="TPen">ペンナンバー情報</param>
        /// <param name="pTPenData">取得データ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetMultiUiPenData", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetMultiUiPenData(uint touchEvent, Int32 x, Int32 y, UInt32 dwTouchID, UInt32* P_TD_REQ_PENNUM_INF, TD_REQ_PENNUM_INF* TPen, TD_PRES4_DATA* pTPenData);

        /// <summary>
        /// ペンＵＩ設定用メッセージ登録
        /// ※ペンＵＩ設定ダイアログ表示時に実行する
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "PenUiIODllRegisterMessage", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _PenUiIODllRegisterMessage(TD_REQ_PENNUM_INF* TPen);

        /// <summary>
        /// ペンＵＩ設定用メッセージ解除
        /// ※ペンＵＩ設定ダイアログ終了時に実行する
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "PenUiIODllReleaseMessage", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _PenUiIODllReleaseMessage(TD_REQ_PENNUM_INF* TPen);

        /// <summary>
        /// ペンＵＩ設定用ペンデータ取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="pPen_data_st">取得データ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetPenDataUi", CallingConvention = CallingConvention.Cdecl)]
        private static unsafe extern UInt32 _GetPenDataUi(TD_REQ_PENNUM_INF* TPen, IntPtr pPen_data_st);

        /// <summary>
        /// ペンＵＩ設定用ＲＳＳＩ取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <parm name="*pRssi">RSSI</parma>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetRssiUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetRssiUi(TD_REQ_PENNUM_INF* TPen, sbyte* pRssi);

        /// <summary>
        /// ペンＵＩ設定用モーションデータ取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="pMotion_data_st">ペンデータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetMotionDataUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetMotionDataUi(TD_REQ_PENNUM_INF* TPen, IntPtr pMotion_data_st);

        /// <summary>
        /// ペンＵＩ設定用電池電圧関連情報取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <parm name="pVoltage">信号</parma>
        /// <parm name="pThreshold">閾値</parma>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetVoltageUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetVoltageUi(TD_REQ_PENNUM_INF* TPen, UInt16* pVoltage, UInt16* pThreshold);

        /// <summary>
        /// ペンＵＩ設定用ペンステータス取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="pStatus">選択状態</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetPenUiStatus", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetPenUiStatus(TD_REQ_PENNUM_INF* TPen, IntPtr pStatus);

        /// <summary>
        /// ペンＵＩ設定用ペン選択状態設定
        /// </summary>
        /// <param name="TPen">ペン情報</param
        /// <param name="bSelect">選択状態</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetSelectUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _SetSelectUi(TD_REQ_PENNUM_INF* TPen, bool bSelect);

        /// <summary>
        /// ペンＵＩ設定用ペン選択状態取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="pStatus">選択状態</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "QueryPenUiSelectStatus", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _QueryPenUiSelectStatus(TD_REQ_PENNUM_INF* TPen, UInt32* pStatus);

        /// <summary>
        /// ペンＵＩ設定用ペンバージョン取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="Version">バージョン</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetPenUiVersion", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetPenUiVersion(TD_REQ_PENNUM_INF* TPen, byte* Version);

        /// <summary>
        /// ペンＵＩ設定用タイマースタート
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "TimerStartUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _TimerStartUi(TD_REQ_PENNUM_INF* TPen);

        /// <summary>
        /// ペンＵＩ設定用ペンパラメータ得
        /// ・動作モード
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="Type">取得するパラメータのタイプ</param>
        /// <param name="pParam">取得パラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetPenUiParam", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetPenUiParam(TD_REQ_PENNUM_INF* TPen, UInt32 Type, IntPtr pParam);

        /// <summary>
        /// ペンＵＩ設定用ペンパラメータセット
        /// ・動作モード
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="Type">セットパラメータのタイプ</param>
        /// <param name="pParam">セットパラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetPenUiParam", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _SetPenUiParam(TD_REQ_PENNUM_INF* TPen, UInt32 Type, IntPtr pParam);

        /// <summary>
        /// ペンＵＩ設定用ドライバ設定値の取得(ＧＳｅｎｓｅｒ)
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="gsen_send">セットパラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetDrvGsenSUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetDrvGsenSUi(TD_REQ_PENNUM_INF* TPen, char gsen_send);

        /// <summary>
        /// ペンＵＩ設定用ドライバ値設定(ＧＳｅｎｓｅｒ)
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="gsen_send">セットパラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetDrvGsenSUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _SetDrvGsenSUi(TD_REQ_PENNUM_INF* TPen, char gsen_send);

        /// <summary>
        /// ペンＵＩ設定用ドライバ設定値の取得(プロファイル)
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="profile">セットパラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetDrvProfileUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetDrvProfileUi(TD_REQ_PENNUM_INF* TPen, UInt32 profile);

        /// <summary>
        /// ペンＵＩ設定用ドライバ値設定(プロファイル)
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="profile">セットパラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetDrvProfileUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _SetDrvProfileUi(TD_REQ_PENNUM_INF* TPen, UInt32 profile);

        /// <summary>
        /// ペンＵＩ設定用ＵＳＢパラメーターの取得(ＶＩＤ/ＰＩＤ)
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="*pVID">ＶＩＤ</param>
        /// <param name="*pPID">ＰＩＤ</parma>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetPenUiVPID", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetPenUiVPID(TD_REQ_PENNUM_INF* TPen, UInt16* pVID, UInt16* pPID);

        /// <summary>
        /// ペンＵＩ設定用ドライバ設定値の取得
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="pPDrvParam">ドライバパラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetDrvParamUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetDrvParamUi(TD_REQ_PENNUM_INF* TPen, IntPtr pPDrvParam);

        /// <summary>
        /// ペンＵＩ設定用ドライバ値設定
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="pPDrvParam">ドライバパラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetDrvParamUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _SetDrvParamUi(TD_REQ_PENNUM_INF* TPen, IntPtr pPDrvParam);

        /// <summary>
        /// ペンＵＩ設定用ドライバ設定値の取得(座標未成立値)
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="pPDrvParam">ドライバパラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetTDrvParamUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetTDrvParamUi(TD_REQ_PENNUM_INF* TPen, IntPtr pPDrvParam);

        /// <summary>
        /// ペンＵＩ設定用ドライバ値設定（座標未成立値)
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="pPDrvParam">ドライバパラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetTDrvParamUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _SetTDrvParamUi(TD_REQ_PENNUM_INF* TPen, IntPtr pPDrvParam);

        /// <summary>
        /// ペンＵＩ設定用ドライバ設定値の取得(筆圧レベル)
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="pPDrvParam">ドライバパラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetPDrvParamUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetPDrvParamUi(TD_REQ_PENNUM_INF* TPen, IntPtr pPDrvParam);

        /// <summary>
        /// ペンＵＩ設定用ドライバ値設定（筆圧レベル)
        /// </summary>
        /// <param name="TPen">ペン情報</param>
        /// <param name="pPDrvParam">ドライバパラメータ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetPDrvParamUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _SetPDrvParamUi(TD_REQ_PENNUM_INF* TPen, IntPtr pPDrvParam);
        
        /// <summary>
        /// ペンＵＩ設定ＵＳＢ
        /// Functionボタンの機能割り当て内容を取得する
        /// </summary>
        /// <param name="DongleID">一時ボタンの番号</param>
        /// <param name="pDspName>表示するキー名</param>
        /// <param name="pKeyCode>キー割り当て内容</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        ///            '-99'===Setting App処理中
        ///            'DLL_ERROR_API_TIMEOUT'===メインのＡＰＩがタイムアウトして処理していない場合
        ///            'DLL_ERROR_XXXXX'===抜けた場合は、＜上記以外の＞エラーの戻り値が格納されています
        ///                                        詳しくは、PenIODllAPI.csの戻り値定義を参照して下さい
        ///            '1'===上記＜戻り値＞が'1'の場合以外は、エラーです
        ///            '※ＤＬＬタイムアウトのエラーには、上記戻り値が格納されます
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetExpFunctionButtonUi", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetExpFunctionButtonUi(TD_REQ_PENNUM_INF* TPen, UInt32 SwitchNo, char* DspName, byte* pKeyCode);

        /// <summary>
        /// Receives only a pointer to the pair ID array. The entry point returns void, so the
        /// SetPenNum wrapper has no status to pass on.
        /// </summary>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetPenNum", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void _SetPenNum(UInt32* PenNum);

        /// <summary>
        /// The file name travels as char*, and a C# char is 2 bytes, so native code receives UTF-16
        /// text. A pointer bypasses string marshaling, so the caller has to supply the terminating
        /// NUL.
        /// </summary>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "FirmUpdate", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _FirmUpdate(UInt32 Kind, char* FileName);

        /// <summary>
        /// Progress comes back through the pointer. FirmUpdateProgress pins the caller's ref
        /// variable so the value lands in it directly.
        /// </summary>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "FirmUpdateProgress", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _FirmUpdateProgress(UInt32* Progress);

        /// <summary>
        /// Like _FirmUpdate, but it also takes a pen ID. FirmUpdateStart passes that ID as given,
        /// without a pairing-table lookup.
        /// </summary>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "FirmUpdateStart", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _FirmUpdateStart(UInt32 Kind, char* FileName, UInt32 PenID);

        /// <summary>
        /// Takes only the kind. The wrappers enforce no order among start, progress, continue and
        /// end; any sequencing is up to their callers.
        /// </summary>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "FirmUpdateContinue", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _FirmUpdateContinue(UInt32 Kind);

        /// <summary>
        /// Takes only the kind and returns the native status unchanged through FirmUpdateEnd.
        /// </summary>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "FirmUpdateEnd", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _FirmUpdateEnd(UInt32 Kind);

        /// <summary>
        /// Takes a single unsigned number by value. SetDisplayInfo passes its argument through
        /// unchanged.
        /// </summary>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetDisplayInfo", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _SetDisplayInfo(uint pInfo);

       /// <summary>
       /// Takes no arguments. IsZigbeeDeviceExist returns the native result unchanged.
       /// </summary>
       [DllImportAttribute("TchPenDll.dll", EntryPoint = "IsZigbeeDeviceExist", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _IsZigbeeDeviceExist();

        /// <summary>
        /// Writes the panel kind through the Int32 pointer, to be compared with the PanleKind_
        /// constants.
        /// </summary>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "IsPanelExist", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe UInt32 _IsPanelExist(Int32* pPanelKind);

        #region //N-trig対応　Window拡張

        /// <summary>
        /// マルチデータ取得※N-trig専用
        /// </summary>
        /// <param name="pDisplaySetting"></param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "GetMultiDisplaySetting", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _GetMultiDisplaySetting( TD_DISPLAY_SETTING* pDisplaySetting);

        /// <summary>
        /// マルチデータ設定※N-trig専用
        /// </summary>
        /// <param name="pDisplaySetting"></param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetMultiDisplaySetting", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _SetMultiDisplaySetting(TD_DISPLAY_SETTING* pDisplaySetting);
        
        
        /// <summary>
        /// N-trig 専用、タッチパネルのインスタンスパスを登録/[display1|display2]
        /// </summary>
        /// <param name="uiIndex">ディスプレイNo(デバイス情報設定用インデックス)</param>
        /// <param name="lpszDeviceInstance">ディスプレイ指定のインスタンスパス</param>
        /// <param name="cbDeviceInstance">二ーを含まないＵＮＩＣＯＤＥ文字列の長さ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetMultiDisplayDeviceInstance", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _SetMultiDisplayDeviceInstance(
            uint uiIndex,// ディスプレイNo(デバイス情報設定用インデックス)
            char* lpszDeviceInstance,// ディスプレイ指定のインスタンスパス
            uint cbDeviceInstance // 二ーを含まないＵＮＩＣＯＤＥ文字列の長さ
            );

        /// <summary>
        /// N-trig、専用
        /// ディスプレイ指定のインスタンスパスを[display1|display2]へ登録する
        /// </summary>
        /// <param name="index">ディスプレイNo(デバイス情報設定用インデックス)</param>
        /// <param name="lpszDeviceInstance">ディスプレイ指定のインスタンスパス</param>
        /// <param name="cbDeviceInstance">二ーを含まないＵＮＩＣＯＤＥ文字列の長さ</param>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "SetMultiDisplayIndex", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe UInt32 _SetMultiDisplayIndex(uint uiIndex, char* lpszDeviceInstance, uint cbDeviceInstance);

        /// <summary>
        /// N-trig 専用、
        /// ディスプレイ指定のインスタンスパスを[display1|display2]へ登録する
        /// </summary>
        /// <returns>戻り値(下記はMsgBoxには出力しない戻り値)</returns>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "CancelMultiDisplayIndex", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _CancelMultiDisplayIndex();
        
        /// <summary>
        /// TchPen.Dll 専用
        /// TchPenApp.exe、USBkeyApp.exe、TchPen.Dll のテンポラリーディレクトリのセキュリティ情報を設定する
        /// </summary>
        /// <param name="lpszPath">ディレクトリのパス</param>
        /// <returns>戻り値</returns>
        [DllImportAttribute("TchPenDll.dll", EntryPoint = "TchPenSetSecurityInfo", CharSet = System.Runtime.InteropServices.CharSet.Unicode,CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 _TchPenSetSecurityInfo(string lpszPath);
        #endregion

        #endregion

        #endregion

        #region API

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="InitKind">初期化種別</param>
        /// <returns>TRUE：OK/FALSE：NG</returns>
        public static bool PenIODllInitialize(UInt32 InitKind)
        {
            // MsgID is the only field that can be set on this struct, so the initialization kind
            // reaches native code in the message ID slot.
            TD_MSG_ID_INFO wm_info = new TD_MSG_ID_INFO();
            wm_info.MsgID = InitKind;

            // When Program.AppSaveDirFlag is true, no mutex is taken and the native bool result is
            // returned directly. This is the only path where that result reaches the caller.
            if (Program.AppSaveDirFlag)
            {
                return _PenIODllInitializeUT(0, wm_info);
            }

            // Only the pen kind (1) goes through the driver mutex. Kinds 0 and 2 call native code
            // straight away in the else branch.
            if (InitKind == InitKindPen)
            {
                Mutex mutex = null;
                // If GetDriverMutex can't get a handle within its configured retries, native
                // initialization is skipped and false is returned.
                if (!GetDriverMutex(ref mutex))
                {
                    return false;
                }
                // The native bool is discarded on this path. The method still returns true once
                // the mutex step has succeeded.
                _PenIODllInitializeUT(0, wm_info);
                // Closes the handle that GetDriverMutex opened, after the native call has
                // returned.
                mutex.Dispose();
            }
            else
            {
                _PenIODllInitializeUT(0, wm_info);
            }
            // Reached from both non-flag branches. Here true means only that initialization was
            // attempted, not that native code reported success.
            return true;
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public static void PenIODllFinalize()
        {
            // Mirrors initialization: with the flag set, finalization runs without the mutex.
            if (Program.AppSaveDirFlag)
            {
                _PenIODllFinalizeUT(0);
            }
            else
            {
                Mutex mutex = null;
                // This path takes the mutex whatever kind was used to initialize. If no handle can
                // be obtained, finalization is skipped and nothing is reported.
                if (GetDriverMutex(ref mutex))
                {
                    _PenIODllFinalizeUT(0);
                    mutex.Dispose();
                }
            }
        }

        /// <summary>
        /// ペンデータ取得
        /// </summary>
        public static unsafe UInt32 GetPenData(int PenID, ref PEN_DATA_ST pen_data_st)
        {
            try
            {
                // Native code writes into an unmanaged block sized from the packed struct, 9
                // bytes, and not into the caller's ref directly.
                IntPtr pData = Marshal.AllocCoTaskMem(Marshal.SizeOf(pen_data_st));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                // PenID is 1-based: pen 1 reads m_dwPairID[0]. A value of 0, or one past the end
                // of the table, throws IndexOutOfRangeException, and the catch turns it into a
                // message box and DLL_ERROR_EXCEPTION.
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                // TPen is a stack local, so its address can be taken without fixed; it stays valid
                // for the whole call.
                UInt32 ret = _GetPenData(&TPen, pData);
                // The block is copied back whatever ret says, so callers should check ret against
                // DLL_SUCCEEDED before using pen_data_st.
                pen_data_st = (PEN_DATA_ST)Marshal.PtrToStructure(pData, typeof(PEN_DATA_ST));
                // Freed only after PtrToStructure has made the managed copy, so the caller's
                // struct does not depend on the unmanaged block.
                Marshal.FreeCoTaskMem(pData);
                return ret;
            }
            catch (Exception ex)
            {
                // The wrappers report managed exceptions this way: a box titled with the class tag
                // and the reflected method signature, then DLL_ERROR_EXCEPTION (999) instead of a
                // native code.
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ＲＳＳＩ取得
        /// </summary>
        public static unsafe UInt32 GetRSSI(int PenID, ref sbyte Rssi)
        {
            try
            {
                UInt32 ret;
                // fixed pins the caller's ref variable, so native code writes the signed RSSI byte
                // straight into it and no copy-back step is needed.
                fixed (sbyte* pRssi = &Rssi)
                {
                    TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                    TPen.ConnectType = 0;
                    TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                    // The pin ends when the fixed block closes, so the pointer is only for use
                    // during this call.
                    ret = _GetRssi(&TPen, pRssi);
                }
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// モーションデータ取得
        /// </summary>
        public static unsafe UInt32 GetMotionData(int PenID, ref MOTION_DATA_ST Motion_data_st)
        {
            try
            {
                // An 8-byte block, one byte per gesture field. As with pen data, it is copied back
                // whatever status the call returns.
                IntPtr pData = Marshal.AllocCoTaskMem(Marshal.SizeOf(Motion_data_st));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _GetMotionData(&TPen, pData);
                Motion_data_st = (MOTION_DATA_ST)Marshal.PtrToStructure(pData, typeof(MOTION_DATA_ST));
                Marshal.FreeCoTaskMem(pData);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// 電池電圧関連情報取得
        /// </summary>
        public static unsafe UInt32 GetVoltage(int PenID, ref UInt16 Voltage, ref UInt16 Threshold)
        {
            try
            {
                UInt32 ret;
                // A two-element array gives both outputs one pinned block: element 0 for the
                // voltage and element 1 for the threshold. Both start at 0.
                UInt16[] values = new UInt16[2];
                fixed (UInt16* pValues = &values[0])
                {
                    TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                    TPen.ConnectType = 0;
                    TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                    // pValues + 1 moves forward one UInt16, that is 2 bytes, to the threshold
                    // slot.
                    ret = _GetVoltage(&TPen, pValues, pValues + 1);
                }
                // Copied to the refs after the pin ends, whether or not ret reports success. A
                // value native code didn't write stays 0.
                Voltage = values[0];
                Threshold = values[1];
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンステータス取得
        /// </summary>
        public static unsafe UInt32 GetPenStatus(int PenID, ref bool bSelect)
        {
            try
            {
                // Marshal.SizeOf on a bool gives 4, the size of a Win32 BOOL, so the status block
                // is 4 bytes and is read back as an Int32.
                IntPtr pStatus = Marshal.AllocCoTaskMem(Marshal.SizeOf(bSelect));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _GetPenStatus(&TPen, pStatus);
                // Any nonzero 32-bit value counts as selected; for example, 1 and 0xFF both give
                // true.
                bSelect = Marshal.ReadInt32(pStatus) != 0;
                Marshal.FreeCoTaskMem(pStatus);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペン選択状態設定
        /// </summary>
        public static unsafe UInt32 SetSelect(int PenID, bool bSelect)
        {
            try
            {
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                // bSelect uses the default platform-invoke bool marshaling: a 4-byte BOOL that is
                // 1 for true and 0 for false.
                return _SetSelect(&TPen, bSelect);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペン選択状態取得
        /// </summary>
        public static unsafe UInt32 QueryPenSelectStatus(int PenID, ref UInt32 Status)
        {
            try
            {
                UInt32 ret;
                // A one-element array serves as a pinnable slot. Status is assigned only after the
                // pin is released and the call has returned.
                UInt32[] status = new UInt32[1];
                fixed (UInt32* pStatus = &status[0])
                {
                    TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                    TPen.ConnectType = 0;
                    TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                    ret = _QueryPenSelectStatus(&TPen, pStatus);
                }
                Status = status[0];
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンバージョン取得
        /// </summary>
        public static unsafe UInt32 GetPenVersion(int PenID, byte[] Version)
        {
            try
            {
                UInt32 ret;
                // fixed on an array pins its first element. A null or empty Version gives a null
                // pointer, and the array has to be large enough for whatever the native call
                // writes.
                fixed (byte* pVersion = Version)
                {
                    TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                    TPen.ConnectType = 0;
                    TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                    ret = _GetPenVersion(&TPen, pVersion);
                }
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ドングルバージョン取得
        /// </summary>
        public static unsafe UInt32 GetDongleVersion(byte[] Version)
        {
            try
            {
                UInt32 ret;
                fixed (byte* pVersion = Version)
                {
                    // Addresses the dongle by Program.DongleData.DongleID, not by a parameter.
                    ret = _GetDongleVersion(Program.DongleData.DongleID, pVersion);
                }
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// タイマースタート
        /// </summary>
        public static unsafe UInt32 TimerStart(int PenID)
        {
            try
            {
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                // No output buffer: the native status is returned directly after the pair ID
                // lookup.
                return _TimerStart(&TPen);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータゲット(動作モード)
        /// </summary>
        public static unsafe UInt32 GetPenParam(int PenID, ref MODE_ST param)
        {
            try
            {
                // Marshal.SizeOf(param) is 3 here. The GetPenParam overloads differ only in the
                // struct type and the selector, which must match or the bytes read back won't fall
                // on the right fields.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                // The int selector constant converts implicitly to the UInt32 Type parameter
                // because it is a non-negative constant.
                UInt32 ret = _GetPenParam(&TPen, NUM_MODE, pParam);
                param = (MODE_ST)Marshal.PtrToStructure(pParam, typeof(MODE_ST));
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータゲット(テーブル)
        /// </summary>
        public static unsafe UInt32 GetPenParam(int PenID, ref TABLE_PARAM_ST param)
        {
            try
            {
                // The block is 33 bytes. PtrToStructure then creates new 8-element arrays for both
                // tables, replacing any arrays the caller passed in.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _GetPenParam(&TPen, NUM_TABLE, pParam);
                param = (TABLE_PARAM_ST)Marshal.PtrToStructure(pParam, typeof(TABLE_PARAM_ST));
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータゲット(レベル送信)
        /// </summary>
        public static unsafe UInt32 GetPenParam(int PenID, ref LEVEL_SEND_ST param)
        {
            try
            {
                // One-byte block, selector 3.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _GetPenParam(&TPen, NUM_LEVEL_SEND, pParam);
                param = (LEVEL_SEND_ST)Marshal.PtrToStructure(pParam, typeof(LEVEL_SEND_ST));
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータゲット(スタンバイ)
        /// </summary>
        public static unsafe UInt32 GetPenParam(int PenID, ref STANDBY_PARAM_ST param)
        {
            try
            {
                // Three-byte block, selector 4.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _GetPenParam(&TPen, NUM_STANDBY, pParam);
                param = (STANDBY_PARAM_ST)Marshal.PtrToStructure(pParam, typeof(STANDBY_PARAM_ST));
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータゲット(低電圧)
        /// </summary>
        public static unsafe UInt32 GetPenParam(int PenID, ref VOLTAGE_LOW_ST param)
        {
            try
            {
                // Two-byte block, selector 5.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _GetPenParam(&TPen, NUM_VOLTAGE_LOW, pParam);
                param = (VOLTAGE_LOW_ST)Marshal.PtrToStructure(pParam, typeof(VOLTAGE_LOW_ST));
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータゲット(ＡＤＣ)
        /// </summary>
        public static unsafe UInt32 GetPenParam(int PenID, ref ADC_PARAM_ST param)
        {
            try
            {
                // Three-byte block, selector 6, holding the 16-bit period at offset 0 and the
                // count at offset 2.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _GetPenParam(&TPen, NUM_ADC, pParam);
                param = (ADC_PARAM_ST)Marshal.PtrToStructure(pParam, typeof(ADC_PARAM_ST));
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータゲット(モーション)
        /// </summary>
        public static unsafe UInt32 GetPenParam(int PenID, ref MOTION_PARAM_ST param)
        {
            try
            {
                // Five-byte block, selector 7.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _GetPenParam(&TPen, NUM_MOTION, pParam);
                param = (MOTION_PARAM_ST)Marshal.PtrToStructure(pParam, typeof(MOTION_PARAM_ST));
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータゲット(ペンＩＤ)
        /// </summary>
        public static unsafe UInt32 GetPenParam(int PenID, ref PEN_ID_ST param)
        {
            try
            {
                // Four-byte block, selector 8. The pen is addressed by its paired ID, and the
                // block asks for the pen ID parameter stored on that pen.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _GetPenParam(&TPen, NUM_PEN_ID, pParam);
                param = (PEN_ID_ST)Marshal.PtrToStructure(pParam, typeof(PEN_ID_ST));
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータゲット(アプリデータ)
        /// </summary>
        public static unsafe UInt32 GetPenParam(int PenID, ref APP_DATA_ST param)
        {
            try
            {
                // Eight-byte block, selector 9. The copy-back creates a new AppData array.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _GetPenParam(&TPen, NUM_APP_DATA, pParam);
                param = (APP_DATA_ST)Marshal.PtrToStructure(pParam, typeof(APP_DATA_ST));
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータゲット(スイッチ設定：ドングルから取得)
        /// </summary>
        public static UInt32 GetPenParam(int PenID, ref SW_CONFIG_ST param)
        {
            try
            {
                // A 4-byte block. This is the only read overload that goes through the dongle and
                // not the pen.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                // Passes the shared DongleID, selector NUM_SWx_CFG (7) and the paired ID. TPen is
                // built only to hold that ID and is never passed by address, which is why this
                // overload is not unsafe.
                UInt32 ret = _GetDongleParamSw(Program.DongleData.DongleID, NUM_SWx_CFG, TPen.PenID, pParam);
                param = (SW_CONFIG_ST)Marshal.PtrToStructure(pParam, typeof(SW_CONFIG_ST));
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータゲット(ドングルＩＤ)
        /// </summary>
        public static unsafe UInt32 GetPenParam(int PenID, ref DONGLE_ID_ST param)
        {
            try
            {
                // Four-byte block, selector 11.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _GetPenParam(&TPen, NUM_PEN_DONGLE_ID, pParam);
                param = (DONGLE_ID_ST)Marshal.PtrToStructure(pParam, typeof(DONGLE_ID_ST));
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータゲット(ＭＡＣアドレス)
        /// </summary>
        public static unsafe UInt32 GetPenParam(int PenID, ref MAC_ADDRESS_ST param)
        {
            try
            {
                // Eight-byte block, selector 12. The copy-back creates a new MacAddress array.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _GetPenParam(&TPen, NUM_PEN_MAC_ADDRESS, pParam);
                param = (MAC_ADDRESS_ST)Marshal.PtrToStructure(pParam, typeof(MAC_ADDRESS_ST));
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータゲット(ＧＳｅｎｓｅｒ送信)
        /// </summary>
        public static unsafe UInt32 GetPenParam(int PenID, ref GSENSER_SEND_ST param)
        {
            try
            {
                // One-byte block, selector 13.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _GetPenParam(&TPen, NUM_GSENSER_SEND, pParam);
                param = (GSENSER_SEND_ST)Marshal.PtrToStructure(pParam, typeof(GSENSER_SEND_ST));
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータゲット(全パラメータ)
        /// </summary>
        public static unsafe UInt32 GetPenParam(int PenID, ref PEN_PARAM1_ST param)
        {
            try
            {
                // The 54-byte aggregate with selector NUM_ALL (100), so all eight blocks come back
                // in one call and are copied back as one.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _GetPenParam(&TPen, NUM_ALL, pParam);
                param = (PEN_PARAM1_ST)Marshal.PtrToStructure(pParam, typeof(PEN_PARAM1_ST));
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(動作モード)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, MODE_ST param)
        {
            try
            {
                // The set overloads reverse the get flow: allocate a block, fill it from param,
                // pass it, then free it.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                // Writes the 3 packed bytes into the block. fDeleteOld is false because the block
                // is freshly allocated and holds nothing to release.
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                // The block lives only until FreeCoTaskMem below, so it is valid just for the
                // duration of the native call.
                UInt32 ret = _SetPenParam(&TPen, NUM_MODE, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(テーブル)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, TABLE_PARAM_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                // Each array is written inline as 8 Int16 values, so the block holds 33 bytes.
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _SetPenParam(&TPen, NUM_TABLE, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(レベル送信)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, LEVEL_SEND_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                // One byte, selector 3.
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _SetPenParam(&TPen, NUM_LEVEL_SEND, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(スタンバイ)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, STANDBY_PARAM_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                // Three bytes, selector 4.
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _SetPenParam(&TPen, NUM_STANDBY, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(低電圧)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, VOLTAGE_LOW_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                // Two bytes, selector 5.
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _SetPenParam(&TPen, NUM_VOLTAGE_LOW, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(ＡＤＣ)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, ADC_PARAM_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                // Three bytes, selector 6.
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _SetPenParam(&TPen, NUM_ADC, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(モーション)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, MOTION_PARAM_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                // Five bytes, selector 7.
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _SetPenParam(&TPen, NUM_MOTION, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(ペンＩＤ)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, PEN_ID_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                // Four bytes, selector 8. The target pen is still found by its paired ID, and the
                // new ID travels in the payload.
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _SetPenParam(&TPen, NUM_PEN_ID, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(アプリデータ)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, APP_DATA_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                // Eight bytes, selector 9, written from the AppData array.
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _SetPenParam(&TPen, NUM_APP_DATA, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(スイッチ設定)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, SW_CONFIG_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                // Unlike the read overload, this sends the block to the pen through _SetPenParam
                // with selector NUM_SW_CONFIG (10).
                UInt32 ret = _SetPenParam(&TPen, NUM_SW_CONFIG, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(ドングルＩＤ)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, DONGLE_ID_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                // Four bytes, selector 11.
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _SetPenParam(&TPen, NUM_PEN_DONGLE_ID, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(ＭＡＣアドレス)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, MAC_ADDRESS_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                // Eight bytes, selector 12.
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _SetPenParam(&TPen, NUM_PEN_MAC_ADDRESS, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(ＧＳｅｎｓｅｒ送信)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, GSENSER_SEND_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                // One byte, selector 13.
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _SetPenParam(&TPen, NUM_GSENSER_SEND, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(ＳＷ３ ＬＥＤオフ)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, SW3_LED_OFF_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                // One signed byte, selector 14.
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _SetPenParam(&TPen, NUM_SW3_LED_OFF, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(ＳＷ３ スタンバイＧＳｅｎｓｅｒ)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, SW3_STBY_GSEN_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                // One byte with selector NUM_SW3_STBY_GSEN (15), the top of the per-pen selector
                // range.
                UInt32 ret = _SetPenParam(&TPen, NUM_SW3_STBY_GSEN, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペンパラメータセット(全パラメータ)
        /// </summary>
        public static unsafe UInt32 SetPenParam(int PenID, PEN_PARAM1_ST param)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(param));
                // The 54-byte aggregate. The call on the next line uses NUM_ALL (100) to write all
                // eight blocks at once.
                Marshal.StructureToPtr(param, pParam, false);
                TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                TPen.ConnectType = 0;
                TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                UInt32 ret = _SetPenParam(&TPen, NUM_ALL, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ドングルＩＤ取得
        /// </summary>
        public static UInt32 GetDongleID(ref UInt32 DongleID)
        {
            try
            {
                // Marshal.SizeOf of a UInt32 gives a 4-byte block.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(DongleID));
                // Passes 0 as the dongle ID and not Program.DongleData.DongleID, so this call
                // doesn't depend on that shared value.
                UInt32 ret = _GetDongleParam(0, NUM_DONGLE_ID, pParam);
                // Read as a signed Int32 and cast back, which keeps the bit pattern: a stored
                // 0xFFFFFFFF comes back as 4294967295.
                DongleID = (UInt32)Marshal.ReadInt32(pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ドングルチャンネル取得
        /// </summary>
        public static UInt32 GetDongleCH(ref byte ch)
        {
            try
            {
                // One-byte block for the channel.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(ch));
                UInt32 ret = _GetDongleParam(Program.DongleData.DongleID, NUM_DONGLE_CH, pParam);
                // The byte is read whatever ret says, so check ret before trusting ch.
                ch = Marshal.ReadByte(pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ドングルＭＡＣアドレス取得
        /// </summary>
        public static UInt32 GetDongleMacAddress(byte[] macAddress)
        {
            try
            {
                // A fixed 8-byte block matching MAC_ADDRESS_ST. macAddress needs at least 8
                // elements; a shorter array throws IndexOutOfRangeException in the loop, which the
                // catch below reports.
                IntPtr pParam = Marshal.AllocCoTaskMem(8);
                UInt32 ret = _GetDongleParam(Program.DongleData.DongleID, NUM_DONGLE_MAC_ADDRESS, pParam);
                // Unlike the other getters, the output is written only on DLL_SUCCEEDED. On any
                // other code the caller's array keeps its previous contents.
                if (ret == DLL_SUCCEEDED)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        // ReadByte with an offset copies one byte at a time: element i comes from
                        // byte i of the block.
                        macAddress[i] = Marshal.ReadByte(pParam, i);
                    }
                }
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ドングルＩＤ設定
        /// </summary>
        public static UInt32 SetDongleID(UInt32 DongleID)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(DongleID));
                // The (int) cast keeps the bit pattern, so IDs above Int32.MaxValue are written
                // unchanged.
                Marshal.WriteInt32(pParam, (int)DongleID);
                // The new ID is both the payload and the dongle ID argument, so the call addresses
                // the dongle by the value being set, not by Program.DongleData.DongleID.
                UInt32 ret = _SetDongleParam(DongleID, NUM_DONGLE_ID, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ドングルチャンネル設定
        /// </summary>
        public static UInt32 SetDongleCH(byte ch)
        {
            try
            {
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(ch));
                // Writes the single channel byte. The call addresses the dongle by the shared
                // DongleID.
                Marshal.WriteByte(pParam, ch);
                UInt32 ret = _SetDongleParam(Program.DongleData.DongleID, NUM_DONGLE_CH, pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペアリングリスト取得
        /// </summary>
        public static unsafe UInt32 GetPairingList(UInt32 DongleID, ref UInt32 pPairNum, UInt32[] PairID)
        {
            try
            {
                UInt32 ret;
                // PairID is pinned for native code to fill, and pPairNum is passed by reference so
                // the count can be both read and written. The array must be long enough for as
                // many IDs as native code writes.
                fixed (UInt32* pPairID = PairID)
                {
                    ret = _GetPairingList(DongleID, ref pPairNum, pPairID);
                }
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペアリング情報削除
        /// </summary>
        public static UInt32 DeletePairing(bool bAll, int PenID)
        {
            try
            {
                // The cast to UInt32 keeps the bit pattern, so a negative int becomes a large
                // unsigned value: -1 turns into 4294967295. bAll goes across as a 4-byte BOOL.
                return _DeletePairing(Program.DongleData.DongleID, bAll, (UInt32)PenID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペアリングモード設定
        /// </summary>
        public static UInt32 SetPairingMode(bool bEnable, int PenID)
        {
            try
            {
                // As in DeletePairing, PenID goes to the library unchanged rather than being
                // looked up in m_dwPairID.
                return _SetPairingMode(Program.DongleData.DongleID, bEnable, PenID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペアリング状態取得
        /// </summary>
        public static unsafe UInt32 QueryPairingStatus(ref UInt32 Status)
        {
            try
            {
                UInt32 ret;
                // A one-element array pinned as the status slot. Status is set from it after the
                // call, whether or not ret reports success.
                UInt32[] status = new UInt32[1];
                fixed (UInt32* pStatus = &status[0])
                {
                    ret = _QueryPairingStatus(pStatus);
                }
                Status = status[0];
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// キーボードエミュレーション入力間隔取得
        /// </summary>
        public static UInt32 GetKbdWaitTime(ref UInt32 pWaitTime)
        {
            try
            {
                // A 4-byte block for the wait time.
                IntPtr pParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(pWaitTime));
                UInt32 ret = _GetKbdWaitTime(pParam);
                // Read as an Int32 and cast to UInt32, which keeps the bit pattern.
                pWaitTime = (UInt32)Marshal.ReadInt32(pParam);
                Marshal.FreeCoTaskMem(pParam);
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// キーボードエミュレーション入力間隔設定
        /// </summary>
        public static UInt32 SetKbdWaitTime(UInt32 WaitTime)
        {
            try
            {
                // The value passes straight through, and nothing here limits it to the
                // KBDEMU_WAIT_ constants.
                return _SetKbdWaitTime(WaitTime);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// Functionボタンの機能割り当て内容取得
        /// </summary>
        public static unsafe UInt32 GetExpFunctionButton(int PenID, UInt32 SwitchNo, ref string DspName, ref byte KeyCode)
        {
            try
            {
                UInt32 ret;
                // The name buffer holds KBDEMU_KEY_NAME (10) chars. A C# char is 2 bytes and a
                // pointer bypasses marshaling, so native code sees a 20-byte UTF-16 buffer.
                char[] dspName = new char[KBDEMU_KEY_NAME];
                byte[] keyCode = new byte[1];
                // The nested fixed blocks pin the name buffer and the one-byte key slot for the
                // whole native call.
                fixed (char* pDspName = &dspName[0])
                {
                    fixed (byte* pKeyCode = &keyCode[0])
                    {
                        TD_REQ_PENID_INF TPen = new TD_REQ_PENID_INF();
                        TPen.ConnectType = 0;
                        TPen.PenID = Program.DongleData.m_dwPairID[PenID - 1];
                        ret = _GetExpFunctionButton(&TPen, SwitchNo, pDspName, pKeyCode);
                        // KeyCode is copied while the byte is still pinned. The name is converted
                        // only after both pins end.
                        KeyCode = *pKeyCode;
                    }
                }
                // new string takes all 10 chars, NULs included, and Trim('\0') strips them from
                // both ends. For example, "F1" followed by eight NULs gives "F1"; NULs between
                // other characters stay.
                DspName = new string(dspName);
                DspName = DspName.Trim('\0');
                return ret;
            }
            catch
            {
                // This catch shows no message box, unlike the other wrappers, so a failure here
                // surfaces only as DLL_ERROR_EXCEPTION.
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// COMポート名取得
        /// </summary>
        public static unsafe UInt32 GetComPortName(ref string pPortName)
        {
            try
            {
                UInt32 ret;
                // Buffer of PORT_NAME_BUF_SIZE (10) chars, which is 20 bytes of UTF-16.
                char[] portName = new char[PORT_NAME_BUF_SIZE];
                fixed (char* pName = &portName[0])
                {
                    ret = _GetComPortName(pName);
                }
                // Trimming removes the NUL fill. For example, "COM3" followed by six NULs gives
                // "COM3", and an all-NUL buffer gives an empty string.
                pPortName = new string(portName);
                pPortName = pPortName.Trim('\0');
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// COMポート名設定
        /// </summary>
        public static unsafe UInt32 SetComPortName(string pPortName)
        {
            try
            {
                // Pads with NULs up to 10 chars: "COM3" gains six and "" becomes ten NULs. A name
                // already 10 chars or longer is passed without padding. A null name throws here
                // and is reported by the catch.
                while (pPortName.Length < PORT_NAME_BUF_SIZE)
                {
                    pPortName += "\0";
                }
                UInt32 ret;
                char[] portName = pPortName.ToCharArray();
                // &portName[0] needs at least one element, and the padding loop guarantees that
                // even for an empty name.
                fixed (char* pName = &portName[0])
                {
                    ret = _SetComPortName(pName);
                }
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// 入力モード設定
        /// </summary>
        public static UInt32 SetInputMode(UInt32 input)
        {
            try
            {
                // The mode passes through unchanged. GetInputMode reads the current value back
                // through a pointer.
                return _SetInputMode(input);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// エレーザーボタンの機能設定
        /// </summary>
        public static unsafe UInt32 SetEraserButton(Int32 iPenNum, byte[] pbButton)
        {
            try
            {
                UInt32 ret;
                // A null or empty pbButton pins as a null pointer. iPenNum is passed separately
                // and is not compared with the array length.
                fixed (byte* pButton = pbButton)
                {
                    ret = _SetEraserButton(iPenNum, pButton);
                }
                return ret;
            }
            catch (Exception ex)
            {
                // This title starts with the method name, while most wrappers use the class tag.
                MessageBox.Show(ex.Message, "SetEraserButton " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// エレーザー領域設定
        /// </summary>
        public static UInt32 SetEraserArea()
        {
            try
            {
                // No arguments; the native status is returned unchanged.
                return _SetEraserArea();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "SetEraserArea " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// 入力モード取得
        /// </summary>
        public static unsafe UInt32 GetInputMode(ref UInt32 mode)
        {
            try
            {
                UInt32 ret;
                // A one-element array pinned as the output slot. mode is set from it after the
                // call, whatever ret says.
                UInt32[] inputMode = new UInt32[1];
                fixed (UInt32* pInput = &inputMode[0])
                {
                    ret = _GetInputMode(pInput);
                }
                mode = inputMode[0];
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ペン数設定
        /// </summary>
        public static unsafe void SetPenNum(UInt32[] PairID)
        {
            try
            {
                // Only the array's address is passed, and a null or empty array pins as a null
                // pointer. The catch can only show a message, because the method returns nothing.
                fixed (UInt32* pPairID = PairID)
                {
                    _SetPenNum(pPairID);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
            }
        }

        /// <summary>
        /// ファームウェア更新の進捗取得
        /// </summary>
        public static unsafe UInt32 FirmUpdateProgress(ref UInt32 uiProgress)
        {
            try
            {
                UInt32 ret;
                // Pins the caller's ref variable directly, so native code writes the progress into
                // it with no copy step.
                fixed (UInt32* pProgress = &uiProgress)
                {
                    ret = _FirmUpdateProgress(pProgress);
                }
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ファームウェア更新開始
        /// </summary>
        public static unsafe UInt32 FirmUpdateStart(UInt32 uiKind, string sFileName, UInt32 PenID)
        {
            try
            {
                UInt32 ret;
                // PadRight to Length + 1 adds exactly one NUL. For example, "fw.bin" (6 chars)
                // becomes 7 chars ending in '\0', so native code gets a terminated UTF-16 string.
                // An empty name still yields one element to pin.
                char[] fileName = sFileName.PadRight(sFileName.Length + 1, '\0').ToCharArray();
                fixed (char* pFileName = &fileName[0])
                {
                    // PenID is passed as given; unlike the per-pen wrappers, it is not looked up
                    // in m_dwPairID.
                    ret = _FirmUpdateStart(uiKind, pFileName, PenID);
                }
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ファームウェア更新継続
        /// </summary>
        public static UInt32 FirmUpdateContinue(UInt32 uiKind)
        {
            try
            {
                // Passes the kind through unchanged and returns the native status.
                return _FirmUpdateContinue(uiKind);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ファームウェア更新終了
        /// </summary>
        public static UInt32 FirmUpdateEnd(UInt32 uiKind)
        {
            try
            {
                // Passes the kind through unchanged and returns the native status.
                return _FirmUpdateEnd(uiKind);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ディスプレイ情報設定
        /// </summary>
        public static UInt32 SetDisplayInfo(uint Num)
        {
            try
            {
                // Passes the number through unchanged.
                return _SetDisplayInfo(Num);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// Zigbeeデバイスの有無
        /// </summary>
        public static UInt32 IsZigbeeDeviceExist()
        {
            try
            {
                // Returns the native result unchanged, so callers interpret the value themselves.
                return _IsZigbeeDeviceExist();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// パネルの有無と種別
        /// </summary>
        public static unsafe UInt32 IsPanelExist(ref int Panelkind)
        {
            try
            {
                UInt32 ret;
                // A one-element array pinned as the output slot.
                int[] panelKind = new int[1];
                fixed (int* pPanelKind = &panelKind[0])
                {
                    ret = _IsPanelExist(pPanelKind);
                }
                // Copied out whatever ret says. Compare it with the PanleKind_ constants only
                // after checking ret.
                Panelkind = panelKind[0];
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PenIODllApi " + MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ドライバ制御用ミューテックスの取得
        /// </summary>
        public static bool GetDriverMutex(ref Mutex mutex)
        {
            // Counts attempts; the loop only continues after an access-denied failure.
            int retry = 0;
            // The limit comes from application settings. Each denied attempt sleeps 1 second, so a
            // setting of 5 gives up to 5 attempts over about 5 seconds.
            int waitTime = Properties.Settings.Default.DriverMutexWaitTime;

            while (retry < waitTime)
            {
                try
                {
                    // With initiallyOwned false, this opens the named mutex if it exists or
                    // creates it otherwise, without taking ownership. The Global\ prefix puts the
                    // name in the machine-wide namespace, so processes in different sessions share
                    // it.
                    mutex = new Mutex(false, "Global\\TouchPenDrvCtrl");
                    return true;
                }
                catch (UnauthorizedAccessException)
                {
                    // UnauthorizedAccessException means the mutex exists but its access rules deny
                    // this process. The loop waits a second and pumps window messages with
                    // DoEvents, so the UI keeps responding during retries.
                    Thread.Sleep(1000);
                    Application.DoEvents();
                }
                catch (Exception)
                {
                    // Any other failure ends the attempts at once with false, and mutex keeps the
                    // value the caller passed in.
                    return false;
                }
                retry++;
            }

            // For a setting of zero or more, the loop only ends here once retry has reached
            // waitTime, so this branch returns false. A setting of 0 makes no attempt at all.
            if (retry == waitTime)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// マルチディスプレイ設定取得
        /// </summary>
        public static unsafe UInt32 GetMultiDisplaySetting(ref TD_DISPLAY_SETTING pDisplaySetting)
        {
            try
            {
                // Native code fills a stack local through its address, and the 8-byte struct is
                // then copied to the caller whatever ret says.
                TD_DISPLAY_SETTING setting = new TD_DISPLAY_SETTING();
                UInt32 ret = _GetMultiDisplaySetting(&setting);
                pDisplaySetting = setting;
                return ret;
            }
            catch (Exception ex)
            {
                // The display wrappers use fixed titles without the reflected method name.
                MessageBox.Show(ex.Message, "GetMultiDisplayMode Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// マルチディスプレイ設定
        /// </summary>
        public static unsafe UInt32 SetMultiDisplaySetting(ref TD_DISPLAY_SETTING pDisplaySetting)
        {
            try
            {
                // The ref parameter is copied to a local so a plain & can be taken without fixed.
                // Any changes native code makes to the copy do not reach pDisplaySetting.
                TD_DISPLAY_SETTING setting = pDisplaySetting;
                return _SetMultiDisplaySetting(&setting);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "SetMultiDisplayMode Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// タッチパネルのインスタンスパスを登録
        /// </summary>
        public static unsafe UInt32 SetMultiDisplayDeviceInstance(uint uiIndex, ref string strDeviceInstance)
        {
            try
            {
                UInt32 ret;
                char[] deviceInstance = new char[MAX_PATH];
                // An empty string keeps the zero-filled MAX_PATH buffer. A non-empty string
                // replaces it with its characters padded with NULs to at least MAX_PATH, so a
                // shorter one ends in a terminator. A null string throws here and is reported
                // through the catch.
                if (strDeviceInstance.Length > 0)
                {
                    deviceInstance = strDeviceInstance.PadRight(MAX_PATH, '\0').ToCharArray();
                }
                // The size is in bytes: 260 × 2 = 520. It stays 520 whatever the string length,
                // and strDeviceInstance itself is never written back despite being a ref.
                uint size = (uint)(MAX_PATH * sizeof(char));
                fixed (char* pDeviceInstance = &deviceInstance[0])
                {
                    ret = _SetMultiDisplayDeviceInstance(uiIndex, pDeviceInstance, size);
                }
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "SetMultiDisplayDeviceInstance Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ディスプレイ指定のインスタンスパスを登録
        /// </summary>
        public static unsafe UInt32 SetMultiDisplayIndex(uint uiIndex, ref string strDeviceInstance)
        {
            try
            {
                UInt32 ret;
                // Starts as 260 zero chars. The incoming strDeviceInstance is never read; it is
                // only overwritten with what native code puts in this buffer.
                char[] deviceInstance = new char[MAX_PATH];
                // The same 520-byte size as in SetMultiDisplayDeviceInstance.
                uint size = (uint)(MAX_PATH * sizeof(char));
                fixed (char* pDeviceInstance = &deviceInstance[0])
                {
                    ret = _SetMultiDisplayIndex(uiIndex, pDeviceInstance, size);
                }
                // Converted and trimmed like the other text outputs, so a path followed by NUL
                // fill comes back without the fill, and an untouched buffer gives an empty string.
                strDeviceInstance = new string(deviceInstance);
                strDeviceInstance = strDeviceInstance.Trim('\0');
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "SetMultiDisplayIndex Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// ディスプレイ指定の解除
        /// </summary>
        public static UInt32 CancelMultiDisplayIndex()
        {
            try
            {
                // No arguments; the native status is returned unchanged.
                return _CancelMultiDisplayIndex();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "CancelMultiDisplayIndex Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// レジストリ値の取得
        /// </summary>
        public static int RegGetTouchPen(string strRegValue, int iDefault)
        {
            // A fixed key under HKEY_LOCAL_MACHINE, opened read-only because writable is false.
            string strRegKey = "Software\\SHARP\\Touch pen Management Tool";
            // value starts at the caller's default, so every failure path returns iDefault.
            int value = iDefault;
            try
            {
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(strRegKey, false);
                // OpenSubKey returns null when the key is missing, and the default then stands.
                if (regKey != null)
                {
                    // The cast throws if the value is missing (null) or is not a DWORD. The key is
                    // closed all the same, and the empty catch below then leaves iDefault as the
                    // result.
                    try
                    {
                        value = (int)regKey.GetValue(strRegValue);
                    }
                    finally
                    {
                        // The finally closes the key even when the cast above throws, before the
                        // outer catch swallows the exception.
                        regKey.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
            return value;
        }

        /// <summary>
        /// ファイルのアクセス権を追加する
        /// </summary>
        public static void AddFileSecurity(string fileName, string account, FileSystemRights rights, AccessControlType controlType)
        {
            // Reads the file's current access control list, adds an allow or deny rule for the
            // account, and writes the whole list back. There is no catch, so a missing file, an
            // account name that can't be resolved or denied access throws to the caller.
            FileSecurity fileSecurity = File.GetAccessControl(fileName);
            fileSecurity.AddAccessRule(new FileSystemAccessRule(account, rights, controlType));
            File.SetAccessControl(fileName, fileSecurity);
        }

        /// <summary>
        /// ディレクトリのアクセス権を追加する
        /// </summary>
        public static void AddDirectorySecurity(string directoryName, string account, FileSystemRights rights, AccessControlType controlType)
        {
            // Failures are swallowed: a missing directory, an unknown account or denied access all
            // return with no sign to the caller.
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(directoryName);
                DirectorySecurity dirSecurity = dirInfo.GetAccessControl();
                // ContainerInherit | ObjectInherit with PropagationFlags.None makes the rule apply
                // to the directory itself and pass down to its subdirectories and files.
                FileSystemAccessRule rule = new FileSystemAccessRule(account, rights, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, controlType);
                dirSecurity.AddAccessRule(rule);
                dirInfo.SetAccessControl(dirSecurity);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ディレクトリのセキュリティ情報を設定する
        /// </summary>
        public static UInt32 SetSecurityInfo(string strPath)
        {
            try
            {
                // The import declares CharSet.Unicode, so the path is marshaled as a UTF-16
                // string.
                return _TchPenSetSecurityInfo(strPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "SetSecurityInfo Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// 全ユーザー共通のディレクトリを作成する
        /// </summary>
        public static void CreateAllUserDirectory()
        {
            // Built under the common application data folder, which is shared by all users on the
            // machine.
            string strPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\SHARP\\Touch pen Management Tool";
            // CreateDirectory creates any missing parent folders and does nothing if the folder
            // exists, so repeated calls succeed.
            Directory.CreateDirectory(strPath);
            // The returned status is ignored here. SetSecurityInfo shows a message box only when
            // managed code throws.
            SetSecurityInfo(strPath);
        }

        #endregion
    }
}
