/*
 * Dialog for the pen driver's wide board (tiled multi-display) mode. Window_Loaded reads the saved
 * mode from the DLL and shows it in the checkbox and the display-count list, where index 0 stands
 * for two displays; initMode records that state. configBtn switches tiling on in the DLL at once
 * and opens WideBoardSet, setting bSetWMode so that cancel can roll the change back. Apply and OK
 * set and save the chosen mode and clear that mark. OK and configure also recompute App.MyPer from
 * the primary screen width and DPI.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TPPenUT
{
    /// <summary>
    /// OpeSet.xaml の相互作用ロジック
    /// </summary>
    public partial class OpeSet : Window
    {
        /// <summary>
        /// Tiling flag (0 or 1) from the last load or save, which cancel uses as the state to
        /// return to.
        /// </summary>
        private uint initMode;
        /// <summary>
        /// True after configBtn has changed the DLL mode without saving; UpdateDisplaySetting
        /// clears it.
        /// </summary>
        private bool bSetWMode = false;

        /// <summary>
        /// Checkbox minimum size supplied by the opener; Window_Loaded applies it again when
        /// App.MyPer is not 1.
        /// </summary>
        public double MySize;

        public OpeSet()
        {
            InitializeComponent();

            if (App.MyPer != 1)
            {
                checkBoxWmode.MinWidth = checkBoxWmode.MinHeight = MySize;
                // Each border side is divided by App.MyPer, e.g. a 3-unit border at MyPer 1.5
                // becomes 2.
                Thickness MyThi = new Thickness(this.BorderThickness.Left / App.MyPer, this.BorderThickness.Top / App.MyPer, this.BorderThickness.Right / App.MyPer, this.BorderThickness.Bottom / App.MyPer);
                this.BorderThickness = MyThi;
            }
            DPIUtil.AdjustForDPI(this);
        }

        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();

            // Rolls back what configBtn pushed without saving: tiling off when the last loaded or
            // saved state was off, else the saved setting with its display count.
            if ((this.bSetWMode == true) && (this.initMode == 0))
            {

                TPPenCtrlAPI.PenIODllSetWideBoardMode(0, 0);
            }
            else if (this.bSetWMode == true)
            {
                TPPenCtrlAPI.PenIODllLoadWideBoardModeSetting();
            }

            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
                DragMove();

        }

        private void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            configBtn.IsEnabled = true;
            connectnum.IsEnabled = true;
            connectnum.Opacity = 1;
        }

        private void checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            configBtn.IsEnabled = false;
            connectnum.IsEnabled = false;
            connectnum.Opacity = 0.2;
        }

        private void UpdateDisplaySetting()
        {
            UInt32 isTiled;
            UInt32 numDisplays;

            if (checkBoxWmode.IsChecked == true)
            {
                isTiled = 1;
                int numOfDisplay = connectnum.SelectedIndex;
                if (numOfDisplay < 0)
                    numOfDisplay = 0;
                // Index 0 maps to two displays and index 1 to three; no selection (-1) is clamped
                // to index 0, giving two.
                numDisplays = (UInt32)numOfDisplay + 2;
            }
            else
            {
                isTiled = 0;
                numDisplays = 0;
            }
            // The mode is set first and then persisted, and initMode follows, so a later cancel
            // treats this as the baseline.
            TPPenCtrlAPI.PenIODllSetWideBoardMode(isTiled, numDisplays);
            TPPenCtrlAPI.PenIODllSaveWideBoardModeSetting();

            this.initMode = isTiled;

            this.bSetWMode = false;
        }

        private void applyBtn_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();

            UpdateDisplaySetting();

            // Stays disabled until a selection change, a checkbox click or configure enables it
            // again.
            applyBtn.IsEnabled = false;
        }

        private void AdjustWideDPI()
        {
            App.MyDPI = App.GetNowDPI();

            // At a DPI scale of exactly 1, App.MyPer is left as it was.
            if (App.MyDPI != 1)
            {
                double tempWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;

                if (checkBoxWmode.IsChecked == true)
                {
                    int numOfDisplay = connectnum.SelectedIndex;
                    if (numOfDisplay < 0)
                        numOfDisplay = 0;
                    numOfDisplay += 2;
                    tempWidth /= numOfDisplay;
                }
                // With tiling, the primary width is split per display: 5760 across 3 displays
                // gives 1920, so MyPer equals MyDPI. Without tiling, a 1280-wide screen at DPI
                // 1.25 gives 1920/1280*1.25 = 1.875.
                App.MyPer = 1920 / tempWidth * App.MyDPI;
            }
            // Runs whether or not MyPer was recomputed.
            UTExec.UTchange(254);
        }

        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();

            UpdateDisplaySetting();

            AdjustWideDPI();

            Close();
        }

        private void configBtn_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();

            int numOfDisplay = connectnum.SelectedIndex;
            if (numOfDisplay < 0)
                numOfDisplay = 0;
            numOfDisplay += 2;

            // Tiling is switched on in the DLL before WideBoardSet opens, and bSetWMode records
            // that this is not yet saved.
            TPPenCtrlAPI.PenIODllSetWideBoardMode(1, (uint)numOfDisplay);
            this.bSetWMode = true;

            WideBoardSet set = new WideBoardSet();
            set.m_iDisplayNum = numOfDisplay;
            set.ShowDialog();
            TPPenCtrlAPI.SetDisplayInfo();

            AdjustWideDPI();
            applyBtn.IsEnabled = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.MyPer != 1)
                checkBoxWmode.MinWidth = checkBoxWmode.MinHeight = MySize;
            OpeTitle.Text = Properties.Resources.OpeTitle;

            TPPenCtrlAPI.PenIODllLoadWideBoardModeSetting();

            uint isTiled = 0;
            uint numDisplays = 0;

            TPPenCtrlAPI.PenIODllGetWideBoardMode(ref isTiled, ref numDisplays);

            if (isTiled == 0)
            {
                checkBoxWmode.IsChecked = false;
                configBtn.IsEnabled = false;
                connectnum.IsEnabled = false;
                connectnum.Opacity = 0.2;
            }
            else
            {
                checkBoxWmode.IsChecked = true;
                configBtn.IsEnabled = true;
                connectnum.IsEnabled = true;
                connectnum.Opacity = 1;
                // Reverses the +2 mapping, so four displays selects index 2.
                connectnum.SelectedIndex = (int)numDisplays - 2;
            }
            this.initMode = isTiled;

            // Subscribed only after the initial selection is set, so loading the saved value does
            // not enable Apply.
            connectnum.SelectionChanged += connectnum_SelectionChanged;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Marks Alt+F4 as handled, so that key combination does not close the dialog.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                e.Handled = true;
            }
        }

        private void connectnum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            applyBtn.IsEnabled = true;
        }

        private void checkBoxWmode_Click(object sender, RoutedEventArgs e)
        {
            applyBtn.IsEnabled = true;
        }
    }
}
