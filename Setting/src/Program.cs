using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows.Forms;
using TPPenUT;

namespace Setting
{
    /// <summary>
    /// Start of the program and the state that its forms share.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The menu is shown at a set place (-displaymenu) and stays open when it loses focus.
        /// </summary>
        public static bool AppDisplayMenuFlag = false;

        /// <summary>
        /// Place of the menu for -displaymenu; a negative value is unset.
        /// </summary>
        public static int AppDisplayMenuXCenter = -1;
        public static int AppDisplayMenuXLeft = -1;
        public static int AppDisplayMenuXRight = -1;
        public static int AppDisplayMenuYCenter = -1;
        public static int AppDisplayMenuYTop = -1;
        public static int AppDisplayMenuYBottom = -1;

        /// <summary>
        /// Folder for the settings given by -savedir; used while AppSaveDirFlag is set.
        /// </summary>
        public static string AppSaveDir = string.Empty;
        public static bool AppSaveDirFlag = false;

        /// <summary>
        /// Settings are kept in the all-user folder (registry value AllUser, 1 when missing).
        /// </summary>
        public static bool bAllUser = true;

        /// <summary>
        /// The menu shows a header row above the pens.
        /// </summary>
        public static bool PenTitleFlag = true;

        /// <summary>
        /// The tray form polls the pens on its timer.
        /// </summary>
        public static bool taskTrayTimerFlag = true;

        /// <summary>
        /// Kind of the connected panel (PenIODllAPI.PanleKind_*), -1 when none.
        /// </summary>
        public static int ConnectedPanel = -1;

        public static DongleData DongleData = new DongleData();
        public static LocalPenSettings[] LocalPenSettingList = new LocalPenSettings[Definition.MaxTouchPen];
        public static LocalSettings LocalSetting = new LocalSettings();
        public static TPPenUTSettings.LocalSettings TPPenUTLocalSetting = new TPPenUTSettings.LocalSettings();
        public static PresetList PresetList = new PresetList();
        public static ServiceModeList ServiceModeList = new ServiceModeList();
        public static TouchPenList TouchPenList = new TouchPenList();

        /// <summary>
        /// Input mode of the panel, kept in LocalSetting so that it is saved with it.
        /// </summary>
        public static InputMode LocalInputMode
        {
            get { return LocalSetting.InputMode; }
            set { LocalSetting.InputMode = value; }
        }

        /// <summary>
        /// The six menu positions in the order of Definition: XL, XR, XC, YT, YB, YC.
        /// </summary>
        public static int[] AppDisplayMenuPosition
        {
            get { return new int[] { AppDisplayMenuXLeft, AppDisplayMenuXRight, AppDisplayMenuXCenter, AppDisplayMenuYTop, AppDisplayMenuYBottom, AppDisplayMenuYCenter }; }
            set
            {
                AppDisplayMenuXLeft = value[0];
                AppDisplayMenuXRight = value[1];
                AppDisplayMenuXCenter = value[2];
                AppDisplayMenuYTop = value[3];
                AppDisplayMenuYBottom = value[4];
                AppDisplayMenuYCenter = value[5];
            }
        }

        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            int? exitCode = SendArguments(args);
            if (exitCode.HasValue)
            {
                return exitCode.Value;
            }
            Initialize();
            Application.Run(new TaskTrayForm());
            return Definition.ExitCodeOK;
        }

        /// <summary>
        /// Reads the command line. A mode for the running copy is sent to it, and its answer
        /// gives the exit code; with no copy running, -exit and -closemenu end at once and the
        /// other arguments set up this copy (null: start it).
        /// </summary>
        public static int? SendArguments(string[] args)
        {
            uint? mode = null;
            int[] position = AppDisplayMenuPosition;
            string[] positionArgs = { Definition.XL, Definition.XR, Definition.XC, Definition.YT, Definition.YB, Definition.YC };
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == Definition.ArgService)
                {
                    mode = (uint)Definition.OptionMode.OPTION_MODE_SERVICE;
                }
                else if (args[i] == Definition.ArgAppExit)
                {
                    mode = (uint)Definition.OptionMode.OPTION_MODE_EXIT;
                }
                else if (args[i] == Definition.ArgChangemenu)
                {
                    mode = (uint)Definition.OptionMode.OPTION_MODE_CHANGEMENU;
                }
                else if (args[i] == Definition.ArgSavedir && i + 1 < args.Length)
                {
                    AppSaveDir = args[++i];
                    AppSaveDirFlag = true;
                }
                else if (args[i] == Definition.ArgDisplayMenu)
                {
                    mode = (uint)Definition.OptionMode.OPTION_MODE_DISPLAYMENU;
                    AppDisplayMenuFlag = true;
                }
                else if (args[i] == Definition.ArgCloseMenu)
                {
                    mode = (uint)Definition.OptionMode.OPTION_MODE_CLOSEMENU;
                }
                for (int p = 0; p < positionArgs.Length; p++)
                {
                    int value;
                    if (args[i].StartsWith(positionArgs[p]) && int.TryParse(args[i].Substring(positionArgs[p].Length), out value))
                    {
                        position[p] = value;
                    }
                }
            }
            AppDisplayMenuPosition = position;
            if (!mode.HasValue)
            {
                return null;
            }
            try
            {
                if (ChannelServices.GetChannel("ipc client") == null)
                {
                    Hashtable properties = new Hashtable();
                    properties.Add("name", "ipc client");
                    ChannelServices.RegisterChannel(new IpcClientChannel(properties, null), false);
                }
                RemoteMessage remote = (RemoteMessage)Activator.GetObject(typeof(RemoteMessage),
                    "ipc://" + Definition.IpcServerPortName + Environment.UserDomainName + Environment.UserName + "/" + Definition.SendOption);
                return remote.Send(true, mode.Value, position) == Definition.ExitCodeOK ? Definition.ExitCodeOK : Definition.ExitCodeNG;
            }
            catch (Exception)
            {
                // No copy answers (or it ended while answering -exit).
                if (mode == (uint)Definition.OptionMode.OPTION_MODE_EXIT || mode == (uint)Definition.OptionMode.OPTION_MODE_CLOSEMENU)
                {
                    return Definition.ExitCodeOK;
                }
                return null;
            }
        }

        /// <summary>
        /// Allocates the pen tables and loads the saved settings and presets.
        /// </summary>
        public static void Initialize()
        {
            DongleData.m_dwPairID = new uint[Definition.MaxTouchPen];
            for (int i = 0; i < LocalPenSettingList.Length; i++)
            {
                LocalPenSettingList[i] = new LocalPenSettings();
                LocalPenSettingList[i].Clear();
            }
            bAllUser = PenIODllAPI.RegGetTouchPen("AllUser", 1) != 0;
            if (bAllUser)
            {
                PenIODllAPI.CreateAllUserDirectory();
            }
            if (LocalPenSettingsHelper.Deserialize(ref LocalSetting) && LocalSetting.PenSettingList != null)
            {
                for (int i = 0; i < LocalPenSettingList.Length && i < LocalSetting.PenSettingList.Length; i++)
                {
                    if (LocalSetting.PenSettingList[i] != null)
                    {
                        LocalPenSettingList[i] = LocalSetting.PenSettingList[i];
                    }
                }
            }
            LocalSetting.PenSettingList = LocalPenSettingList;
            PresetList.ReadAllIni();
        }
    }
}
