using System;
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

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Initialize();
            Application.Run(new TaskTrayForm());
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
