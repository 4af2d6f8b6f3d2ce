/*
 * Runs a tray-resident WPF application that opens a pen dongle driver through TPPenCtrlAPI, keeps
 * per-pen state in the static myParams table, and configures attached touch panels for pen and
 * eraser input. OnStartup allows one instance per user, picks the settings folder, starts a
 * companion UI process, brings up the driver through initIF and CheckConnectTP, and starts a 100
 * ms DispatcherTimer. Each tick polls every paired pen's status, battery, signal strength and
 * switches. Every 50th tick it re-probes the dongle and panels, updating the DongleExist and
 * PanelExist bits of MySystemStatus that SelectIcon maps to the tray icon, and OnExit shuts the
 * driver down and tells the companion processes to exit.
 */
using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Globalization;
using System.IO;
using System.Drawing;
using System.Security.AccessControl;
using System.Text;

namespace TPPenUT
{
	/// <summary>
	/// App.xaml の相互作用ロジック
	/// </summary>
	public partial class App : Application
	{
		/// <summary>
		/// Indices passed to GetDeviceCaps for the horizontal and vertical logical pixels per inch
		/// of the screen device context.
		/// </summary>
		private const int LOGPIXELSX = 88;
		private const int LOGPIXELSY = 90;

		private const double MyMaxHeight = 700;
		/// <summary>
		/// Scale factor set in OnStartup from the DPI and the effective screen width; it stays 1
		/// when the DPI ratio is exactly 1.
		/// </summary>
		static public double MyPer = 1;
		/// <summary>
		/// Ratio of the current screen DPI to 96, as returned by GetNowDPI; 1 means 100 percent
		/// scaling.
		/// </summary>
		static public double MyDPI = 1;

		/// <summary>
		/// Tray icon shared by the whole process; SelectIcon swaps its image as MySystemStatus
		/// changes.
		/// </summary>
		public static NotifyIconWrapper notifyIcon;
		private string UTPath = "";
		private string SettingPath = "";

		/// <summary>
		/// Appended to the per-user application data folder when the registry selects per-user
		/// settings.
		/// </summary>
		public const string MyUniqueFolder = "\\SHARP\\Touch pen Management Tool";
		public const string MyIniFileName = "\\TPPenUT.ini";

		//ドキュメントフォルダにある場合（従来方式；管理者権限でも使用）
		public static string MyDocumentFolder = "";

		/// <summary>
		/// 単一起動チェック用のMutexオブジェクト。
		/// </summary>
		private static Mutex _mutex;

		//実行ファイルのあるフォルダ
		//アイコンやiniファイルの格納フォルダ
		public static string MyExecuteFolder = "";

		/// <summary>
		/// Common file folder path
		/// </summary>
		public static string MyImageFolder = "";

		/// <summary>
		/// Shared pen table; OnStartup fills PenParamList with empty entries, and an ID of 0 marks
		/// an unpaired slot that every loop skips.
		/// </summary>
		public static PointerParams myParams = new PointerParams();
		public static int MenuPen = 0;

		/// <summary>
		/// Bit flags combined in MySystemStatus; DongleExist set alone gives 1, PanelExist alone
		/// gives 2, and both give 3.
		/// </summary>
		public const int DongleExist = 0x0001;
		public const int PanelExist = 0x0002;
		/// <summary>
		/// Input mode sent to the panel by SetTPInfo; it comes from LocalSettings, or from the
		/// registry the first time.
		/// </summary>
		public static InputMode MyPanelInputMode;
		/// <summary>
		/// Panel type from CheckConnectTP; -1 means no panel, and 7 or above is the type that IsMix
		/// and SetEraserByType treat specially.
		/// </summary>
		public static int myType = -1;
		/// <summary>
		/// Panel count seen on the previous CheckConnectTP call; the panels are only reconfigured
		/// when the new count differs.
		/// </summary>
		public static uint NumTP = 0;
		public static LocalSettings LocalSetting = new LocalSettings();

		public static int EraserOnOff = 1;
		public static int BaseVolt = 150;
		/// <summary>
		/// Three battery thresholds sent to the driver with BaseVolt; iniFileCheck overwrites them
		/// from the ini file.
		/// </summary>
		public static uint[] BatteryThreshold = new uint[] {0, 30, 56};
		public static int ButtonClickReflection = 100;

		/// <summary>
		/// Bitwise OR of DongleExist and PanelExist, read by the timer and by SelectIcon.
		/// </summary>
		public static int MySystemStatus = 0;

		/// <summary>
		/// Set once the dongle driver status has been declared with SetDongleDriverStatus(0, 1);
		/// cleared on remote console reconnect so the timer declares it again.
		/// </summary>
		public static bool bDeclare = false;

		public static DispatcherTimer aTimer;
		/// <summary>
		/// Counts 100 ms ticks so the dongle and panel checks run only on every 50th tick, about
		/// every 5 seconds.
		/// </summary>
		public static int aTimerCount = 0;
		/// <summary>
		/// Last write time of the ini file already applied; IsiniFileUpdate compares against it to
		/// detect edits.
		/// </summary>
		public static DateTime iniUpdate;

		/// <summary>
		/// Set from the IPC handler and checked by the timer tick, which then calls Shutdown on the
		/// UI thread.
		/// </summary>
		private static bool bMyExitFlag = false;

		[DllImport("user32.dll")]
		public static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		public static extern int GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

		[DllImport("USER32.dll")]
		private static extern bool SetProcessDPIAware();

		[DllImport("USER32.dll")]
		static extern IntPtr GetWindowDC(IntPtr hwnd);

		[DllImport("gdi32.dll")]
		static extern int GetDeviceCaps(IntPtr hdc, int index);

