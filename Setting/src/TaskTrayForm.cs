/*
 * Runs as a hidden window that owns the tray icon and tracks a pen dongle and a panel through the
 * PenIODllAPI driver wrapper. It keeps the shared Program pen, dongle and service lists in step
 * with the hardware. The constructor initializes the driver and publishes a RemoteMessage object
 * over an IPC channel, so other processes can ask it to open settings, show or hide the menu, or
 * exit; it also registers for session, USB and window messages. WndProc and the session handlers
 * probe the hardware again when devices, power or sessions change, finalize or reinitialize the
 * driver, and broadcast a registered window message whose wParam says what happened. Timers do the
 * rest: one applies remote requests on the UI thread, one polls battery and signal every two
 * seconds and raises low-battery notices, and one shows the menu once at startup when asked.
 */
using LibLauncherToastMessage;
using Microsoft.Win32;
using Setting.Properties;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

namespace Setting
{
    public class TaskTrayForm : Form
    {
        /// <summary>
        /// P/Invoke declarations for the user32 calls that obtain a shared message id and post or
        /// send it without waiting for the receivers.
        /// </summary>
        public class win32
        {
            [DllImport("user32.dll", SetLastError = true)]
            public static extern int RegisterWindowMessage(string lpString);

            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            public static extern bool PostMessage(nint hWnd, int Msg, nint wParam, nint lParam);

            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            public static extern bool SendNotifyMessage(nint hWnd, int Msg, nint wParam, nint lParam);
        }

        public struct DEV_BROADCAST_HDR
        {
            public uint dbch_size;

            public uint dbch_devicetype;
        }

        /// <summary>
        /// Toggled on each session switch while Program.AppSaveDirFlag is set. True means the next
        /// switch shuts the driver down; false means it brings the driver back up.
        /// </summary>
        public static bool bUserChangeCompletion = true;

        /// <summary>
        /// Id returned by RegisterWindowMessage for the "WM_USER Setting" string in the
        /// constructor, and 0 until that point. Every process registering the same string gets the
        /// same id. The WM_USER_WPARAM values below are sent as its wParam.
        /// </summary>
        public static int WM_USER_SETTING_AP = 0;

        public const int WM_USER_WPARAM_DEVCHANGE = 1;

        public const int WM_USER_WPARAM_RESUME = 2;

        public const int WM_USER_WPARAM_SS_EXIT = 3;

        public const int WM_USER_WPARAM_SS_ENTER = 4;

        public const int WM_POWERBROADCAST = 536;

        public const int PBT_APMSUSPEND = 4;

        public const int PBT_APMRESUMESUSPEND = 7;

        /// <summary>
        /// Target used for SendNotifyMessage broadcasts; the call sites write it as (nint)65535.
        /// </summary>
        public const uint HWND_BROADCAST = 65535u;

        public const int DBT_DEVTYP_PORT = 3;

        public const int WM_DISPLAYCHANGE = 126;

        private RemoteMessage RemoteMsg;

        private MainMenuForm menu;

        private NotifyIcon notifyIconTaskTray;

        private System.Windows.Forms.Timer timerExec;

        private System.Windows.Forms.Timer timerBalloon;

        private System.Windows.Forms.Timer displaymenuTimer;

        public System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Each of the three child windows is kept as a single instance. The field is set when the
        /// window is created and reset to null by its FormClosed handler, so clicking for a window
        /// that is already open only activates it.
        /// </summary>
        private WorkingSettingForm workingSetting = null;

        private VersionInfoForm formVersion = null;

        private TouchPenSettingForm formSetting = null;

        /// <summary>
        /// Set by a remote request with mode 0 and consumed by timerExec_Tick, which then opens the
        /// pen settings on the UI thread.
        /// </summary>
        private bool DisplaySetting = false;

        /// <summary>
        /// Set by a remote request with mode 1; msg_eventCall checks it right after SetServiceMode
        /// and exits the process.
        /// </summary>
        private bool ExitApp = false;

        /// <summary>
        /// Pending menu request from a remote call. While it is enabled, iMenuDisplayModeState 1
        /// means show the menu and 2 means close it; timerExec_Tick applies the state and resets it
        /// to 0.
        /// </summary>
        public static bool bMenuDisplayModeEnable = false;

        public static int iMenuDisplayModeState = 0;

        /// <summary>
        /// Guards the hardware rescan in WndProc against nesting. iDevChgFlg is 1 while a rescan
        /// runs; a device or power message arriving meanwhile sets iDevRetryFlg, so the running
        /// loop makes one more pass instead of a nested one starting.
        /// </summary>
        public static int iDevChgFlg = 0;

        public static int iDevRetryFlg = 0;

        private const string HW_ID_ZIGBEE = "USB\\VID_04DD&PID_97A7";

        /// <summary>
        /// Last known presence of the dongle and of the panel. WndProc compares them with a fresh
        /// probe so it reacts only to changes.
        /// </summary>
        private bool DongleExist = false;

        private bool BIGPAD2Exist = false;

        /// <summary>
        /// True while the driver is meant to be active in this session. The session handlers clear
        /// it after PenIODllFinalize and set it again on reinitialization, and the device handling
        /// and timer1_Tick skip driver work while it is false.
        /// </summary>
        private static bool IsExec = false;

        private Screen[] ScreenInfo = new Screen[4];

        /// <summary>
        /// Start of the current low-battery reminder interval. CheckShow measures from it, and
        /// ShowLowBattery resets it to now after each notice.
        /// </summary>
        private static DateTime ShowLowBatteryTime = DateTime.MinValue;

        /// <summary>
        /// Set when a pen newly drops into low battery, so the next ShowLowBattery bypasses the
        /// interval check and notifies at once.
        /// </summary>
        private static bool ForceShowLowBattery = false;

        /// <summary>
        /// Width in seconds of the window after BatteryInterval2 during which CheckShow still lets
        /// a reminder through.
        /// </summary>
        private static int allowance = 10;

        private IContainer components = null;

