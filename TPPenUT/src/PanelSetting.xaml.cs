/*
 * Dialog that chooses the panel input mode (standard, pen, or pen and digitizer) and the eraser
 * switch. Window_Loaded hides the wide-board button unless a registry value enables it, checks the
 * radio button that matches the incoming mode and sets up the eraser checkbox through
 * DisplayEraserMode. The radio handlers are attached only after that. Apply and OK call set_panel,
 * which sends the mode to the DLL and sends the eraser setting only when it differs from
 * App.EraserOnOff. It then stores the mode in the local settings and the eraser flag in
 * TPPenUT.ini. A failed DLL call shows an error dialog and skips the saving.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TPPenUT
{
    /// <summary>
    /// PanelSetting.xaml の相互作用ロジック
    /// </summary>
    public partial class PanelSetting : Window
    {
        /// <summary>
        /// Read in Window_Loaded, so the opener must set it before the window loads; the radio
        /// buttons update it afterwards.
        /// </summary>
        public InputMode mode;

        public PanelSetting()
        {
            InitializeComponent();

            if (App.MyPer != 1)
            {
                // The MySize element is scaled down by App.MyPer, and its new width becomes the
                // checkbox minimum and the size passed to OpeSet.
                MySize.Width /= App.MyPer;
                MySize.Height /= App.MyPer;
                checkEraser.MinWidth = checkEraser.MinHeight = MySize.Width;
            }
            DPIUtil.AdjustForDPI(this);
        }

        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
                DragMove();
        }

        /// <summary>
        /// Reads an int from HKLM and returns 0 when the key is missing; a missing or non-int value
        /// makes the cast throw, which the catch also turns into 0.
        /// </summary>
        private int GetEnableWideBoardMode()
        {
            string keyName = "Software\\SHARP\\Touch Pen";
            string valueName = "EnableWideBoardMode";
            int result = 0;

            try
            {
                Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName, false);
                if (regkey != null)
                {
                    // The key is closed even when the cast throws.
                    try
                    {
                        result = (int)regkey.GetValue(valueName);
                    }
                    finally
                    {
                        regkey.Close();
                    }
                }
                return result;
            }
            catch
            {
                return result;
            }
        }

        private void DisplayEraserMode()
        {
            // The eraser checkbox is managed only when App.IsPanelUTExist() is false or the type
            // is TYPE_MICHIGAN3; otherwise the eraser section is hidden and disabled.
            if ((!App.IsPanelUTExist()) || (App.myType == TPPenCtrlAPI.TYPE_MICHIGAN3))
            {
                // Pen mode forces the eraser off and locks it; for LT70_LT60 the other modes force
                // it on; other types follow App.EraserOnOff and stay editable.
                if (InputMode.Pen == mode)
                {
                    checkEraser.IsChecked = false;
                    checkEraser.IsEnabled = false;
                }
                else
                {
                    if (App.myType == TPPenCtrlAPI.TYPE_LT70_LT60)
                    {
                        checkEraser.IsChecked = true;
                        checkEraser.IsEnabled = false;
                    }
                    else
                    {
                        checkEraser.IsEnabled = true;
                        if (App.EraserOnOff == 0)
                            checkEraser.IsChecked = false;
                        else
                            checkEraser.IsChecked = true;
                    }
                }
            }
            else
            {
                // Opacity 0 hides these controls while they keep their place in the layout.
                TagOtherPanel.Opacity = 0;
                OtherLinePanel.Opacity = 0;
                checkEraser.IsEnabled = false;
                checkEraser.Opacity = 0;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (GetEnableWideBoardMode() == 0)
            {
                ExBtn.IsEnabled = false;
                ExBtn.Opacity = 0;
            }
            // A zero mode value selects mode1, Pen selects mode2, and any other value falls
            // through to mode3.
            if (0 == (int)mode)
            {
                mode1.IsChecked = true;
                Description.Text = Properties.Resources.ModeDescNormal;
            }
            else if (InputMode.Pen == mode)
            {
                mode2.IsChecked = true;
                Description.Text = Properties.Resources.ModeDescPen;
            }
            else
            {
                mode3.IsChecked = true;
                Description.Text = Properties.Resources.ModeDescDigi;
            }

            DisplayEraserMode();

            // Each line starts 20 units past the end of its heading, using the size measured by
            // the time Loaded fires.
            MOdeLinePanel.X1 = TagModePanel.Margin.Left + TagModePanel.RenderSize.Width + 20;
            OtherLinePanel.X1 = TagOtherPanel.Margin.Left + TagOtherPanel.RenderSize.Width + 20;

            // Attached after the initial IsChecked is set, so loading the mode does not enable
            // Apply.
            mode1.Checked += mode_Checked;
            mode2.Checked += mode_Checked;
            mode3.Checked += mode_Checked;
        }

        private void mode_Checked(object sender, RoutedEventArgs e)
        {
            // Each radio button's Content is a number: "1" selects pen, "2" pen and digitizer, and
            // any other number standard; content that is not a number makes int.Parse throw.
            switch (int.Parse(((RadioButton)sender).Content.ToString()))
            {
                case 1:
                    mode = InputMode.Pen;
                    Description.Text = Properties.Resources.ModeDescPen;
                    break;
                case 2:
                    mode = InputMode.PenDigitizer;
                    Description.Text = Properties.Resources.ModeDescDigi;
                    break;
                default:
                    mode = InputMode.Standard;
                    Description.Text = Properties.Resources.ModeDescNormal;
                    break;
            }

            DisplayEraserMode();

            applyBtn.IsEnabled = true;
        }

        private void ExBtn_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();

            OpeSet ope = new OpeSet();
            // Passes the scaled width so OpeSet sizes its checkbox the same way.
            ope.MySize = MySize.Width;
            ope.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ope.ShowDialog();
        }

        private void SetPanelError(int err)
        {
            MessageShow msg = new MessageShow();
            msg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            msg.button1.IsEnabled = false;
            msg.button1.Opacity = 0;
            msg.button2.Content = Properties.Resources.ButtonClose;
            // 0 means the input-mode call failed; any other value means the eraser call failed.
            if(err == 0)
                msg.MessageText1.Text = Properties.Resources.PanelSetError;
            else
                msg.MessageText1.Text = Properties.Resources.PanelCommuError;
            msg.MessageText2.Text = "";
            msg.ShowDialog();
        }

        private void set_panel()
        {
            uint err;
            err = TPPenCtrlAPI.SetInputMode((uint)mode);
            if (err != TPPenCtrlAPI.DLL_SUCCEEDED)
            {
                SetPanelError(0);
                return;
            }
            if (checkEraser.IsEnabled)
            {
                // Only a real change is sent: checked while App.EraserOnOff is already 1 sends
                // nothing.
                if ((checkEraser.IsChecked == true && App.EraserOnOff != 1) || (checkEraser.IsChecked == false && App.EraserOnOff != 0))
                {
                    byte eraser_onoff = 0;
                    if (checkEraser.IsChecked == true)
                        eraser_onoff = 1;
                    err = App.SetEraserByType(1, eraser_onoff);
                    if (err != TPPenCtrlAPI.DLL_SUCCEEDED)
                    {
                        SetPanelError(1);
                        return;
                    }
                    // App.EraserOnOff is updated only after the DLL accepts the new value.
                    App.EraserOnOff = eraser_onoff;
                }
            }
            // Reached only when the DLL calls succeeded or the eraser call was skipped; the mode
            // goes to the stored settings and to App.MyPanelInputMode.
            App.LocalSetting.InputMode = App.MyPanelInputMode = mode;
            LocalSettingsHelper.Serialize(App.LocalSetting);
            // Written even when the eraser checkbox was disabled, using whatever App.EraserOnOff
            // holds.
            IniFileHelper.SetIniString(App.MyDocumentFolder + "\\TPPenUT.ini", "Eraser", "onoff", App.EraserOnOff.ToString());

            Keyboard.ClearFocus();
        }

        private void applyBtn_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();

            set_panel();
        }

        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();

            // Closes even after an error, because set_panel has already shown its modal error
            // dialog by then.
            set_panel();
            Close();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                e.Handled = true;
            }
        }

        private void checkEraser_Click(object sender, RoutedEventArgs e)
        {
            applyBtn.IsEnabled = true;
        }
    }
}