		[DllImport("USER32.dll")]
		static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

		/// <summary>
		/// 他コマンドの処理中にリストボックスなどの表示を再描画させる
		/// </summary>
		public static void DoEvents()
		{
					// Pushes a nested dispatcher frame and queues ExitFrames at Background
					// priority, so all pending work of higher priority, such as rendering and
					// input, runs before the frame ends and PushFrame returns.
					System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
					System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
					System.Windows.Threading.DispatcherPriority.Background,
					new System.Windows.Threading.DispatcherOperationCallback(ExitFrames), frame);
                	System.Windows.Threading.Dispatcher.PushFrame(frame);
		}

		//再描画を止めるコールバック
		public static Object ExitFrames(Object f)
		{
			((System.Windows.Threading.DispatcherFrame)f).Continue = false;
			// Setting Continue to false on the frame passed in is what ends the nested loop
			// started by PushFrame.
			return null;
		}

		//ボタン押しかえる処理
		public static void ButtonClickDelay()
		{
			// Blocks the UI thread for ButtonClickReflection milliseconds (100 by default, or the
			// ini Button click value), then pumps pending UI work.
			Thread.Sleep(ButtonClickReflection);
			DoEvents();
		}

		private void ButtonDelay(object sender, System.Windows.RoutedEventArgs e)
		{
            // Paints the sender red, waits ButtonClickReflection milliseconds, restores white,
            // then pumps the dispatcher so the change is rendered.
            Button btn = (Button)sender;
            if (btn != null)
            {
                btn.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                Thread.Sleep(ButtonClickReflection);
                btn.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                DoEvents();
            }
        }

        /// <summary>
        /// Closes the dongle and then the driver DLL; called on every failure path of initIF and
        /// when the dongle disappears in the timer.
        /// </summary>
        private void ErrorExit()
        {
			TPPenCtrlAPI.CloseDongle();
			TPPenCtrlAPI.PenIODllClose();
		}

		/// <summary>
		/// Resets pen slot num to default ini parameters, writes the global defaults only if the
		/// ini file does not yet exist, then exports the pen's parameters into its own section.
		/// </summary>
		public static void SetDefaultIni(int num, string inifile)
		{
			myParams.PenParamList[num].iniParam.SetDefaultIniParam(num);

			//iniFileがないときは作っておく
			if (!File.Exists(inifile))
			{
				IniFileHelper.SetIniString(inifile, "timer", "show", "1000");		//ペンの状態チェックインターバル
				IniFileHelper.SetIniString(inifile, "Eraser", "onoff", "1");		//消しゴムを使う
				IniFileHelper.SetIniString(inifile, "Battery", "BaseVolt", "150");
				IniFileHelper.SetIniString(inifile, "Battery", "BatteryThreshold1", "0");		//low
				IniFileHelper.SetIniString(inifile, "Battery", "BatteryThreshold2", "30");	// middle
				IniFileHelper.SetIniString(inifile, "Battery", "BatteryThreshold3", "56");
				IniFileHelper.SetIniString(inifile, "Button", "click", "100");		//ボタン押下表示の時間の長さ
			}

			// Section names are the pen ID as six uppercase hex digits, for example ID 0x1A2B
			// gives section 0x001A2B, matching the names iniFileCheck reads.
			string sectionstr = "0x" + myParams.PenParamList[num].ID.ToString("X6");
			IniFileHelper.ExportToIni<IniParam>(myParams.PenParamList[num].iniParam, sectionstr, inifile);
		}

		/// <summary>
		/// Reloads settings only when the ini file's last write time differs from the one recorded
		/// in iniUpdate, so repeated calls without an edit do nothing.
		/// </summary>
		public static void IsiniFileUpdate()
		{
			DateTime dt = File.GetLastWriteTime(MyDocumentFolder + MyIniFileName);
			if (iniUpdate != dt)
			{
				iniUpdate = dt;
				iniFileCheck();
			}
		}