        public TaskTrayForm()
        {
            IsExec = true;
            InitializeComponent();
            // Argument 0 initializes the driver base. On failure the process ends here, so nothing
            // below runs without a working driver.
            if (!PenIODllAPI.PenIODllInitialize(0u))
            {
                MessageBox.Show(Resources.ERR_PENIODLL_INIT, Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Environment.Exit(0);
            }
            else
            {
                Hashtable hashtable = new Hashtable();
                // The port name ends with the user's domain and name, so each signed-in user gets
                // a separate channel. Only members of the group named below may connect to it.
                hashtable.Add("portName", Definition.IpcServerPortName + Environment.UserDomainName + Environment.UserName);
                // The SID is translated to its local account name, and the BUILTIN\ prefix is
                // removed to leave a bare group name for authorizedGroup.
                string sid = "S-1-5-32-545";
                string groupName = new SecurityIdentifier(sid).Translate(typeof(NTAccount)).ToString();
                groupName = groupName.Replace("BUILTIN\\", "");
                hashtable.Add("authorizedGroup", groupName);
                IpcServerChannel chnl = new IpcServerChannel(hashtable, null);
                // Channel security is requested only when the platform is Win32NT.
                ChannelServices.RegisterChannel(chnl, ensureSecurity: Environment.OSVersion.Platform == PlatformID.Win32NT);
                RemoteMsg = new RemoteMessage();
                // Remote calls arrive on a remoting thread. Invoke runs msg_eventCall on this
                // form's UI thread and blocks until its int result can be handed back to the
                // caller.
                RemoteMsg.eventCall += (option, mode) => (int)Invoke(new RemoteMessageHandler(msg_eventCall), option, mode);
                RemotingServices.Marshal(RemoteMsg, Definition.SendOption, typeof(RemoteMessage));
                menu = new MainMenuForm();
                // IsPanelExist returns 1 when a panel is found and fills Program.ConnectedPanel.
                // Otherwise ConnectedPanel is set to -1, which the rest of the class uses as the
                // no-panel marker.
                if (PenIODllAPI.IsPanelExist(ref Program.ConnectedPanel) == 1)
                {
                    BIGPAD2Exist = true;
                    if (PenIODllAPI.PenIODllInitialize(2u))
                    {
                        GetDisplayInfo();
                    }
                }
                else
                {
                    Program.ConnectedPanel = -1;
                }
                // With a dongle present, the driver is initialized with argument 1.
                // MyGetDongleInfo returns 0 on success, and only then is the icon shown, the
                // pairing list read and pen status polled. ShowLowBatteryTime starts the first
                // reminder interval at this moment.
                if (IsCheckZigbeeDeviceExist())
                {
                    DongleExist = true;
                    PenIODllAPI.PenIODllInitialize(1u);
                    if (MyGetDongleInfo() != 0)
                    {
                        notifyIconTaskTray.Icon = Resources.notifyIconTaskTrayIconNull;
                        notifyIconTaskTray.Visible = false;
                    }
                    else
                    {
                        notifyIconTaskTray.Icon = Resources.notifyIconTaskTray;
                        notifyIconTaskTray.Visible = true;
                        ShowLowBatteryTime = DateTime.Now;
                        GetPairingList();
                        UpdatePenStatus();
                    }
                }
                else
                {
                    DongleExist = false;
                    notifyIconTaskTray.Icon = Resources.notifyIconTaskTrayIconNull;
                    notifyIconTaskTray.Visible = false;
                }
                // Registered here, so WM_USER_SETTING_AP stays 0 until the constructor reaches
                // this point.
                WM_USER_SETTING_AP = win32.RegisterWindowMessage("WM_USER Setting");
                SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
                SystemEvents.SessionEnding += SystemEvents_SessionEnding;
                // Reading Handle creates the window handle if needed, so USB device messages can
                // be delivered to WndProc.
                UsbNotification.RegisterUsbDeviceNotification(Handle);
            }
        }

        /// <summary>
        /// Detaches the SystemEvents handlers and the USB registration made in the constructor.
        /// </summary>
        ~TaskTrayForm()
        {
            SystemEvents.SessionSwitch -= SystemEvents_SessionSwitch;
            SystemEvents.SessionEnding -= SystemEvents_SessionEnding;
            UsbNotification.UnregisterUsbDeviceNotification();
        }

        /// <summary>
        /// With Program.AppSaveDirFlag set, the reason is ignored and every switch alternates. One
        /// switch shuts down: PenIODllFinalize, then a broadcast with wParam 3
        /// (WM_USER_WPARAM_SS_EXIT). The next restarts: initialize with argument 1, reload pens,
        /// broadcast wParam 4 (WM_USER_WPARAM_SS_ENTER). Example: starting from true, the first
        /// switch finalizes and sets the flag to false; the second reinitializes and sets it back
        /// to true.
        /// </summary>
        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            if (Program.AppSaveDirFlag)
            {
                if (!bUserChangeCompletion)
                {
                    IsExec = true;
                    PenIODllAPI.PenIODllInitialize(1u);
                    update_PenList();
                    win32.SendNotifyMessage((nint)65535, WM_USER_SETTING_AP, (nint)4, (nint)0);
                }
                else
                {
                    IsExec = false;
                    PenIODllAPI.PenIODllFinalize();
                    win32.SendNotifyMessage((nint)65535, WM_USER_SETTING_AP, (nint)3, (nint)0);
                }
                bUserChangeCompletion = !bUserChangeCompletion;
            }
            else if (e.Reason == SessionSwitchReason.ConsoleConnect)
            {
                // On console connect, both the dongle and the panel are probed and initialized
                // again before the pen list is reloaded and wParam 4 is broadcast.
                IsExec = true;
                PenParamInit();
                PanelParamInit();
                update_PenList();
                win32.SendNotifyMessage((nint)65535, WM_USER_SETTING_AP, (nint)4, (nint)0);
            }
            else if (e.Reason == SessionSwitchReason.ConsoleDisconnect)
            {
                // On disconnect, IsExec is cleared so WndProc and timer1_Tick stop calling into
                // the driver; the driver is then finalized and wParam 3 is broadcast.
                IsExec = false;
                PenIODllAPI.PenIODllFinalize();
                win32.SendNotifyMessage((nint)65535, WM_USER_SETTING_AP, (nint)3, (nint)0);
            }
        }

        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
        }