		/// <summary>
		/// 設定ファイルのチェック
		/// 呼ばれる状況（1）ユーザーが、設定用プログラムを使って変えた。
		///				（2）設定ファイルにペンの名前を使った。
		///				（3）設定ファイルを保存した。
		///				（4）起動時
		/// </summary>
		/// <returns></returns>
		public static bool iniFileCheck()
		{
			// Buffer of 10 entries, larger than the ST_MAX_PEN slots the loop reads; a result
			// other than 1 aborts before any pen slot is changed.
			UInt32[] pPairingList = new UInt32[10];
			//1個のドングルではあり得ないくらいのペン数
			if (TPPenCtrlAPI.PenIODllGetPairingList(pPairingList) != 1)
			{
				return false;
 			}
         	string inifile = MyDocumentFolder + MyIniFileName;
           	// Slot i of the pairing list maps to slot i of PenParamList; an empty entry clears
           	// that slot's ID so all later loops skip it.
           	for (int i = 0; i < PointerParams.ST_MAX_PEN; i++)					//8本ペン対応
           	{
				if (pPairingList[i] == 0)
				{
					myParams.PenParamList[i].ID = 0;
					continue;
				}
               	else
               	{
               		myParams.PenParamList[i].ID = (int)pPairingList[i];
	               	myParams.PenParamList[i].number = i + 1;

					//section名を作る
               		string sectionstr = "0x" + pPairingList[i].ToString("X6");
					// Loads this pen's section into its iniParam; a trans value below 20 counts as
					// missing or invalid and triggers rewriting the defaults.
					IniFileHelper.ParseFromIni<IniParam>(myParams.PenParamList[i].iniParam, sectionstr, inifile);		//ini情報をよみこんでおく

					if (myParams.PenParamList[i].iniParam.trans < 20)
					{
						//値がおかしかったときはデフォルトファイルを書いておく
						SetDefaultIni(i, inifile);
					}

					//現在の設定（リアルタイムの問い合わせ結果）の値
					Array.Clear(myParams.PenParamList[i].readPSI, 0, PenParam.PSIsize);
					// Both buffers are zeroed and their first byte set to 0xff before any live
					// query result is stored.
					Array.Clear(myParams.PenParamList[i].writePSI, 0, PenParam.PSIsize);
					myParams.PenParamList[i].readPSI[0] = 0xff;
					myParams.PenParamList[i].writePSI[0] = 0xff;

					byte[] penSWSettings = new byte[] { 0, 0, 0, 0 };

					//ペンスイッチ情報の初期化
					myParams.PenParamList[i].QueryPenSW.sw1 = myParams.PenParamList[i].QueryPenSW.sw2 = myParams.PenParamList[i].QueryPenSW.sw3 = myParams.PenParamList[i].QueryPenSW.sw4 = -1;

					// Switch values stay at -1 unless the driver query returns 1; on success the
					// same values seed both the query copy and the edit copy.
					if (TPPenCtrlAPI.PenIODllGetPenSW(-1, (UInt32)(myParams.PenParamList[i].ID), ref penSWSettings, 1) == 1)
					{
						myParams.PenParamList[i].QueryPenSW.sw1 = myParams.PenParamList[i].EditPenSW.sw1 = penSWSettings[0];
						myParams.PenParamList[i].QueryPenSW.sw2 = myParams.PenParamList[i].EditPenSW.sw2 = penSWSettings[1];
						myParams.PenParamList[i].QueryPenSW.sw3 = myParams.PenParamList[i].EditPenSW.sw3 = penSWSettings[2];
						myParams.PenParamList[i].QueryPenSW.sw4 = myParams.PenParamList[i].EditPenSW.sw4 = penSWSettings[3];
					}

					// Clears the live values shown by the UI until the timer fills them in again,
					// and allows the low-battery LED setup to run once more.
					myParams.PenParamList[i].Version = "";
					myParams.PenParamList[i].bWake = 0;
					myParams.PenParamList[i].bRSSI = 0;
					myParams.PenParamList[i].bVoltage = 0;
					myParams.PenParamList[i].bPenSW = 0;
					//低電圧をだしたことがあるかないか
					myParams.PenParamList[i].IsLowBattNotify = false;
               	}
			}
			// Global options are read after the pen loop with fallback defaults; note the battery
			// fallbacks here (30, 43, 51) apply only when a key is absent.
			EraserOnOff = IniFileHelper.GetIniInt(inifile, "Eraser", "onoff", 1);

			ButtonClickReflection = IniFileHelper.GetIniInt(inifile, "Button", "click", 100);

			BaseVolt = IniFileHelper.GetIniInt(inifile, "Battery", "BaseVolt", 150);
			BatteryThreshold[0] = (UInt32)IniFileHelper.GetIniInt(inifile, "Battery", "BatteryThreshold1", 30);
			BatteryThreshold[1] = (UInt32)IniFileHelper.GetIniInt(inifile, "Battery", "BatteryThreshold2", 43);
			BatteryThreshold[2] = (UInt32)IniFileHelper.GetIniInt(inifile, "Battery", "BatteryThreshold3", 51);

			//ドライバにiniファイルの値を渡す
			TPPenCtrlAPI.PenIODllSetBatterySetting(BaseVolt, BatteryThreshold, 3);

            return true;
        }

        /// <summary>
        /// Brings the driver up in a fixed order: open, read the dongle ID, start, disable pairing,
        /// declare the driver status, load the ini file, then run UTExec. Any failed step calls
        /// ErrorExit and returns false.
        /// </summary>
        private bool initIF()
		{
			uint ret;

            // PenIODllOpen and PenIODllSTART report success as 0, while the other calls here
            // report success as 1.
            ret = TPPenCtrlAPI.PenIODllOpen();
            if (ret != 0)
            {
                ErrorExit();
                return false;
            }
            UInt32 dongleID = 0;
            ret = TPPenCtrlAPI.PenIODllGetDongleID(ref dongleID);
            if (ret != 1)
            {
                ErrorExit();
                return false;
            }
            ret = TPPenCtrlAPI.PenIODllSTART();
            if (ret != 0)
            {
                ErrorExit();
                return false;
            }
            //ペアリングを禁止する
            ret = TPPenCtrlAPI.PenIODllDisablePairing(1);
			if (ret != 1)
			{
				ErrorExit();
				return false;
			}
            ret = TPPenCtrlAPI.PenIODllSetDongleDriverStatus(0, 1);
            if (ret != 1)
            {
                ErrorExit();
                return false;
            }
			// Marked as declared before iniFileCheck, so a later ini failure still leaves bDeclare
			// true.
			bDeclare = true;
            if (iniFileCheck() == false)
            {
                ErrorExit();
                return false;
            }
			UTExec.UTexec();
            return true;
        }

        //消しゴムボタンをパネルに渡す
        public static uint SetEraserSwToPANEL()
		{
            // One eraser bitmask byte per pen slot; unpaired slots stay 0.
            byte[] EBTN = new byte[PointerParams.ST_MAX_PEN];
            Array.Clear(EBTN, 0, EBTN.Length);
			for (int i = 0; i < PointerParams.ST_MAX_PEN; i++)
			{
				if (myParams.PenParamList[i].ID != 0)
				{
					//まずクエリ
					//パネルが動いてないと消しゴム情報がわからない
					byte[] penSWSettings = new byte[] { 0, 0, 0, 0 };
					// Switch settings are queried again first; if the query fails, the values
					// already held in QueryPenSW are used.
					if (TPPenCtrlAPI.PenIODllGetPenSW(-1, (UInt32)myParams.PenParamList[i].ID, ref penSWSettings, 1) == 1)
					{
						myParams.PenParamList[i].QueryPenSW.sw1 = myParams.PenParamList[i].EditPenSW.sw1 = penSWSettings[0];
						myParams.PenParamList[i].QueryPenSW.sw2 = myParams.PenParamList[i].EditPenSW.sw2 = penSWSettings[1];
						myParams.PenParamList[i].QueryPenSW.sw3 = myParams.PenParamList[i].EditPenSW.sw3 = penSWSettings[2];
						myParams.PenParamList[i].QueryPenSW.sw4 = myParams.PenParamList[i].EditPenSW.sw4 = penSWSettings[3];
					}
					byte eraserBits = 0;
					// A switch value of 10 marks an eraser switch: sw1 sets bit 1, sw2 bit 3, sw3
					// bit 4; for example sw1 and sw3 both 10 gives 0x12. sw4 is not mapped.
					if (myParams.PenParamList[i].QueryPenSW.sw1 == 10)
					{
						eraserBits |= (1 << 1);
					}
					if (myParams.PenParamList[i].QueryPenSW.sw2 == 10)
					{
						eraserBits |= (1 << 3);
					}
					if (myParams.PenParamList[i].QueryPenSW.sw3 == 10)
					{
						eraserBits |= (1 << 4);
					}
					EBTN[i] = eraserBits;
				}
			}
            return TPPenCtrlAPI.PenIODllSetEraserButton(PointerParams.ST_MAX_PEN, EBTN);
        }