        /// <summary>
        /// Messages 537 and 536 (WM_POWERBROADCAST) both trigger a rescan of dongle and panel, and
        /// 126 (WM_DISPLAYCHANGE) refreshes the panel's display info. Every message still reaches
        /// base.WndProc at the end.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {
                if (m.Msg == 537 || m.Msg == 536)
                {
                    // Only the outermost call runs the loop; a nested call just sets iDevRetryFlg.
                    // The loop repeats while that flag was set during a pass, then clears
                    // iDevChgFlg.
                    if (iDevChgFlg == 0)
                    {
                        iDevChgFlg = 1;
                        iDevRetryFlg = 0;
                        while (true)
                        {
                            // Dongle removed: the driver is finalized only if it is active, and
                            // DongleID gets the uint.MaxValue no-dongle marker that GetPairingList
                            // and timer1_Tick check. The icon is then hidden and every pen slot is
                            // cleared.
                            if (DongleExist)
                            {
                                if (!IsCheckZigbeeDeviceExist())
                                {
                                    DongleExist = false;
                                    if (IsExec)
                                    {
                                        PenIODllAPI.PenIODllFinalize();
                                        Program.DongleData.DongleID = uint.MaxValue;
                                    }
                                    notifyIconTaskTray.Icon = Resources.notifyIconTaskTrayIconNull;
                                    notifyIconTaskTray.Visible = false;
                                    for (int i = 0; i < Program.LocalPenSettingList.Length; i++)
                                    {
                                        // TouchPenList is indexed from 1 and LocalPenSettingList
                                        // from 0, hence i + 1.
                                        Program.TouchPenList[i + 1].Clear();
                                    }
                                    // Other windows are told about dongle changes only for message
                                    // 537, not for power broadcasts.
                                    if (m.Msg == 537)
                                    {
                                        win32.SendNotifyMessage((nint)65535, WM_USER_SETTING_AP, (nint)1, (nint)0);
                                    }
                                }
                            }
                            else if (!DongleExist && IsCheckZigbeeDeviceExist())
                            {
                                // Dongle inserted: the driver is initialized with argument 1 and
                                // the pen list reloaded only while IsExec is true. The icon is not
                                // touched here; update_PenList shows it when the dongle can be
                                // read.
                                DongleExist = true;
                                if (IsExec)
                                {
                                    PenIODllAPI.PenIODllInitialize(1u);
                                    update_PenList();
                                }
                                if (m.Msg == 537)
                                {
                                    win32.SendNotifyMessage((nint)65535, WM_USER_SETTING_AP, (nint)1, (nint)0);
                                }
                            }
                            // Panel removed: ConnectedPanel goes back to -1 and the menu's
                            // working-setting label is disabled. An open WorkingSettingForm is
                            // sent wParam 1 directly rather than by broadcast. A panel that is
                            // still present just has its display info refreshed.
                            if (BIGPAD2Exist)
                            {
                                if (PenIODllAPI.IsPanelExist(ref Program.ConnectedPanel) != 1)
                                {
                                    Program.ConnectedPanel = -1;
                                    BIGPAD2Exist = false;
                                    if (menu != null)
                                    {
                                        menu.labelWorkingSetting.Enabled = false;
                                    }
                                    if (m.Msg == 537 && workingSetting != null)
                                    {
                                        win32.SendNotifyMessage(workingSetting.Handle, WM_USER_SETTING_AP, (nint)1, (nint)0);
                                    }
                                }
                                else
                                {
                                    GetDisplayInfo();
                                }
                            }
                            else if (!BIGPAD2Exist && PenIODllAPI.IsPanelExist(ref Program.ConnectedPanel) == 1)
                            {
                                // Panel attached: the driver is initialized with argument 2 only
                                // while IsExec is true, and the pairing list is read again when
                                // the dongle is also present. The menu label is re-enabled and
                                // given its click handler.
                                BIGPAD2Exist = true;
                                if (IsExec && PenIODllAPI.PenIODllInitialize(2u))
                                {
                                    BIGPAD2Exist = true;
                                    GetDisplayInfo();
                                    if (DongleExist)
                                    {
                                        GetPairingList();
                                    }
                                }
                                if (menu != null)
                                {
                                    menu.labelWorkingSetting.Enabled = true;
                                    menu.labelWorkingSetting.Click += labelWorkingSetting_Click;
                                }
                            }
                            else
                            {
                                // Reached when no panel was known and the probe still finds none.
                                Program.ConnectedPanel = -1;
                            }
                            // Example: a device message arriving during this pass sets
                            // iDevRetryFlg to 1, so the flag is cleared and the loop probes once
                            // more. With no such message, the loop exits after one pass.
                            if (iDevRetryFlg == 0)
                            {
                                break;
                            }
                            iDevRetryFlg = 0;
                        }
                        iDevChgFlg = 0;
                    }
                    else
                    {
                        iDevRetryFlg = 1;
                    }
                    // For power broadcasts, wParam 7 (PBT_APMRESUMESUSPEND) is forwarded to other
                    // windows as wParam 2, WM_USER_WPARAM_RESUME.
                    if (m.Msg == 536)
                    {
                        if (m.WParam.ToInt32() == 4 && !Program.AppSaveDirFlag)
                        {
                        }
                        else if (m.WParam.ToInt32() == 7)
                        {
                            win32.SendNotifyMessage((nint)65535, WM_USER_SETTING_AP, (nint)2, (nint)0);
                        }
                    }
                }
                // Display changes are acted on only while a panel is attached and the driver is
                // active.
                if (m.Msg == 126)
                {
                    if (BIGPAD2Exist && IsExec)
                    {
                        GetDisplayInfo();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            base.WndProc(ref m);
        }

        private void onUsbDeviceConnected(object sender, SessionSwitchEventArgs e)
        {
        }

        /// <summary>
        /// Maps the driver's result to a bool: 1 is true, and any other value is false.
        /// </summary>
        private bool IsCheckZigbeeDeviceExist()
        {
            if (PenIODllAPI.IsZigbeeDeviceExist() == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the dongle ID and stops with an error box if that fails. Otherwise it stores the
        /// ID in Program.DongleData and reads the COM port, channel, version (4 bytes) and MAC
        /// address (8 bytes). Each value is kept only when its call returns 1; a failed read leaves
        /// the stored value as it was.
        /// </summary>
        private void GetDongleInfo()
        {
            uint dongleID = 0u;
            uint ret = PenIODllAPI.GetDongleID(ref dongleID);
            if (1 != ret)
            {
                MessageBox.Show(Resources.ERR_DONGLE_ID, Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            Program.DongleData.DongleID = dongleID;
            // The COM port name and channel go to serviceModeData, taken from ServiceModeList at
            // index 1.
            ServiceModeList.ServiceModeData serviceModeData = Program.ServiceModeList[1];
            string comPortName = "";
            ret = PenIODllAPI.GetComPortName(ref comPortName);
            if (1 == ret)
            {
                serviceModeData.ComPort = comPortName;
            }
            byte dongleChannel = 0;
            ret = PenIODllAPI.GetDongleCH(ref dongleChannel);
            if (1 == ret)
            {
                serviceModeData.Channel = dongleChannel;
            }
            byte[] dongleVersion = new byte[4];
            ret = PenIODllAPI.GetDongleVersion(dongleVersion);
            if (1 == ret)
            {
                Program.DongleData.Version = dongleVersion;
            }
            byte[] dongleMacAddress = new byte[8];
            ret = PenIODllAPI.GetDongleMacAddress(dongleMacAddress);
            if (1 == ret)
            {
                Program.DongleData.MacAddress = dongleMacAddress;
            }
        }

        /// <summary>
        /// Same reads as GetDongleInfo but without a message box. It returns 1 when the dongle ID
        /// can't be read and 0 otherwise, even if a later read fails. It also turns pairing mode
        /// off before reading the rest, without checking the result of that call.
        /// </summary>
        private uint MyGetDongleInfo()
        {
            uint dongleID = 0u;
            uint ret = PenIODllAPI.GetDongleID(ref dongleID);
            if (1 != ret)
            {
                return 1u;
            }
            Program.DongleData.DongleID = dongleID;
            ServiceModeList.ServiceModeData serviceModeData = Program.ServiceModeList[1];
            ret = PenIODllAPI.SetPairingMode(bEnable: false, 0);
            string comPortName = "";
            ret = PenIODllAPI.GetComPortName(ref comPortName);
            if (1 == ret)
            {
                serviceModeData.ComPort = comPortName;
            }
            byte dongleChannel = 0;
            ret = PenIODllAPI.GetDongleCH(ref dongleChannel);
            if (1 == ret)
            {
                serviceModeData.Channel = dongleChannel;
            }
            byte[] dongleVersion = new byte[4];
            ret = PenIODllAPI.GetDongleVersion(dongleVersion);
            if (1 == ret)
            {
                Program.DongleData.Version = dongleVersion;
            }
            byte[] dongleMacAddress = new byte[8];
            ret = PenIODllAPI.GetDongleMacAddress(dongleMacAddress);
            if (1 == ret)
            {
                Program.DongleData.MacAddress = dongleMacAddress;
            }
            return 0u;
        }

        /// <summary>
        /// Presence check only: returns 0 when a dongle ID can be read and 1 otherwise, and stores
        /// nothing.
        /// </summary>
        private uint MyCheckDongle()
        {
            uint dongleID = 0u;
            uint ret = PenIODllAPI.GetDongleID(ref dongleID);
            if (1 != ret)
            {
                return 1u;
            }
            return 0u;
        }

        /// <summary>
        /// Syncs the pen slots with the dongle's pairing table; a DongleID of uint.MaxValue means
        /// no dongle, so nothing is read. On failure, every slot is cleared and its pair ID set to
        /// uint.MaxValue. On success, a nonzero pair ID is stored and enables slot j + 1, while
        /// zero clears the slot. Both paths pass the ID array to SetPenNum and save
        /// Program.LocalSetting.
        /// </summary>
        public void GetPairingList()
        {
            if (Program.DongleData.DongleID == uint.MaxValue)
            {
                return;
            }
            uint[] pairIDs = new uint[Definition.MaxTouchPen];
            uint ret = PenIODllAPI.GetPairingList(Program.DongleData.DongleID, ref Program.DongleData.m_dwPairNum, pairIDs);
            if (1 != ret)
            {
                for (int i = 1; i <= Definition.MaxTouchPen; i++)
                {
                    Program.TouchPenList[i].Clear();
                    Program.ServiceModeList[i].Clear();
                    Program.DongleData.m_dwPairID[i - 1] = uint.MaxValue;
                    Program.LocalPenSettingList[i - 1].Clear();
                }
                PenIODllAPI.SetPenNum(Program.DongleData.m_dwPairID);
                LocalPenSettingsHelper.Serialize(Program.LocalSetting);
                return;
            }
            for (int j = 0; j < Definition.MaxTouchPen; j++)
            {
                Program.DongleData.m_dwPairID[j] = pairIDs[j];
                if (Program.DongleData.m_dwPairID[j] != 0)
                {
                    Program.LocalPenSettingList[j].PenID = Program.DongleData.m_dwPairID[j];
                    Program.TouchPenList[j + 1].Enable = true;
                }
                else
                {
                    Program.LocalPenSettingList[j].Clear();
                    Program.TouchPenList[j + 1].Enable = false;
                }
            }
            PenIODllAPI.SetPenNum(Program.DongleData.m_dwPairID);
            // A second pass clears the display state of any slot without a real pen ID, covering
            // both 0 and the uint.MaxValue marker.
            for (int k = 0; k < Program.LocalPenSettingList.Length; k++)
            {
                if (Program.LocalPenSettingList[k].PenID == 0m || Program.LocalPenSettingList[k].PenID == uint.MaxValue)
                {
                    Program.TouchPenList[k + 1].Clear();
                }
            }
            // Runs after SetPenNum; it queries each pen slot by number and pushes the eraser masks
            // back to the driver.
            SetEraserButtons();
            LocalPenSettingsHelper.Serialize(Program.LocalSetting);
        }

        /// <summary>
        /// Reads each pen's switch functions from the driver and hands it the switches that erase.
        /// </summary>
        public static void SetEraserButtons()
        {
            // One mask byte per pen, indexed from 0 while pens are numbered from 1. If GetPenParam
            // fails, the previously stored S1, S3 and S4 values are used. S1 adds 2, S3 adds 8 and
            // S4 adds 0x10; for example, S1 and S4 both set to Eraser give 0x12.
            byte[] eraserButtons = new byte[Definition.MaxTouchPen];
            for (int l = 0; l < Definition.MaxTouchPen; l++)
            {
                PenIODllAPI.SW_CONFIG_ST pSwConfig = default(PenIODllAPI.SW_CONFIG_ST);
                if (PenIODllAPI.GetPenParam(l + 1, ref pSwConfig) == 1)
                {
                    EnumHelper.TryToEnum(pSwConfig.Sw1Config, out Program.TouchPenList[l + 1].DetailInfo.S1);
                    EnumHelper.TryToEnum(pSwConfig.Sw3Config, out Program.TouchPenList[l + 1].DetailInfo.S3);
                    EnumHelper.TryToEnum(pSwConfig.Sw4Config, out Program.TouchPenList[l + 1].DetailInfo.S4);
                }
                if (Program.TouchPenList[l + 1].DetailInfo.S1 == FunctionSwitch.Eraser)
                {
                    eraserButtons[l] |= 2;
                }
                if (Program.TouchPenList[l + 1].DetailInfo.S3 == FunctionSwitch.Eraser)
                {
                    eraserButtons[l] |= 8;
                }
                if (Program.TouchPenList[l + 1].DetailInfo.S4 == FunctionSwitch.Eraser)
                {
                    eraserButtons[l] |= 0x10;
                }
            }
            PenIODllAPI.SetEraserButton(Definition.MaxTouchPen, eraserButtons);
        }

        /// <summary>
        /// Polls each enabled pen for voltage and signal strength; disabled slots keep their last
        /// values. Voltage arrives in hundredths of a volt and becomes a 0–100 percentage between
        /// ThresholdVolt and BaseVolt. Example: a reading of 280 gives 2.80 V; with BaseVolt 3.00
        /// and ThresholdVolt 2.50, the range is 0.50 and the excess 0.30, so Battery is 60.
        /// </summary>
        private void UpdatePenStatus()
        {
            for (int i = 0; i < Definition.MaxTouchPen; i++)
            {
                int penNo = i + 1;
                ushort pVoltage = 0;
                ushort threshold = 0;
                sbyte pRSSI = 0;
                if (!Program.TouchPenList[penNo].Enable)
                {
                    continue;
                }
                uint ret = PenIODllAPI.GetVoltage(penNo, ref pVoltage, ref threshold);
                if (1 == ret)
                {
                    ServiceModeList.ServiceModeData serviceModeData = Program.ServiceModeList[penNo];
                    Program.TouchPenList[penNo].BatteryVolt = pVoltage / 100m;
                    decimal voltRange = Program.ServiceModeList[penNo].BaseVolt - Program.ServiceModeList[penNo].ThresholdVolt;
                    decimal voltAboveThreshold = Program.TouchPenList[penNo].BatteryVolt - Program.ServiceModeList[penNo].ThresholdVolt;
                    // Below the threshold the excess is clamped to 0, so Battery never goes
                    // negative. A range of zero or less yields 0 instead of dividing, and readings
                    // above BaseVolt are capped at 100.
                    if (voltAboveThreshold < 0m)
                    {
                        voltAboveThreshold = 0m;
                    }
                    if (voltRange <= 0m)
                    {
                        Program.TouchPenList[penNo].Battery = 0;
                    }
                    else
                    {
                        Program.TouchPenList[penNo].Battery = (int)(voltAboveThreshold / voltRange * 100m);
                    }
                    if (Program.TouchPenList[penNo].Battery > 100)
                    {
                        Program.TouchPenList[penNo].Battery = 100;
                    }
                }
                // RSSI is bucketed into 0–3 bars: -128 is 0, up to RSSIBorder1 is 1, up to
                // RSSIBorder2 is 2, and above that is 3. A failed read shows 0 bars but leaves
                // RssiRaw unchanged. Example: with borders of -80 and -60, a reading of -70 gives
                // 2.
                ret = PenIODllAPI.GetRSSI(penNo, ref pRSSI);
                if (1 == ret)
                {
                    Program.TouchPenList[penNo].RssiRaw = pRSSI;
                    if (-128 == pRSSI)
                    {
                        Program.TouchPenList[penNo].Rssi = 0;
                    }
                    else if (-127 <= pRSSI && pRSSI <= Settings.Default.RSSIBorder1)
                    {
                        Program.TouchPenList[penNo].Rssi = 1;
                    }
                    else if (Settings.Default.RSSIBorder1 < pRSSI && pRSSI <= Settings.Default.RSSIBorder2)
                    {
                        Program.TouchPenList[penNo].Rssi = 2;
                    }
                    else if (Settings.Default.RSSIBorder2 < pRSSI && pRSSI <= 127)
                    {
                        Program.TouchPenList[penNo].Rssi = 3;
                    }
                }
                else
                {
                    Program.TouchPenList[penNo].Rssi = 0;
                }
            }
        }

        /// <summary>
        /// Entry point for remote requests, run on the UI thread by the Invoke in the constructor.
        /// Mode 4 (show menu) is ignored when the menu is already visible, and mode 5 (hide) when
        /// it isn't or no menu exists; both cases return 0. Known modes return 0 after
        /// SetServiceMode records them, and unknown ones return 1. Mode 1 exits right here; the
        /// other modes are acted on later by timerExec_Tick.
        /// </summary>
        public int msg_eventCall(bool option, uint mode)
        {
            if (menu != null)
            {
                if (menu.isShow && mode == 4)
                {
                    return 0;
                }
                if (!menu.isShow && mode == 5)
                {
                    return 0;
                }
            }
            else if (mode == 5)
            {
                return 0;
            }
            if (SetServiceMode(option, mode))
            {
                // Same shutdown order as labelClose_Click: stop both timers, finalize the driver,
                // dispose the tray icon, then exit.
                if (ExitApp)
                {
                    timerExec.Enabled = false;
                    timer1.Enabled = false;
                    PenIODllAPI.PenIODllFinalize();
                    notifyIconTaskTray.Dispose();
                    Environment.Exit(0);
                }
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Records a request as flags only and touches no UI; timerExec_Tick acts on them. Returns
        /// false for any mode other than 0, 1, 4 and 5.
        /// </summary>
        private bool SetServiceMode(bool option, uint mode)
        {
            switch (mode)
            {
                case 0u:
                    DisplaySetting = true;
                    break;
                case 1u:
                    ExitApp = true;
                    break;
                case 4u:
                    Program.AppDisplayMenuFlag = true;
                    bMenuDisplayModeEnable = true;
                    iMenuDisplayModeState = 1;
                    break;
                case 5u:
                    Program.AppDisplayMenuFlag = false;
                    bMenuDisplayModeEnable = true;
                    iMenuDisplayModeState = 2;
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Runs every 500 ms on the UI thread and applies the requests recorded by SetServiceMode.
        /// A pending settings request opens the pen settings through the same path as the menu
        /// label. Menu state 1 shows the menu unless it is already visible. State 2 closes the menu
        /// and also clears bMenuDisplayModeEnable; after state 1 that flag stays set with the state
        /// reset to 0, so later ticks pass the check and do nothing.
        /// </summary>
        private void timerExec_Tick(object sender, EventArgs e)
        {
            if (DisplaySetting)
            {
                DisplaySetting = false;
                labelTouchPenSetting_Click(null, null);
            }
            if (!bMenuDisplayModeEnable)
            {
                return;
            }
            if (iMenuDisplayModeState == 1)
            {
                iMenuDisplayModeState = 0;
                if (menu != null && menu.isShow)
                {
                    return;
                }
                notifyIconTaskTray_Click(null, null);
            }
            if (iMenuDisplayModeState == 2)
            {
                bMenuDisplayModeEnable = false;
                iMenuDisplayModeState = 0;
                if (menu != null)
                {
                    menu.Close();
                    menu.isShow = false;
                }
            }
        }

        /// <summary>
        /// Called by the tray icon, and with null arguments by the timers. A null e isn't
        /// MouseEventArgs, so those calls count as a left click; other mouse buttons are ignored.
        /// While the pen settings window is open, it is activated instead of the menu. A disposed
        /// menu is replaced, and each label is wired or disabled according to whether the dongle
        /// (with IsExec) and the panel are present; the pen branch also restarts timer1.
        /// </summary>
        private void notifyIconTaskTray_Click(object sender, EventArgs e)
        {
            if (e is MouseEventArgs mouse && mouse.Button != MouseButtons.Left)
            {
                return;
            }
            if (formSetting == null)
            {
                if (formVersion != null)
                {
                    formVersion.Activate();
                }
                if (menu.IsDisposed)
                {
                    menu = new MainMenuForm();
                }
                if (DongleExist && IsExec)
                {
                    menu.labelTouchPenSetting.Click += labelTouchPenSetting_Click;
                    timer1.Enabled = true;
                }
                else
                {
                    menu.labelTouchPenSetting.Enabled = false;
                }
                if (BIGPAD2Exist)
                {
                    menu.labelWorkingSetting.Click += labelWorkingSetting_Click;
                }
                else
                {
                    menu.labelWorkingSetting.Enabled = false;
                }
                menu.labelVersionInfo.Click += labelVersionInfo_Click;
                menu.labelClose.Click += labelClose_Click;
                menu.Show();
                menu.Activate();
                menu.isShow = true;
            }
            else if (formSetting != null)
            {
                formSetting.Activate();
            }
        }

        /// <summary>
        /// Rechecks the dongle before opening settings. If it is gone, the no-dongle state is set
        /// (uint.MaxValue ID, hidden icon) and nothing opens. Otherwise pen status is refreshed
        /// first, so the settings window starts from current readings.
        /// </summary>
        private void labelTouchPenSetting_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (MyCheckDongle() != 0)
            {
                Program.DongleData.DongleID = uint.MaxValue;
                notifyIconTaskTray.Icon = Resources.notifyIconTaskTrayIconNull;
                notifyIconTaskTray.Visible = false;
                DongleExist = false;
                return;
            }
            notifyIconTaskTray.Icon = Resources.notifyIconTaskTray;
            notifyIconTaskTray.Visible = true;
            DongleExist = true;
            UpdatePenStatus();
            TouchPenSetting();
        }

        /// <summary>
        /// Opens or focuses the single TouchPenSettingForm. When Program.AppDisplayMenuFlag is set,
        /// the menu is closed first.
        /// </summary>
        private void TouchPenSetting()
        {
            if (formSetting == null)
            {
                if (Program.AppDisplayMenuFlag && menu != null)
                {
                    menu.Close();
                    menu.isShow = false;
                }
                formSetting = new TouchPenSettingForm();
                formSetting.FormClosed += delegate
                {
                    formSetting = null;
                };
                formSetting.Show();
            }
            formSetting.Activate();
        }

        /// <summary>
        /// Same single-instance pattern as TouchPenSetting, for the version window; timer1 is
        /// stopped before it opens.
        /// </summary>
        private void labelVersionInfo_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            if (formVersion == null)
            {
                if (Program.AppDisplayMenuFlag && menu != null)
                {
                    menu.Close();
                    menu.isShow = false;
                }
                formVersion = new VersionInfoForm();
                formVersion.FormClosed += delegate
                {
                    formVersion = null;
                };
                formVersion.Show();
            }
            formVersion.Activate();
        }

        /// <summary>
        /// Same single-instance pattern for the working-setting window, again with timer1 stopped.
        /// </summary>
        private void labelWorkingSetting_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            if (workingSetting == null)
            {
                if (Program.AppDisplayMenuFlag && menu != null)
                {
                    menu.Close();
                    menu.isShow = false;
                }
                workingSetting = new WorkingSettingForm();
                workingSetting.FormClosed += delegate
                {
                    workingSetting = null;
                };
                workingSetting.Show();
            }
            workingSetting.Activate();
        }

        /// <summary>
        /// With Program.AppDisplayMenuFlag set, the close label only closes the menu. Otherwise it
        /// asks for confirmation with No as the default button, setting the flag to true for the
        /// length of the dialog and back to false if the user declines. Yes stops the timers,
        /// finalizes the driver, disposes the icon and exits.
        /// </summary>
        private void labelClose_Click(object sender, EventArgs e)
        {
            if (Program.AppDisplayMenuFlag)
            {
                if (menu != null)
                {
                    menu.Close();
                    menu.isShow = false;
                }
                return;
            }
            Program.AppDisplayMenuFlag = true;
            if (DialogResult.Yes == MessageBox.Show(Resources.EXIT_CONFIRM, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
            {
                timerExec.Enabled = false;
                timer1.Enabled = false;
                PenIODllAPI.PenIODllFinalize();
                notifyIconTaskTray.Dispose();
                Environment.Exit(0);
            }
            Program.AppDisplayMenuFlag = false;
        }

        /// <summary>
        /// Refreshes the dongle info and the pairing list with timer1 paused, but only when
        /// Program.taskTrayTimerFlag is set. If the dongle can't be read, the icon is hidden, all
        /// pen slots are cleared and the method returns before its last line, so timer1 stays
        /// stopped.
        /// </summary>
        private void update_PenList()
        {
            timer1.Enabled = false;
            if (Program.taskTrayTimerFlag)
            {
                if (MyGetDongleInfo() == 0)
                {
                    notifyIconTaskTray.Icon = Resources.notifyIconTaskTray;
                    notifyIconTaskTray.Visible = true;
                    DongleExist = true;
                    GetPairingList();
                }
                else
                {
                    notifyIconTaskTray.Icon = Resources.notifyIconTaskTrayIconNull;
                    notifyIconTaskTray.Visible = false;
                    DongleExist = false;
                    for (int i = 0; i < Program.LocalPenSettingList.Length; i++)
                    {
                        Program.TouchPenList[i + 1].Clear();
                    }
                    return;
                }
                UpdatePenStatus();
            }
            timer1.Enabled = true;
        }

        /// <summary>
        /// The form only hosts the tray icon and the message loop, with zero opacity and no taskbar
        /// entry; any activation hides it again.
        /// </summary>
        private void TaskTrayForm_Activated(object sender, EventArgs e)
        {
            Hide();
        }

        private void TaskTrayForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs every 2000 ms. The timer is stopped during the work and restarted at the end, so
        /// the next tick comes 2000 ms after this one finishes. With Program.taskTrayTimerFlag set
        /// and an active dongle, a missing dongle ID (uint.MaxValue) is fetched again along with
        /// the pairing list; then status is polled and low-battery notices are checked.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            if (Program.taskTrayTimerFlag)
            {
                if (DongleExist && IsExec)
                {
                    if (Program.DongleData.DongleID == uint.MaxValue && MyGetDongleInfo() == 0)
                    {
                        notifyIconTaskTray.Icon = Resources.notifyIconTaskTray;
                        notifyIconTaskTray.Visible = true;
                        DongleExist = true;
                        GetPairingList();
                    }
                    UpdatePenStatus();
                    ShowLowBattery();
                }
            }
            timer1.Enabled = true;
        }

        /// <summary>
        /// Builds a balloon listing every enabled pen whose voltage is above 0.01 but below its
        /// ThresholdVolt. Each pen gets one line, MSG_LOW_BAT_2 is added last, and the balloon is
        /// shown for 30000 ms.
        /// </summary>
        private void timerBalloon_Tick(object sender, EventArgs e)
        {
            bool lowBattery = false;
            string message = "";
            for (int i = 1; i <= Definition.MaxTouchPen; i++)
            {
                TouchPenList.TouchPenInfo touchPenInfo = Program.TouchPenList[i];
                ServiceModeList.ServiceModeData serviceModeData = Program.ServiceModeList[i];
                if (touchPenInfo.Enable && touchPenInfo.BatteryVolt > 0.01m && touchPenInfo.BatteryVolt < serviceModeData.ThresholdVolt)
                {
                    lowBattery = true;
                    if (message.Length != 0)
                    {
                        message += "\n";
                    }
                    message += string.Format(Resources.MSG_LOW_BAT_1, i);
                }
            }
            if (lowBattery && message.Length != 0)
            {
                message += "\n";
                message += Resources.MSG_LOW_BAT_2;
                notifyIconTaskTray.BalloonTipTitle = Resources.MSG_LOW_BAT_INFO;
                notifyIconTaskTray.BalloonTipText = message;
                notifyIconTaskTray.BalloonTipIcon = ToolTipIcon.Info;
                notifyIconTaskTray.ShowBalloonTip(30000);
            }
        }

        /// <summary>
        /// Fires once, 1000 ms after startup: shows the menu if Program.AppDisplayMenuFlag is set,
        /// then disables itself.
        /// </summary>
        private void displaymenuTimer_Tick(object sender, EventArgs e)
        {
            if (Program.AppDisplayMenuFlag)
            {
                notifyIconTaskTray_Click(null, null);
            }
            displaymenuTimer.Enabled = false;
        }

        /// <summary>
        /// Passes PenIODllAPI.MaxDisplayNum to the driver's display setup. Exceptions are
        /// swallowed, so a failure here doesn't interrupt device or display-change handling.
        /// </summary>
        private void GetDisplayInfo()
        {
            try
            {
                PenIODllAPI.SetDisplayInfo(PenIODllAPI.MaxDisplayNum);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses two thresholds. A pen with a signal and a reading counts as low while Battery is
        /// below RemainingBattery1, and its LowBatteryShow flag clears only once Battery reaches
        /// RemainingBattery2. The first time a pen goes low, ForceShowLowBattery is set. Example
        /// with 20 and 30: a drop to 15 forces a notice, staying at 15 only repeats with the
        /// interval, rising to 25 keeps the flag, and 30 clears it. Exceptions yield false.
        /// </summary>
        private bool CheckLowBattery(int PenNo)
        {
            try
            {
                if (Program.TouchPenList[PenNo].Enable && Program.TouchPenList[PenNo].Rssi != 0)
                {
                    if (Program.TouchPenList[PenNo].BatteryVolt > 0.01m && Program.TouchPenList[PenNo].Battery < Program.ServiceModeList[PenNo].RemainingBattery1)
                    {
                        if (!Program.TouchPenList[PenNo].LowBatteryShow)
                        {
                            Program.TouchPenList[PenNo].LowBatteryShow = true;
                            ForceShowLowBattery = true;
                        }
                        return true;
                    }
                    if (Program.TouchPenList[PenNo].Battery >= Program.ServiceModeList[PenNo].RemainingBattery2)
                    {
                        Program.TouchPenList[PenNo].LowBatteryShow = false;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the time since ShowLowBatteryTime falls within BatteryInterval2
        /// to BatteryInterval2 + allowance seconds. Earlier than that it returns false. Later, the
        /// start moves forward by one interval so that a later window can still match. Example:
        /// with an interval of 600 and a start of T, T+605 returns true, while at T+700 the start
        /// becomes T+600 and a check near T+1200 can pass.
        /// </summary>
        private bool CheckShow()
        {
            try
            {
                TimeSpan timeSpan = DateTime.Now - ShowLowBatteryTime;
                if (timeSpan.TotalSeconds >= Settings.Default.BatteryInterval2 && timeSpan.TotalSeconds <= Settings.Default.BatteryInterval2 + allowance)
                {
                    return true;
                }
                if (!(timeSpan.TotalSeconds > Settings.Default.BatteryInterval2 + allowance))
                {
                    return false;
                }
                TimeSpan value = new TimeSpan(0, 0, Settings.Default.BatteryInterval2);
                ShowLowBatteryTime += value;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Collects the numbers of all low pens, for example "1,3". A forced notice skips
        /// CheckShow; otherwise nothing is shown outside the reminder window. When any pen is low,
        /// the force flag is cleared, the message is built and shown, and ShowLowBatteryTime
        /// restarts the interval.
        /// </summary>
        private void ShowLowBattery()
        {
            bool lowBattery = false;
            string message = string.Empty;
            string penNumbers = string.Empty;
            try
            {
                for (int i = 1; i <= Definition.MaxTouchPen; i++)
                {
                    if (CheckLowBattery(i))
                    {
                        lowBattery = true;
                        if (string.IsNullOrEmpty(penNumbers))
                        {
                            penNumbers = i.ToString();
                        }
                        else
                        {
                            penNumbers = penNumbers + "," + i.ToString();
                        }
                    }
                }

                if (!ForceShowLowBattery)
                {
                    if (!CheckShow())
                    {
                        return;
                    }
                }
                if (lowBattery)
                {
                    ForceShowLowBattery = false;
                    // For UI cultures whose name contains "ja" or "zh-CN", the pen numbers follow
                    // the TOUCHPEN label without a space.
                    if (Thread.CurrentThread.CurrentUICulture.ToString().Contains("ja") || Thread.CurrentThread.CurrentUICulture.ToString().Contains("zh-CN"))
                    {
                        message = Resources.MSG_LOW_BAT_A + Environment.NewLine + "(" + Resources.TOUCHPEN + penNumbers + ")" + Environment.NewLine + Resources.MSG_LOW_BAT_2;
                    }
                    else
                    {
                        message = Resources.MSG_LOW_BAT_A + Environment.NewLine + "(" + Resources.TOUCHPEN + " " + penNumbers + ")" + Environment.NewLine + Resources.MSG_LOW_BAT_2;
                    }
                    // With Program.AppSaveDirFlag set, the notice goes through the launcher toast
                    // library, tried up to 3 times while it answers TOAST_RETRY. Otherwise the
                    // tray balloon is shown for 30000 ms.
                    if (Program.AppSaveDirFlag)
                    {
                        int showsec = 30;
                        MessageParam.eIcon icon = MessageParam.eIcon.INFORMATION;
                        for (int j = 0; j < 3; j++)
                        {
                            ToastMessage.eReqToastResult eReqToastResult = ToastMessage.RequestLauncherToastMessage(message, icon, showsec);
                            if (eReqToastResult != ToastMessage.eReqToastResult.TOAST_RETRY)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        notifyIconTaskTray.BalloonTipTitle = Resources.MSG_LOW_BAT_INFO;
                        notifyIconTaskTray.BalloonTipText = message;
                        notifyIconTaskTray.BalloonTipIcon = ToolTipIcon.Info;
                        notifyIconTaskTray.ShowBalloonTip(30000);
                    }
                    ShowLowBatteryTime = DateTime.Now;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Used on console reconnect: initializes the driver with argument 1 and, if a dongle ID
        /// can be read, shows the icon and reloads pairing and status. Unlike MyGetDongleInfo, it
        /// doesn't refresh the stored dongle details. It always returns true.
        /// </summary>
        private bool PenParamInit()
        {
            if (IsCheckZigbeeDeviceExist())
            {
                DongleExist = true;
                PenIODllAPI.PenIODllInitialize(1u);
                if (MyCheckDongle() != 0)
                {
                    notifyIconTaskTray.Icon = Resources.notifyIconTaskTrayIconNull;
                    notifyIconTaskTray.Visible = false;
                }
                else
                {
                    notifyIconTaskTray.Icon = Resources.notifyIconTaskTray;
                    notifyIconTaskTray.Visible = true;
                    GetPairingList();
                    UpdatePenStatus();
                }
            }
            else
            {
                DongleExist = false;
                notifyIconTaskTray.Icon = Resources.notifyIconTaskTrayIconNull;
                notifyIconTaskTray.Visible = false;
            }
            return true;
        }

        /// <summary>
        /// Panel counterpart of PenParamInit: sets BIGPAD2Exist from a fresh probe. When a panel is
        /// found it initializes the driver with argument 2 and sends display info; otherwise it
        /// marks ConnectedPanel as -1.
        /// </summary>
        private void PanelParamInit()
        {
            if (PenIODllAPI.IsPanelExist(ref Program.ConnectedPanel) == 1)
            {
                BIGPAD2Exist = true;
                if (PenIODllAPI.PenIODllInitialize(2u))
                {
                    GetDisplayInfo();
                }
            }
            else
            {
                Program.ConnectedPanel = -1;
                BIGPAD2Exist = false;
            }
        }

        /// <summary>
        /// Disposing components also disposes the tray icon and the four timers created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: timerExec (500 ms), timer1 (2000 ms) and displaymenuTimer (1000 ms)
        /// start enabled, while timerBalloon (180000 ms) does not. Zero opacity, no taskbar entry
        /// and a tool-window border keep the form itself out of sight.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskTrayForm));
            notifyIconTaskTray = new System.Windows.Forms.NotifyIcon(components);
            timerExec = new System.Windows.Forms.Timer(components);
            timer1 = new System.Windows.Forms.Timer(components);
            timerBalloon = new System.Windows.Forms.Timer(components);
            displaymenuTimer = new System.Windows.Forms.Timer(components);
            SuspendLayout();
            resources.ApplyResources(notifyIconTaskTray, "notifyIconTaskTray");
            notifyIconTaskTray.Click += new System.EventHandler(notifyIconTaskTray_Click);
            timerExec.Enabled = true;
            timerExec.Interval = 500;
            timerExec.Tick += new System.EventHandler(timerExec_Tick);
            timer1.Enabled = true;
            timer1.Interval = 2000;
            timer1.Tick += new System.EventHandler(timer1_Tick);
            timerBalloon.Interval = 180000;
            timerBalloon.Tick += new System.EventHandler(timerBalloon_Tick);
            displaymenuTimer.Enabled = true;
            displaymenuTimer.Interval = 1000;
            displaymenuTimer.Tick += new System.EventHandler(displaymenuTimer_Tick);
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Control;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Name = "TaskTrayForm";
            Opacity = 0d;
            ShowIcon = false;
            ShowInTaskbar = false;
            Activated += new System.EventHandler(TaskTrayForm_Activated);
            ResumeLayout(false);
        }
    }
}