		//MIXモードかチェックする
		//ドングルが接続されてないときに呼ばれても大丈夫
		public static bool IsMix()
		{
			// Bit 0 records a panel with type below 7 and bit 1 one with type 7 or above, so rtn
			// reaches 3 only when both kinds are connected; for example types {3, 7} give 3 and
			// return true.
			uint rtn = 0;
			UInt32 num = 0;
			UInt32[] t_type = new UInt32[3] {0, 0, 0};
			if (TPPenCtrlAPI.PenIODllCheckTouchPanel(ref num, t_type, 3) != 1)	//タッチパネルの数よりも大きい数字を入れてね＾＾
			{
				return false;
			}
			for (int i = 0; i < num; i++)
			{
				if (t_type[i] >= 7)
				{
					rtn |= (1 << 1);
				}
				else
				{
					rtn |= (1 << 0);
				}
			}
			if (rtn >= 3)
			{
				//MIXモード
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sends a status and eraser flag to the panel firmware. When myType is not 7 and the panel
		/// settings tool's mutex exists, it returns 1 without contacting the panel; with type 7 in
		/// mix mode it passes -2 as the type, otherwise -1.
		/// </summary>
		public static uint SetEraserByType(byte bStatus, byte bEraser)
		{
			UInt32 ret = 0;
			int type = -1;
			if (myType != 7)		//パネルではないときでも
			{
				if (App.IsPanelUTExist() == true)
				{
					return 1;
				}
			}
			else
			{
				if (IsMix() == true)
				{
					type = -2;	//MIXモード
				}
			}
			// The port is closed whenever it was opened, and the result of the last call attempted
			// is returned, so 1 means every step succeeded.
			ret = TPPenCtrlAPI.PenIODllTPFirmOpenPort();
			if (ret == 1)
			{
				ret = TPPenCtrlAPI.PenIODllNotifyStatusToTP(bStatus, -1);
				if (ret == 1)
				{
					ret = TPPenCtrlAPI.PenIODllSetEraserSetting(bEraser, 0, type);
				}
				TPPenCtrlAPI.PenIODllTPFirmClosePort();
			}
			return ret;
		}

		/// <summary>
		/// Each configuration step runs only when the previous one returned 1; exceptions are
		/// swallowed and the last result is returned.
		/// </summary>
		private UInt32 SetTPInfo()
		{
            uint ret = 0;
            try
            {

                //ペンモード設定の前に起動パラメータを読み込む
                TPPenCtrlAPI.PenIODllLoadWideBoardModeSetting();

                ret = TPPenCtrlAPI.SetDisplayInfo();				//パネルに入力の登録
                if (ret == 1)
                {
                    ret = TPPenCtrlAPI.SetInputMode((uint)MyPanelInputMode);
                    if (ret == 1)
                    {
                        ret = TPPenCtrlAPI.SetEraserArea();
                        if (ret == 1)
                        {
							// The eraser switch bits are pushed only when the dongle is up, since
							// they come from querying the pens.
							if ((MySystemStatus & DongleExist) != 0)
							{
								SetEraserSwToPANEL();			//消しゴムスイッチを使う
							}
                            uint widthNum = 0;
                            uint heightNum = 0;
                            //初期設定から再試行
                            ret = TPPenCtrlAPI.PenIODllLoadWideBoardModeSetting();
                            if (1 == TPPenCtrlAPI.PenIODllGetWideBoardMode(ref widthNum, ref heightNum))
                            {
                                TPPenCtrlAPI.PenIODllSetWideBoardMode(widthNum, heightNum);
                            }
                        }
                    }
                }
            }
            catch
			{
			}
            return ret;
		}

		//ミューテックス名▼
		public static bool IsPanelUTExist()
		{
			// OpenExisting throws when no mutex of that name exists, which the catch turns into
			// false; a mutex held by the panel settings tool means it is running.
			string strMutexName = "SH_TOUCH_PANEL_SETTING";
			try
			{
				if (System.Threading.Mutex.OpenExisting(strMutexName) != null)
				{
					return true;
				}
			}
			catch
			{}

			return	false;
		}

		//タッチパネルの情報を集めてエリアドライバの状態を変える処理。
		//ペンユーティリティーの起動のときだけ呼んでおこう
		private bool CheckConnectTP()
		{
			// Reads up to three panel types; a query result other than 1 returns false without
			// changing NumTP or myType.
			uint num = 0;
			UInt32[] t_type = new UInt32[3] {0, 0, 0};
			if (TPPenCtrlAPI.PenIODllCheckTouchPanel(ref num, t_type, 3) != 1)	//タッチパネルの数よりも大きい数字を入れてね＾＾
			{
				return false;
			}

			//もしタッチパネルの数が違っていたら設定する（起動時以外は一回しかないかも）
			if (NumTP != num)
			{
				if (num > 0)
				{
					// myType ends as the first type of 7 or above, otherwise the last panel's
					// type; for example {3, 8, 2} gives 8 and {3, 5} gives 5.
					for (int i = 0; i < num; i++)
					{
						myType = (int)t_type[i];
						if (t_type[i] >= 7)
						{
							break;
						}
					}
					UInt32 NameSize = 256;
					StringBuilder DriverName = new StringBuilder((int)NameSize);
					// The driver name is a fixed device path.
					DriverName.Append(@"\\.\SHTPFBP3");				//TPfirmは固定だし・・

					if (TPPenCtrlAPI.PenIODllSetTouchPanelDriverName(DriverName, NameSize) == 1)
					{
						SetTPInfo();								//パネルにペンの登録
						//消しゴムを設定する
						if (SetEraserByType(1, (byte)EraserOnOff) != 1)			//touchpanel setting(1)
						{
							// This early return skips the NumTP update below, so the count still
							// differs on the next call and the panel setup is retried.
							return false;
						}
					}
					TPPenCtrlAPI.PenIODllSetTouchPanelDriverSetting();
				}
				else
				{
					myType = -1;
				}
			}
			//今回の数を記録しておく
			NumTP = num;

			//パネルのタイプをuutab.exeで使っている
			//uutab.utを動かしている間は、7プラスの認識
			if (File.Exists(".\\usenewfunction.ut") == true)
			{
				// A file with this name in the current directory forces type 7 regardless of the
				// detected panels.
				myType = 7;
			}

            //タッチパネルが接続されてなかったらアウトー
            if (NumTP <= 0)
            {
	            return false;
            }
			else
			{
                return true;
            }
		}

		/// <summary>
		/// Any message received over the IPC channel requests exit; the flag is acted on by the
		/// next timer tick.
		/// </summary>
		private static void ipc_MessageReceived(object sender, MessageEventArgs<string> e)
		{
			bMyExitFlag = true;
		}

		public static double GetNowDPI()
		{
			// Makes the process DPI aware first so GetDeviceCaps reports the real DPI rather than
			// 96.
			SetProcessDPIAware();

			IntPtr hdc = GetWindowDC(IntPtr.Zero);
			int dpiX = GetDeviceCaps(hdc, LOGPIXELSX);
			int dpiY = GetDeviceCaps(hdc, LOGPIXELSY);
			ReleaseDC(IntPtr.Zero, hdc);

			// Only the horizontal value is used; for example 144 DPI gives 1.5.
			return dpiX / 96.0;
		}

		protected override void OnStartup(StartupEventArgs e)
		{
			//タイマーは、dongle状態チェックやpen情報チェック、pens情報更新チェックに使う
			aTimer = new System.Windows.Threading.DispatcherTimer();

			//consoleに送信するためのもの
			IpcMessageSender<string> ipcSender = new IpcMessageSender<string>(@"TPPenUT" + Environment.UserName, "TPPenUT");

			// An argument of /exit or -exit asks an already running instance to quit instead of
			// starting a new one.
			bool fmyEndFlag = false;
			string[] args = e.Args;
			foreach(var item in args)
			{
				if (item == "/exit" || item == "-exit")	// "/exit"
				{
					fmyEndFlag = true;
				}
			}

			// The mutex name includes the user name and the Global prefix, so one instance runs
			// per user across all sessions.
			string tmpMutexName = "Global\\SHARP-{D5C0C056-B91D-462f-BF17-50F50B34590F}" + Environment.UserName;
			bool bCreatedNew = false;
			_mutex = new Mutex(true, tmpMutexName, out bCreatedNew);
			if (bCreatedNew == false)
			{
				if (fmyEndFlag)
				{
					// A second instance started with /exit sends a message over the per-user IPC
					// channel; ipc_MessageReceived, hooked up below, sets bMyExitFlag.
					ipcSender.SendMessage(string.Format("{0:HH時mm分ss秒}です。終了してください。", DateTime.Now));
				}
				// The mutex is closed and nulled before Shutdown so that OnExit skips the driver
				// teardown, which belongs to the running instance.
				_mutex.Close();
				_mutex = null;
				Shutdown();
				return;
			}

			//終了フラグが引数にあるときは、エラーメッセージを出さずに終了
			if (fmyEndFlag)
			{
				// The first instance started with /exit also quits straight away, releasing the
				// name it just created.
				_mutex.Close();
				_mutex = null;
				Shutdown();
				return;
			}
			
            try
            {
                ipcSender.MessageReceived += new MessageEventHandler<string>(ipc_MessageReceived);
            }
            catch
            {
            }
            SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
			// The executable folder is derived from the first command line argument and holds
			// Culture.ini and the companion executables.
			MyExecuteFolder = Path.GetDirectoryName(System.Environment.GetCommandLineArgs()[0]);		//実行ファイルのあるフォルダを返す

			MyImageFolder = MyExecuteFolder;
			// A registry AllUser value of 0 selects a folder under the user's application data; a
			// missing key, another value, a read error or a failure to create the folder falls
			// back to the all-user directory.
			RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SHARP\\Touch pen Management Tool");
			if (rk != null)
			{
				int AllUser = 1;
				try
				{
					AllUser = (int)rk.GetValue("AllUser", 1);
				}
				catch
				{
					AllUser = 1;
				}
				rk.Close();
				if (AllUser == 0)	//個人用設定を使う
				{
					try
					{
						App.MyDocumentFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + MyUniqueFolder;
						Directory.CreateDirectory(App.MyDocumentFolder);
					}
					catch
					{
						App.MyDocumentFolder = TPPenCtrlAPI.CreateAllUserDirectory();
					}
				}
				else
				{
					App.MyDocumentFolder = TPPenCtrlAPI.CreateAllUserDirectory();
				}
			}
			else
			{
				App.MyDocumentFolder = TPPenCtrlAPI.CreateAllUserDirectory();
			}

			// Records the current ini write time so IsiniFileUpdate only reacts to later edits.
			iniUpdate = File.GetLastWriteTime(MyDocumentFolder + MyIniFileName);

			string cultureFileName = MyExecuteFolder + "\\Culture.ini";
			if (File.Exists(cultureFileName) == true)
			{
				try
				{
					// A valid CULTURE entry sets the UI culture for resources; a missing or
					// invalid value leaves the system default.
					var tmpCulture = new MyCulture(cultureFileName);
					string cult = tmpCulture["CULTURE", "CULTURE"];
					Thread.CurrentThread.CurrentUICulture = new CultureInfo(cult);
				}
				catch
				{
				}
			}

			notifyIcon = new NotifyIconWrapper();
			notifyIcon.notifyIcon1.Icon = TPPenUT.Properties.Resources.D_OFF_P_OFF;

			UTPath = MyExecuteFolder + "\\TPPenUI.exe";
			Process.Start(UTPath);

			SettingPath = MyExecuteFolder + "\\Setting.exe";

			//とりあえずペンを接続されていない状態にしておく
			//ペンを最大8本扱う
			myParams.PenParamList = new PenParam[PointerParams.ST_MAX_PEN];
			for (int i = 0; i < PointerParams.ST_MAX_PEN; i++)
			{
				myParams.PenParamList[i] = new PenParam();
				myParams.PenParamList[i].ID = 0;
			}

			bool ret = TPPenCtrlAPI.PenIODllInitialize();

			// MyPer scales against a 1920 pixel width; for example DPI ratio 1.5 on a 3840 wide
			// screen with no wide board mode gives 1920 / 3840 * 1.5 = 0.75.
			MyDPI = GetNowDPI();
			if (MyDPI != 1)
			{
				// DPIの変化を計算に入れるように修正
				double ScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
				uint widthNum = 0;
				uint heightNum = 0;
				if (TPPenCtrlAPI.PenIODllLoadWideBoardModeSetting() == 1)
				{
					TPPenCtrlAPI.PenIODllGetWideBoardMode(ref widthNum, ref heightNum);
				}
				if (widthNum != 0)
				{
					if (heightNum != 0)
					{
						// With wide board mode the width is divided by heightNum; the 3840 cap
						// applies only when widthNum is 0.
						ScreenWidth = ScreenWidth / heightNum;
					}
				}
				else
				{
					if (ScreenWidth > 3840)
					{
						ScreenWidth = 3840;
					}
				}
				MyPer = 1920 / ScreenWidth * MyDPI;
			}

			//ドライバが動いている時だけ、ドングルやペンの情報が得られる
			if (ret == true)
			{
				if (initIF() == false)
				{
				}
				else
				{
					MySystemStatus |= DongleExist;
				}
			}

			// Without saved local settings the mode defaults to Standard; a registry
			// DefaultInputMode of 1 switches to PenDigitizer and saves it, and a missing value
			// throws into the catch and keeps Standard.
			if (LocalSettingsHelper.Deserialize(ref LocalSetting) == false)
			{
				MyPanelInputMode = InputMode.Standard;
				try
				{
					RegistryKey rk2 = Registry.LocalMachine.OpenSubKey("Software\\SHARP\\Touch pen Management Tool", false);
					//OpenSubKey()メソッドを使ってレジストリを開く
					if (rk2 != null)
					{
						int imode = (int)rk2.GetValue("DefaultInputMode");		//StandardはlocalSettingから読まれます
						rk2.Close();
						if (imode == 1)
						{
							MyPanelInputMode = InputMode.PenDigitizer;
							LocalSetting.InputMode = MyPanelInputMode;
	                        LocalSettingsHelper.Serialize(LocalSetting);
						}
					}
				}
				catch
				{
				}
			}
			else
			{
				MyPanelInputMode = LocalSetting.InputMode;
			}

			TPPenCtrlAPI.PenIODllTPFirmLoadModel();
			if (CheckConnectTP() == false)
			{
			}
			else
			{
				MySystemStatus |= PanelExist;
			}
			
			// The panel check must come after the input mode is known, because SetTPInfo sends
			// MyPanelInputMode to the panel.
			SelectIcon();

            base.OnStartup(e);
            // The tray application keeps running with no open window until Shutdown is called
            // explicitly.
            ShutdownMode = ShutdownMode.OnExplicitShutdown; // to avoid the last window show=false is close evnet
            aTimerCount = 0;
			//指定した時間隔でイベントを発生させる
			aTimer.Interval = TimeSpan.FromMilliseconds(100);
			aTimer.Tick += new EventHandler(dispatcherATimer_Tick);
			aTimer.Start();
		}

        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            // remote desktopを閉じた場合
            if (e.Reason == SessionSwitchReason.ConsoleDisconnect)
            {
                // Disconnecting the console stops polling; reconnecting clears bDeclare so the
                // next 50th tick declares the dongle status again before polling resumes.
                if (aTimer.IsEnabled)
                    aTimer.Stop();
                UTExec.UTchange(255);
                return;
            }
            // remote desktopがつながった場合
            if (e.Reason == SessionSwitchReason.ConsoleConnect)
            {
                bDeclare = false;
                aTimer.Start();
                UTExec.UTchange(254);
            }
            
        }

        public static void SelectIcon()
        {
            // Values 0 to 3 come from the two status bits; 3 falls into the default case.
            switch(MySystemStatus)
			{
				case 0:
		            notifyIcon.notifyIcon1.Icon = TPPenUT.Properties.Resources.D_OFF_P_OFF;
					break;
                case 1:
		            notifyIcon.notifyIcon1.Icon = TPPenUT.Properties.Resources.D_OFF_P_ON;
                    break;
                case 2:
		            notifyIcon.notifyIcon1.Icon = TPPenUT.Properties.Resources.D_ON_P_OFF;
                    break;
                default:
		            notifyIcon.notifyIcon1.Icon = TPPenUT.Properties.Resources.D_ON_P_ON;
                    break;
            }
        }

		//追加設定
		public static bool SetLowBattLED(int id)
		{
			// Three device writes run in order and the method stops at the first that does not
			// return 1; the second write reuses the first three bytes of the same buffer.
			byte[] dt = new byte[] { 0, 10, 0, 1, 0, 19, 0, 40 };
			//不要な情報をLEDに報知させない設定にしておく
			if (1 != TPPenCtrlAPI.PenIODllSETPEN(-1, (uint)id, 27, dt, 8))
			{
				return false;
			}

			dt[0] = 26;
			dt[1] = 10;
			dt[2] = 0;

			//周期を3秒の周期でつけはずしさせます
			if (1 != TPPenCtrlAPI.PenIODllSETPEN(-1, (uint)id, 24, dt, 3))
			{
				return false;
			}

			//Low batteryをLEDに報知させます
			if (1 != TPPenCtrlAPI.PenIODllSetLEDControl(-1, (uint)id, 3))
			{
				return false;
			}

			return true;
		}

		private void DebugOutState(int i, string message)
		{
		}

		/// <summary>
		/// Timer Event
		/// ドングルの状態チェック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void dispatcherATimer_Tick(object sender, EventArgs e)
        {
			if (bMyExitFlag == true)
			{
				Shutdown();
			}
            // Without a dongle, awake pens are marked asleep with their displayed values cleared
            // so the UI stops showing them.
            if ((MySystemStatus & DongleExist) == 0)
            {
				//出力は引っ込めておく
				for (int i = 0; i < PointerParams.ST_MAX_PEN; i++)
				{
					if (myParams.PenParamList[i].ID != 0 && myParams.PenParamList[i].bWake != 0)
					{
						myParams.PenParamList[i].bWake = 0;
						myParams.PenParamList[i].bRSSI = 0;
						myParams.PenParamList[i].bVoltage = 0;
						myParams.PenParamList[i].bPenSW = 0;
					}
				}
            }
			else
			{
				for (int i = 0; i < PointerParams.ST_MAX_PEN; i++)
				{
					if (myParams.PenParamList[i].ID != 0)
					{
						//バッテリー値の調査
						ushort ushCapacity = 0;
						ushort ushMaximum = 0;
						byte ucLevel = 0;
						byte WakeUp = 0;
                        byte PenSW = 0;
                        byte Status = 0;
                        sbyte Rssi = -127;
                        //状態取得
                        UInt32 iret = TPPenCtrlAPI.PenIODllGetPenStatus(i, 0, ref WakeUp, ref Status);
						if (1 == iret)
						{
							DebugOutState(i, "000000000000000000000000000000");
							if (Status == 0)		//オフ状態
							{
								DebugOutState(i, "111111111111111111111111");
								iret = 0;
							}
							else
							{
								//バッテリーレベル取得
								iret = TPPenCtrlAPI.PenIODllGetVoltage(i, 0, ref ushCapacity, ref ushMaximum);
								if (iret == 1)
								{
									if (ushMaximum > 0)
									{
										// The low-battery LED is set up once per wake period when
										// capacity is at or below the maximum; the flag is cleared
										// again when the pen stops answering.
										if ((ushCapacity <= ushMaximum) && myParams.PenParamList[i].IsLowBattNotify == false)
										{
											SetLowBattLED(myParams.PenParamList[i].ID);
											myParams.PenParamList[i].IsLowBattNotify = true;
										}
									}
									TPPenCtrlAPI.PenIODllBatteryLevel(i, 0, ushCapacity, ushMaximum, ref ucLevel);
								}
								else
								{
									DebugOutState(i, "222222222222222222222");
								}

								//受信電波強度
								iret = TPPenCtrlAPI.PenIODllGetRSSI(i, 0, ref Rssi);
								if (iret != 1)
								{
									DebugOutState(i, "3333333333333333333333");
								}
								
								//ペンスイッチ状態取得
								TPPenCtrlAPI.PEN_DATA PenData = new TPPenCtrlAPI.PEN_DATA();
								iret = TPPenCtrlAPI.PenIODllGetPenData(i, 0, ref PenData);
								if (1 == iret)
								{
									PenSW = (byte)(PenData.bySW);
								}
								else
								{
									DebugOutState(i, "44444444444444444444444");
								}

								//最初の認識あるいは再認識したときだけ色を付ける
								if (Status != myParams.PenParamList[i].bWake)		//ペン状態が変わったらパレット切り替え
								{
									iret = TPPenCtrlAPI.PenIODllCheckPenColo(i, 0, true);
									if (iret != 1)
									{
										DebugOutState(i, "5555555555555555555555555");
									}
										DebugOutState(i, "ggggggggggggggggggggggg");
								}
								else if (myParams.PenParamList[i].IsLowBattNotify == false)
								{
									iret = TPPenCtrlAPI.PenIODllCheckPenColo(i, 0, false);			//強制的に消すboolを送る
									if (iret != 1)
									{
										DebugOutState(i, "6666666666666666666666666666");
									}
									DebugOutState(i, "zzzzzzzzzzzz");
								}
							}
						}
						else
						{
							DebugOutState(i, "77777777777777777777777777777");
						}

						//if failed as calling wbtpanutl.dll
						if (iret != 1)
						{
							DebugOutState(i, "ppppppppppppppppppppp");
							//to stop output for ui
							myParams.PenParamList[i].bWake = 0;
							myParams.PenParamList[i].bRSSI = 0;
							myParams.PenParamList[i].bVoltage = 0;
							myParams.PenParamList[i].bPenSW = 0;
							myParams.PenParamList[i].IsLowBattNotify = false;
						}
						else
						{
							//get wake up and pen spec
							DebugOutState(i, "sssssssssssssssssssssssssss");
							myParams.PenParamList[i].bWake = Status;
							// The signed strength is stored as a byte, so -60 becomes 196.
							myParams.PenParamList[i].bRSSI = (byte)Rssi;
							myParams.PenParamList[i].bVoltage = ucLevel;
							myParams.PenParamList[i].bPenSW = PenSW;
						}
					}
				}
			}
            //50回に1度
            aTimerCount++;
			// Ticks 1 to 49 only poll the pens; the 50th runs the dongle and panel checks and
			// resets the counter.
			if (aTimerCount < 50)
            {
                return;
            }

			aTimerCount = 0;

            if ((MySystemStatus & DongleExist) == 0)
            {
                // A missing dongle is retried through the full initIF sequence; on success the
                // eraser switch bits are pushed to the panel.
                if (initIF() == true)
                {
					MySystemStatus |= DongleExist;
					SelectIcon();

					//ドングルにスイッチを通知する
					SetEraserSwToPANEL();
				}
                else
                {
                    ErrorExit();
                }
            }
            else
            {
				//ドングルを動かす準備ができているかどうか見る
                if (bDeclare == false)
                {
                        // After a console reconnect the driver status is declared again; otherwise
                        // status (1, 0) is sent each time, and a failure of either drops the
                        // dongle bit so initIF is retried later.
                        if (TPPenCtrlAPI.PenIODllSetDongleDriverStatus(0, 1) != 1)
                    {
                        ErrorExit();
						MySystemStatus &= ~DongleExist;
						SelectIcon();
                    }
                    else
                    {
                        bDeclare = true;
                    }
                }
                else
                {
                    if (TPPenCtrlAPI.PenIODllSetDongleDriverStatus(1, 0) != 1)
                    {
                        ErrorExit();
						MySystemStatus &= ~DongleExist;
						SelectIcon();
                    }
                }
            }

			//タッチパネル状態チェック
			if (CheckConnectTP() == false)
			{
				MySystemStatus &= ~PanelExist;
				SelectIcon();
			}
			else
			{
				MySystemStatus |= PanelExist;
				SelectIcon();
			}
        }


		/// <summary>
		/// Counts processes sharing this executable's name, the current process included, so a
		/// count of 1 means no other copy is running.
		/// </summary>
		private bool IsTheLastOne()
		{
			int pro = 0;
			foreach (Process p in Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName))
			{
				pro++;
			}
			// Can't be the last if there are more than 1.
		   if (pro > 1) return false;
		   // All other cases
		   return true;
		}

		protected override void OnExit(ExitEventArgs e)
        {
		// _mutex is null only in instances that quit at startup, so only the running instance
		// shuts the driver down.
		if (_mutex != null)
		{
			if (IsTheLastOne() == true)
			{
				// The panel is reset and touch input stopped only by the last copy and only when
				// the panel settings tool is not running.
				if (IsPanelUTExist() == false)
				{
					SetEraserByType(2, 0);				//全部素直にしぼっておく
				}
				//タッチダウンをしないようにする
				TPPenCtrlAPI.PenIODllSTOP();
			}

            //ドングルを動けない状態にし、切る
            TPPenCtrlAPI.CloseDongle();						//touchpanel setting(2)
			TPPenCtrlAPI.PenIODllClose();
			TPPenCtrlAPI.PenIODllFinalize();

			//ペンの情報を収集するのをやめる
			if (aTimer.IsEnabled)
			{
				aTimer.Stop();
			}

			try
			{
				if (File.Exists(SettingPath))
				{
					// The companion processes are started again with exit arguments to ask the
					// running copies to close; failures are ignored.
					Process.Start(SettingPath, "-exit");
				}
			}
			catch (Exception exp1)
			{
			}

			try
			{
				if (File.Exists(UTPath))
				{
					Process.Start(UTPath, "/kill");
				}
			}
			catch (Exception exp1)
			{
			}

			//簡単ポインターに戻しておく
			TPPenCtrlAPI.SetInputMode(0);

            base.OnExit(e);
            notifyIcon.Dispose();

            // ReleaseMutex must run on the thread that created the mutex with initial ownership in
            // OnStartup, which is this UI thread.
            _mutex.ReleaseMutex();
			_mutex.Close();
			_mutex = null;
		}
        }
    }
}
