/*
 * Implements the per-pen settings window. Window_Loaded builds one MainPenButton for each
 * registered slot in myParams.PenParamList, plus a new-registration button when a slot is free,
 * and selectTab then fills the base, pressure, switch and pointer tabs for the pen chosen by
 * SelectIndex. Pen values are read through TPPenCtrlAPI the first time a pen is shown and cached
 * in its PenParam. The pen's own copies (readPSI, readPressure, QueryPenSW, iniParam) are kept
 * apart from working copies (writePSI, writePressure, EditPenSW, the controls and the detail
 * fields). IsDataChanged compares the two sides, and applyToPen writes LED, pressure and switch
 * settings to the pen before saving every pen's iniParam to the INI file. A one-second timer
 * refreshes connection, battery and signal icons, and a 20 ms timer polls pen pressure only while
 * tab 1 is shown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Drawing.Imaging;

namespace TPPenUT
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Slot index into myParams.PenParamList of the pen being edited. Any value above 8 means
        /// the new-registration button is selected; MainPenButton_Click uses 9 for that.
        /// Window_Loaded reads it, so a caller sets it before the window loads.
        /// </summary>
        public int SelectIndex = 0;
        /// <summary>
        /// Position of the selected pen's button in PenButtons, taken from Index2Pen. It differs
        /// from SelectIndex when empty slots come before the pen.
        /// </summary>
        private int SelectPen;
        /// <summary>
        /// Which of the four pen switches the switch tab is editing. 0, 1 and 2 pick the first
        /// three, and any other value picks the fourth. selectTab and displayBaseTab reset it to 2.
        /// </summary>
        private int SelectSw = 2;  //面シフトでOFF
        /// <summary>
        /// Shared pen parameters. Every method here indexes PenParamList by SelectIndex or by a
        /// loop slot, so this must be assigned before Window_Loaded runs.
        /// </summary>
        public PointerParams myParams;

        /// <summary>
        /// Buttons in display order. Registered pens are packed without gaps, so a slot's button
        /// sits at Index2Pen(slot), and the new-registration button, if any, sits at NewButton.
        /// </summary>
        private MainPenButton[] PenButtons;
        /// <summary>
        /// Status timer. It ticks every second from Window_Loaded until allTimerStop runs, and it
        /// is paused while pairing or removing a pen.
        /// </summary>
        private DispatcherTimer mTimer;
        /// <summary>
        /// Pressure poll timer. It is created stopped and only runs while tabControl shows tab 1.
        /// </summary>
        private DispatcherTimer pressTimer;
        /// <summary>
        /// Pointer colour chosen on the pointer tab, 0 to 9, matching Elipse1 to Elipse10. It
        /// reaches iniParam.color only through InputToWork.
        /// </summary>
        private int SelectColor = 0;
        /// <summary>
        /// Pointer form chosen on the pointer tab: 0 is rectF1 and every other value is rectF2.
        /// </summary>
        private int SelectForm = 0;
        /// <summary>
        /// PenButtons index of the new-registration button, or -1 once Window_Loaded finds no free
        /// slot. The status tick tests for -1 before using it; setSelectRectangle only uses it when
        /// SelectIndex is above 8 or NewButton is above 0.
        /// </summary>
        private int NewButton = 0;

        //詳細設定
        private int speed;
        /// <summary>
        /// Together with speed above, these are working copies of the pen's detail settings.
        /// selectTab loads them from iniParam, PtDetails edits them, IsDataChanged compares them,
        /// and applyToPen writes them back only after every pen write succeeds.
        /// </summary>
        private int threshold;
        private int starttime;
        private int centering;

        /// <summary>
        /// Only builds the XAML tree. Everything that needs myParams or SelectIndex waits for
        /// Window_Loaded.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stops whichever timers are running, so no tick touches myParams or the controls after
        /// the window closes. Both timers are created in Window_Loaded, so this needs that method
        /// to have run first.
        /// </summary>
        private void allTimerStop()
        {
            if (mTimer.IsEnabled)
            {
                mTimer.Stop();
            }
            if (pressTimer.IsEnabled)
            {
                pressTimer.Stop();
            }
        }

        // Index値の変換
        private int Index2Pen(int index)
        {
            // Converts a slot index into its button position by counting the registered slots
            // (nonzero ID) before it; the slot's own ID is not checked. Example: IDs {A, 0, B, C}
            // with index 3 counts A and B, giving 2. An index at or past ST_MAX_PEN is returned
            // unchanged.
            int i;
            int ii;

            if (index < PointerParams.ST_MAX_PEN)
            {
                // i and ii both start at 0, and the loop breaks on reaching index, so only slots
                // before it are counted.
                for (i = ii = 0; i < PointerParams.ST_MAX_PEN; i++)
                {
                    if (i == index)
                    {
                        break;
                    }
                    else if (myParams.PenParamList[i].ID != 0)
                    {
                        ii++;
                    }
                }
                return ii;
            }
            else
            {
                return index;
            }
        }

        /// <summary>
        /// Builds all window state in a fixed order: SelectPen, the pen buttons, the
        /// new-registration button, the DPI and scale styles, then the selection marks, the tab
        /// contents and the timers. setSelectRectangle and selectTab index PenButtons, so they must
        /// come after the button loop.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // When App.MyPer is not 1, the main panel is placed 10 units from the top.
            if (App.MyPer != 1)
            {
                SettingMain.Top = 10;
            }

            // Button position of the initial pen. It can be computed before the buttons exist
            // because it only reads myParams.
            SelectPen = Index2Pen(SelectIndex);


            PenButtons = new MainPenButton[PointerParams.ST_MAX_PEN];
            // skip stays true only if no slot is free. A single empty slot clears it, which adds
            // the new-registration button after the loop.
            bool skip = true;
            MainPenButton p;

            int i;
            NewButton = 0;

            // Each registered slot gets a button and empty slots add nothing, so button positions
            // run from 0 without gaps, counted by NewButton.
            for (i = 0; i < PointerParams.ST_MAX_PEN; i++)
            {
                if (myParams.PenParamList[i].ID == 0)
                {
                    skip = false;
                    continue;
                }
                p = new MainPenButton();
                // DataContext holds the 1-based pen number; MainPenButton_Click subtracts 1 from
                // it to get the slot back as SelectIndex.
                p.DataContext = i + 1;
                p.label.Content = Properties.Resources.MainB_Pen + (i + 1);

                // For the ru UI culture, the state label is moved 20 units left and widened by 10.
                if (Thread.CurrentThread.CurrentUICulture.ToString().Equals("ru"))
                {
                    p.PenState.Margin = new Thickness(p.PenState.Margin.Left-20, p.PenState.Margin.Top, p.PenState.Margin.Right, p.PenState.Margin.Bottom);
                    p.PenState.Width += 10;
                }

                // Always true here, because empty slots already continued above.
                if (myParams.PenParamList[i].ID != 0)
                {
                    // Below App.myType 7 the pen image is disabled. Otherwise it is drawn at full
                    // opacity from the slot's stored colour, form and custom values.
                    if (App.myType < 7)
                    {
                        p.imagePen.IsEnabled = false;
                    }
                    else
                    {
                        FillImage.GetPointImage(p.imagePen, myParams.PenParamList[i].iniParam.color, myParams.PenParamList[i].iniParam.form, myParams.PenParamList[i].iniParam.custom, 1);
                    }
                    byte ver = 0, rssi = 0;
                    // Reads the pen's link state once at load. A nonzero rssi hides the state
                    // label, and zero shows the not-connected text. A visible PenState is later
                    // read as not connected by displayBaseTab, selectTab and applyToPen. If the
                    // call fails, the label is left as the control defines it until the status
                    // timer updates it.
                    uint ret = TPPenCtrlAPI.PenIODllGetPenStatus(i, 0, ref ver, ref rssi);
                    if (ret == TPPenCtrlAPI.DLL_SUCCEEDED)
                    {
                        if (rssi != 0)
                        {
                            p.PenState.Opacity = 0;
                        }
                        else
                        {
                            p.PenState.Content = Properties.Resources.MainB_NotConnect;
                            p.PenState.Opacity = 1;
                        }
                    }
                }
                // Battery and signal icons stay hidden until a status tick finds the pen awake.
                p.imageBattery.Opacity = 0;
                p.imageRSSI.Opacity = 0;
                p.Click += new RoutedEventHandler(MainPenButton_Click);
                ButtonStack.Children.Add(p);

                // MyNumber records the button's position; MainPenButton_Click compares it with
                // NewButton to recognise the new-registration button.
                p.MyNumber = NewButton;
                PenButtons[NewButton] = p;
                NewButton++;

            }
            // Adds the new-registration button at position NewButton, one past the last pen. Its
            // separator line is hidden below because it is the last button in the stack.
            if (!skip)
            {
                //新規登録
                p = new MainPenButton();
                // This DataContext is not read back for this button; MainPenButton_Click sets
                // SelectIndex to 9 for it instead.
                p.DataContext = NewButton + 1;
                // label is hidden and label2 is shown. A fully shown label2 is how the status tick
                // recognises this button.
                p.label.Opacity = 0;
                p.label2.Opacity = 1;
                p.PenState.Opacity = 0;
                p.Click += new RoutedEventHandler(MainPenButton_Click);
                ButtonStack.Children.Add(p);

                p.MyNumber = NewButton;
                PenButtons[NewButton] = p;

                // Bit 0 of App.MySystemStatus must be set for new pairing to be allowed.
                // Otherwise the button is greyed out and disabled, and the timer rechecks it every
                // second.
                if ((App.MySystemStatus & 0x1) == 0)
                {
                    //制限中
                    SolidColorBrush colorBrush = new SolidColorBrush(Color.FromArgb(255, 90, 90, 90));
                    p.label2.Foreground = colorBrush;
                    p.IsEnabled = false;
                }

                //newreg line
                PenButtons[NewButton].PenButtonLine.Opacity = 0;
                PenButtons[NewButton].PenButtonLine.IsEnabled = false;
            }
            else
            {
                //システムの空きペン数と一致
                //NewButton line
                PenButtons[NewButton-1].PenButtonLine.Opacity = 0;
                // In this branch every slot holds a pen, so NewButton equals ST_MAX_PEN and
                // NewButton-1 is the last pen button, whose separator is hidden. NewButton then
                // becomes -1, so later code skips the new-registration button.
                PenButtons[NewButton-1].PenButtonLine.IsEnabled = false;

                NewButton = -1;
            }

            // Scales the window for the monitor DPI before the MyPer-dependent size and styles are
            // applied.
            DPIUtil.AdjustForDPI(this);

            // MySize is divided by App.MyPer whenever that is not 1. For example, a MyPer of 2
            // halves both dimensions.
            if (App.MyPer != 1)
            {
                MySize.Width /= App.MyPer;
                MySize.Height /= App.MyPer;
            }

            // Above MyPer 3, outlines get 2-unit strokes and the 200 styles. Above 2 and up to 3,
            // they get 2.6-unit strokes and the 150 styles. Otherwise the XAML defaults stay.
            // Slider and check box styles come from application resources, and radio button styles
            // come from the window's own resources.
            if (App.MyPer > 3)
            {
                rectF1.StrokeThickness = rectF2.StrokeThickness = Elipse1.StrokeThickness = Elipse2.StrokeThickness = Elipse3.StrokeThickness = Elipse4.StrokeThickness = Elipse5.StrokeThickness = Elipse6.StrokeThickness = Elipse7.StrokeThickness = Elipse8.StrokeThickness = Elipse9.StrokeThickness = Elipse10.StrokeThickness = 2;

                slider1.Style = (Style)Application.Current.Resources["CustomSliderStyle200"];
                slider2.Style = (Style)Application.Current.Resources["CustomSliderStyle200"];
                slider_trans.Style = (Style)Application.Current.Resources["CustomSliderStyle200"];

                radioButton1.Style = (Style)Resources["CustomRadioButton200"];
                radioButton2.Style = (Style)Resources["CustomRadioButton200"];
                radioButton3.Style = (Style)Resources["CustomRadioButton200"];
                click_check.Style = (Style)Application.Current.Resources["CustomCheckBox200"];
                angle_check.Style = (Style)Application.Current.Resources["CustomCheckBox200"];
                pendir_check.Style = (Style)Application.Current.Resources["CustomCheckBox200"];
                num_check.Style = (Style)Application.Current.Resources["CustomCheckBox200"];

                SWradioButton1.Style = (Style)Resources["CustomRadioButton200"];
                SWradioButton2.Style = (Style)Resources["CustomRadioButton200"];
                SWradioButton3.Style = (Style)Resources["CustomRadioButton200"];
                SWradioButton4.Style = (Style)Resources["CustomRadioButton200"];
                SWradioButton5.Style = (Style)Resources["CustomRadioButton200"];
                SWradioButton6.Style = (Style)Resources["CustomRadioButton200"];
                SWradioButton7.Style = (Style)Resources["CustomRadioButton200"];
                SWradioButton8.Style = (Style)Resources["CustomRadioButton200"];
                SWradioButton9.Style = (Style)Resources["CustomRadioButton200"];
                SWradioButton10.Style = (Style)Resources["CustomRadioButton200"];
                SWradioButton11.Style = (Style)Resources["CustomRadioButton200"];

                bigB.Style = (Style)Resources["CustomRadioButton200"];
                middleB.Style = (Style)Resources["CustomRadioButton200"];
                smallB.Style = (Style)Resources["CustomRadioButton200"];

            }
            else if (App.MyPer > 2)
            {
                rectF1.StrokeThickness = rectF2.StrokeThickness = Elipse1.StrokeThickness = Elipse2.StrokeThickness = Elipse3.StrokeThickness = Elipse4.StrokeThickness = Elipse5.StrokeThickness = Elipse6.StrokeThickness = Elipse7.StrokeThickness = Elipse8.StrokeThickness = Elipse9.StrokeThickness = Elipse10.StrokeThickness = 2.6;

                slider1.Style = (Style)Application.Current.Resources["CustomSliderStyle150"];
                slider2.Style = (Style)Application.Current.Resources["CustomSliderStyle150"];
                slider_trans.Style = (Style)Application.Current.Resources["CustomSliderStyle150"];

                radioButton1.Style = (Style)Resources["CustomRadioButton150"];
                radioButton2.Style = (Style)Resources["CustomRadioButton150"];
                radioButton3.Style = (Style)Resources["CustomRadioButton150"];
                click_check.Style = (Style)Application.Current.Resources["CustomCheckBox150"];
                angle_check.Style = (Style)Application.Current.Resources["CustomCheckBox150"];
                pendir_check.Style = (Style)Application.Current.Resources["CustomCheckBox150"];
                num_check.Style = (Style)Application.Current.Resources["CustomCheckBox150"];

                SWradioButton1.Style = (Style)Resources["CustomRadioButton150"];
                SWradioButton2.Style = (Style)Resources["CustomRadioButton150"];
                SWradioButton3.Style = (Style)Resources["CustomRadioButton150"];
                SWradioButton4.Style = (Style)Resources["CustomRadioButton150"];
                SWradioButton5.Style = (Style)Resources["CustomRadioButton150"];
                SWradioButton6.Style = (Style)Resources["CustomRadioButton150"];
                SWradioButton7.Style = (Style)Resources["CustomRadioButton150"];
                SWradioButton8.Style = (Style)Resources["CustomRadioButton150"];
                SWradioButton9.Style = (Style)Resources["CustomRadioButton150"];
                SWradioButton10.Style = (Style)Resources["CustomRadioButton150"];
                SWradioButton11.Style = (Style)Resources["CustomRadioButton150"];

                bigB.Style = (Style)Resources["CustomRadioButton150"];
                middleB.Style = (Style)Resources["CustomRadioButton150"];
                smallB.Style = (Style)Resources["CustomRadioButton150"];

            }

            // Draws the selection marks, which needs PenButtons filled by the loop above.
            setSelectRectangle();

            // sw1Button to sw3Button carry 0 to 2. Each SWradioButton carries the function code
            // that SWradioButton_Checked writes into EditPenSW and GetSwName names. The radio
            // order therefore differs from the code order: SWradioButton2 is code 3 and
            // SWradioButton7 is code 9, matching the cases in displaySWTab.
            sw1Button.DataContext = 0;
            sw2Button.DataContext = 1;
            sw3Button.DataContext = 2;
            SWradioButton1.DataContext = 0;
            SWradioButton2.DataContext = 3;
            SWradioButton3.DataContext = 2;
            SWradioButton4.DataContext = 4;
            SWradioButton5.DataContext = 5;
            SWradioButton6.DataContext = 6;
            SWradioButton7.DataContext = 9;
            SWradioButton8.DataContext = 10;
            SWradioButton9.DataContext = 7;
            SWradioButton10.DataContext = 8;
            SWradioButton11.DataContext = 32;

            // Fills every tab for SelectIndex, reading from the pen wherever a cache is still
            // unread.
            selectTab();

            //タイマー設定
            mTimer = new DispatcherTimer();
            // Status refresh every 1000 ms, started here. It is stopped by allTimerStop and paused
            // while pairing or removing a pen.
            mTimer.Interval = TimeSpan.FromMilliseconds(1000);
            mTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            mTimer.Start();

            //タイマー設定(筆圧)
            pressTimer = new DispatcherTimer();
            // Pressure polling every 20 ms. It is not started here; tabControl_SelectionChanged
            // starts it when tab 1 is shown.
            pressTimer.Interval = TimeSpan.FromMilliseconds(20);
            pressTimer.Tick += new EventHandler(pressTimer_Tick);

            //for picture
            slider1.ValueChanged += slider1_ValueChanged;
            // These handlers are attached after the first selectTab, so the slider and tab values
            // set during load do not run them. On later pen clicks they can run, and selectTab
            // disables Apply after its loaders in any case.
            slider2.ValueChanged += slider2_ValueChanged;
            tabControl.SelectionChanged += tabControl_SelectionChanged;
            slider_trans.ValueChanged += slider_trans_ValueChanged;

        }

        /// <summary>
        /// Shows the pen preview facing one way or the other. IsTail 0 loads pen1.dat and any other
        /// value loads pen2.dat, both from the formImage folder under App.MyImageFolder.
        /// </summary>
        private void displayPenImage(int IsTail)
        {
            BitmapImage b = new BitmapImage();
            b.BeginInit();
            string fileName = App.MyImageFolder;
            if (IsTail == 0)
            {
                fileName += "\\formImage\\pen1.dat";
            }
            else
            {
                fileName += "\\formImage\\\\pen2.dat";
            }
            b.UriSource = new Uri(fileName);
            b.EndInit();
            image_pen.Source = b;
        }

        /// <summary>
        /// Shows the chosen colour ellipse and form rectangle, then redraws both form previews in
        /// SelectColor using the slot's custom value, so the previews follow the colour choice.
        /// </summary>
        private void PointerTabColAndForm(object col, object form)
        {
            ((Ellipse)col).Opacity = 1;
            ((Rectangle)form).Opacity = 1;
            FillImage.GetPointImage(imageF1, SelectColor, 0, myParams.PenParamList[SelectIndex].iniParam.custom, 1);
            FillImage.GetPointImage(imageF2, SelectColor, 1, myParams.PenParamList[SelectIndex].iniParam.custom, 1);
        }
        /// <summary>
        /// Maps SelectColor to its ellipse, with any value outside 1 to 9 falling to Elipse1.
        /// SelectForm 0 maps to rectF1 and anything else to rectF2. This only turns marks on;
        /// displayPointerTab and button_clicked hide the other marks first.
        /// </summary>
        private void PointerTabSelected()
        {
            object col;
            switch (SelectColor)
            {
                case 1:
                    col = Elipse2;
                    break;
                case 2:
                    col = Elipse3;
                    break;
                case 3:
                    col = Elipse4;
                    break;
                case 4:
                    col = Elipse5;
                    break;
                case 5:
                    col = Elipse6;
                    break;
                case 6:
                    col = Elipse7;
                    break;
                case 7:
                    col = Elipse8;
                    break;
                case 8:
                    col = Elipse9;
                    break;
                case 9:
                    col = Elipse10;
                    break;
                default:
                    col = Elipse1;
                    break;
            }

            object form;
            switch (SelectForm)
            {
                case 0:
                    form = rectF1;
                    break;
                default:
                    form = rectF2;
                    break;
            }

            PointerTabColAndForm(col, form);
        }


        /// <summary>
        /// Maps a 1-based number from 1 to 10 to a 0-based index, so 10 gives 9. Zero, negative
        /// values and values above 10 all give 0.
        /// </summary>
        private int setindex(int sw)
        {
            int index = 0;
            if (0 < sw && sw <= 10)
            {
                index = sw - 1;
            }
            else
            {
                index = 0;
            }
            return index;
        }


        /// <summary>
        /// Formats four version bytes as their ASCII characters joined by dots; bytes 0x31, 0x32,
        /// 0x33 and 0x34 give 1.2.3.4. The array must hold at least four bytes.
        /// </summary>
        private string verFormat(byte[] ver)
        {
            byte[] byteText = new byte[7];
            byteText[0] = ver[0];
            byteText[1] = 0x2e;   //(byte)'.';
            byteText[2] = ver[1];
            byteText[3] = 0x2e;
            byteText[4] = ver[2];
            byteText[5] = 0x2e;
            byteText[6] = ver[3];

            return System.Text.Encoding.ASCII.GetString(byteText);
        }

        /// <summary>
        /// Sets up the base tab for the current choice. For the new-registration choice, PairBtn
        /// becomes the pair action (DataContext 0, read by PairBtn_Click) and the pen details are
        /// hidden. For a pen, it becomes the remove action (DataContext 1) and shows the ID,
        /// version and LED options.
        /// </summary>
        private void displayBaseTab()
        {
            if (SelectIndex > 8)
            {
                PairBtn.Content = Properties.Resources.BTab_PairBtnR;
                PairBtn.DataContext = 0;    //pairing
                PenLabelBASE.Opacity = 0;
                tagVer.Opacity = 0;
                tagID.Opacity = 0;
                TagLED.Opacity = 0;
                ValVer.Opacity = 0;
                ValId.Opacity = 0;
                radioButton1.Opacity = 0;
                radioButton1.IsEnabled = false;
                radioButton2.Opacity = 0;
                radioButton2.IsEnabled = false;
                radioButton3.Opacity = 0;
                radioButton3.IsEnabled = false;
                PenLineBASE.Opacity = 0;
                LEDLineBASE.Opacity = 0;
            }
            else
            {
                PairBtn.Content = Properties.Resources.BTab_PairBtnU;
                PairBtn.DataContext = 1;    //remove
                PenLabelBASE.Opacity = 1;
                PenLabelBASE.Content = Properties.Resources.BTab_PenNum + (SelectIndex + 1);
                tagVer.Opacity = 1;
                tagID.Opacity = 1;
                TagLED.Opacity = 1;
                ValVer.Opacity = 1;
                ValId.Opacity = 1;
                radioButton1.Opacity = 1;
                radioButton1.IsEnabled = true;
                radioButton2.Opacity = 1;
                radioButton2.IsEnabled = true;
                radioButton3.Opacity = 1;
                radioButton3.IsEnabled = true;
                PenLineBASE.Opacity = 1;
                LEDLineBASE.Opacity = 1;

                // The firmware version is fetched only while the cached string is empty. The
                // result is kept only when byte 0 is an ASCII digit and neither byte 0 nor byte 3
                // is 0x15. A failed or rejected read leaves Version empty, so the next display
                // tries again.
                if (myParams.PenParamList[SelectIndex].Version.Length <= 0)
                {
                    byte[] ver = new byte[4];
                    Array.Clear(ver, 0, 4);
                    if (UInt32.Parse(TPPenCtrlAPI.DLL_SUCCEEDED.ToString()) == TPPenCtrlAPI.PenIODllGETFIRMINFO(-1, (uint)myParams.PenParamList[SelectIndex].ID, 1, ver, 0x4))
                    {
                        if (ver[0] != 0x15 && ver[3] != 0x15 && ver[0] >= 0x30 && ver[0] <= 0x39)
                        {
                            myParams.PenParamList[SelectIndex].Version = verFormat(ver);
                        }
                    }
                }
                // Below App.myType 7, the LED choice is hidden and all three radios are unchecked.
                // This later makes SetLedSettings skip the LED write and keeps IsDataChanged from
                // seeing an LED change.
                if (App.myType < 7)
                {
                    TagLED.Opacity = 0;
                    radioButton1.Opacity = 0;
                    radioButton1.IsEnabled = false;
                    radioButton1.IsChecked = false;
                    radioButton2.Opacity = 0;
                    radioButton2.IsEnabled = false;
                    radioButton2.IsChecked = false;
                    radioButton3.Opacity = 0;
                    radioButton3.IsEnabled = false;
                    radioButton3.IsChecked = false;
                    LEDLineBASE.Opacity = 0;
                }
                else
                {
                    // LEDCtrlType below 0 marks the LED state as unread. It is then read from the
                    // pen, and on failure it defaults to SETTING and RED. When already cached and
                    // the pen has no low-battery notice, it is read again, and a changed control
                    // type is stored both in the cache and in the pen's INI section. With a
                    // low-battery notice, the cached value is kept.
                    sbyte LEDControl = -1;
                    sbyte LEDColor = -1;
                    if (myParams.PenParamList[SelectIndex].iniParam.LEDCtrlType < 0)
                    {
                        if (TPPenCtrlAPI.PenIODllGetLEDControl(-1, (uint)myParams.PenParamList[SelectIndex].ID, ref LEDControl, ref LEDColor) == TPPenCtrlAPI.DLL_SUCCEEDED)
                        {
                            myParams.PenParamList[SelectIndex].iniParam.LEDCtrlType = LEDControl;
                            myParams.PenParamList[SelectIndex].iniParam.LEDColorType = LEDColor;
                        }
                        else
                        {
                            myParams.PenParamList[SelectIndex].iniParam.LEDCtrlType = LedMask.SETTING;
                            myParams.PenParamList[SelectIndex].iniParam.LEDColorType = LedMask.RED;
                        }
                    }
                    else if (!myParams.PenParamList[SelectIndex].IsLowBattNotify)
                    {

                        if (TPPenCtrlAPI.PenIODllGetLEDControl(-1, (uint)myParams.PenParamList[SelectIndex].ID, ref LEDControl, ref LEDColor) == TPPenCtrlAPI.DLL_SUCCEEDED)
                        {
                            if (myParams.PenParamList[SelectIndex].iniParam.LEDCtrlType != LEDControl)
                            {
                                myParams.PenParamList[SelectIndex].iniParam.LEDCtrlType = LEDControl;
                                myParams.PenParamList[SelectIndex].iniParam.LEDColorType = LEDColor;
                                String ValueString = App.MyDocumentFolder + "\\TPPenUT.ini";
                                // The section name is 0x followed by the ID as six uppercase hex
                                // digits; ID 0x1A2B gives 0x001A2B. SaveInifile uses the same
                                // form.
                                String SectionString = "0x" + myParams.PenParamList[SelectIndex].ID.ToString("X6");
                                IniFileHelper.SetIniString(ValueString, SectionString, "LEDCtrlType", LEDControl.ToString());
                                IniFileHelper.SetIniString(ValueString, SectionString, "LEDColorType", LEDColor.ToString());
                            }
                        }
                    }
                    // The radios follow the cached control type: ALWAYS checks radioButton3, LIGHT
                    // checks radioButton1, and anything else checks radioButton2.
                    LEDControl = (sbyte)myParams.PenParamList[SelectIndex].iniParam.LEDCtrlType;
                    LEDColor = (sbyte)myParams.PenParamList[SelectIndex].iniParam.LEDColorType;
                    switch (LEDControl)
                    {
                        case LedMask.ALWAYS:
                            radioButton3.IsChecked = true;
                            break;
                        case LedMask.LIGHT:
                            radioButton1.IsChecked = true;
                            break;
                        default: //NONE or SETTING or unknown
                            //ペンLEDの設定画面の初期値は「設定中のみ点灯」。
                            radioButton2.IsChecked = true;
                            break;
                    }
                }
                // The ID is shown as six uppercase hex digits.
                ValId.Text = myParams.PenParamList[SelectIndex].ID.ToString("X6");
                ValVer.Text = myParams.PenParamList[SelectIndex].Version;

                // A visible state label means the pen is not connected. The details are hidden
                // again, and PairBtn stays available for removing the pen.
                if (PenButtons[Index2Pen(SelectIndex)].PenState.Opacity > 0)
                {
                    PenLabelBASE.Opacity = 0;
                    tagVer.Opacity = 0;
                    tagID.Opacity = 0;
                    TagLED.Opacity = 0;
                    ValVer.Opacity = 0;
                    ValId.Opacity = 0;
                    radioButton1.Opacity = 0;
                    radioButton1.IsEnabled = false;
                    radioButton2.Opacity = 0;
                    radioButton2.IsEnabled = false;
                    radioButton3.Opacity = 0;
                    radioButton3.IsEnabled = false;
                    PenLineBASE.Opacity = 0;
                    LEDLineBASE.Opacity = 0;
                }
            }
            // The pressure tab title uses the same 1-based pen number as the pen buttons.
            PenLabelPSI.Content = Properties.Resources.MainB_Pen + (SelectIndex + 1);

            // Switch editing restarts on index 2 and the marks are redrawn. The fourth switch
            // label is shown here, and selectTab hides it again afterwards when App.myType is
            // below 7.
            SelectSw = 2;
            displaySelectSw();

            sw4Button.labelSW.Opacity = 1;
        }

        /// <summary>
        /// Returns the localized name of a switch function code. Codes 0, 2 to 10 and 32 have
        /// names; any other code, including the -1 used for unread switches, yields an empty
        /// string.
        /// </summary>
        private string GetSwName(int sw)
        {
            string s = "";
            switch (sw)
            {
                case 0:
                    s = Properties.Resources.SWTab_Dis;
                    break;
                case 10:
                    s = Properties.Resources.SWTab_Eraser;
                    break;
                case 2:
                    s = Properties.Resources.SWTab_MRClick;
                    break;
                case 3:
                    s = Properties.Resources.SWTab_Undo;
                    break;
                case 4:
                    s = Properties.Resources.SWTab_Redo;
                    break;
                case 5:
                    s = Properties.Resources.SWTab_Prev;
                    break;
                case 6:
                    s = Properties.Resources.SWTab_Next;
                    break;
                case 7:
                    s = Properties.Resources.SWTab_UP;
                    break;
                case 8:
                    s = Properties.Resources.SWTab_Down;
                    break;
                case 9:
                    s = Properties.Resources.SWTab_PenSoft;
                    break;
                case 32:
                    s = Properties.Resources.SWTab_Pointer;
                    break;
            }
            return s;
        }

        /// <summary>
        /// Fills the pressure tab. A readPSI[0] of 0xFF marks the cached block as unread, and only
        /// then are the pressure flag and the block read from the pen. The flag is byte 0 of a
        /// 4-byte read, with nonzero meaning enabled, and it seeds both readPressure and
        /// writePressure.
        /// </summary>
        private void displayPSITab()
        {
            if (myParams.PenParamList[SelectIndex].readPSI[0] == 0xFF)
            {
                byte[] res = new byte[4];

                if (TPPenCtrlAPI.DLL_SUCCEEDED == GetPressureValid(res))
                {
                    myParams.PenParamList[SelectIndex].readPressure = Convert.ToBoolean(res[0]);
                    myParams.PenParamList[SelectIndex].writePressure = myParams.PenParamList[SelectIndex].readPressure;
                }

                if (TPPenCtrlAPI.PenIODllGETPEN(-1, (uint)myParams.PenParamList[SelectIndex].ID, 2, myParams.PenParamList[SelectIndex].readPSI, PenParam.PSIsize) == TPPenCtrlAPI.DLL_SUCCEEDED)
                {
                    // A block is accepted only if its first byte is 0x08. It is then copied into
                    // writePSI, so edits start from the pen's values. Any other first byte is set
                    // back to 0xFF, so the next display reads again.
                    if (myParams.PenParamList[SelectIndex].readPSI[0] != 0x08)
                    {
                        myParams.PenParamList[SelectIndex].readPSI[0] = 0xFF;
                    }
                    else
                    {
                        Array.Copy(myParams.PenParamList[SelectIndex].readPSI, myParams.PenParamList[SelectIndex].writePSI, PenParam.PSIsize);
                    }
                }
            }

            // With a valid block, the threshold is bytes 3 and 4 and the saturation is bytes 13
            // and 14, each big-endian; 0x01 and 0x2C give 300. The sliders, marker lines and grey
            // bar then move to these values.
            if (myParams.PenParamList[SelectIndex].readPSI[0] != 0xFF)
            {
                int th = myParams.PenParamList[SelectIndex].readPSI[3];
                th = th << 8 | myParams.PenParamList[SelectIndex].readPSI[4];
                int sat = myParams.PenParamList[SelectIndex].readPSI[13];
                sat = sat << 8 | myParams.PenParamList[SelectIndex].readPSI[14];

                AdjustPSIstate(th, sat, true);

                AdjustPressValidState(myParams.PenParamList[SelectIndex].readPressure);
            }
        }
        /// <summary>
        /// Highlights the switch being edited: its SelectedSw mark is shown and its RectSw frame
        /// hidden, while the other three show only the frame. SelectSw values other than 0, 1 and 2
        /// select the fourth.
        /// </summary>
        private void displaySelectSw()
        {
            if (SelectSw == 0)
            {
                sw1Button.SelectedSw.Opacity = 1;
                sw2Button.SelectedSw.Opacity = 0;
                sw3Button.SelectedSw.Opacity = 0;
                sw4Button.SelectedSw.Opacity = 0;
                sw1Button.RectSw.Opacity = 0;
                sw2Button.RectSw.Opacity = 1;
                sw3Button.RectSw.Opacity = 1;
                sw4Button.RectSw.Opacity = 1;
            }
            else if (SelectSw == 1)
            {
                sw1Button.SelectedSw.Opacity = 0;
                sw2Button.SelectedSw.Opacity = 1;
                sw3Button.SelectedSw.Opacity = 0;
                sw4Button.SelectedSw.Opacity = 0;
                sw1Button.RectSw.Opacity = 1;
                sw2Button.RectSw.Opacity = 0;
                sw3Button.RectSw.Opacity = 1;
                sw4Button.RectSw.Opacity = 1;
            }
            else if (SelectSw == 2)
            {
                sw1Button.SelectedSw.Opacity = 0;
                sw2Button.SelectedSw.Opacity = 0;
                sw3Button.SelectedSw.Opacity = 1;
                sw4Button.SelectedSw.Opacity = 0;
                sw1Button.RectSw.Opacity = 1;
                sw2Button.RectSw.Opacity = 1;
                sw3Button.RectSw.Opacity = 0;
                sw4Button.RectSw.Opacity = 1;
            }
            else
            {
                sw1Button.SelectedSw.Opacity = 0;
                sw2Button.SelectedSw.Opacity = 0;
                sw3Button.SelectedSw.Opacity = 0;
                sw4Button.SelectedSw.Opacity = 1;
                sw1Button.RectSw.Opacity = 1;
                sw2Button.RectSw.Opacity = 1;
                sw3Button.RectSw.Opacity = 1;
                sw4Button.RectSw.Opacity = 0;
            }

        }

        /// <summary>
        /// Fills the switch tab for the selected pen. Below App.myType 7, the picture is replaced
        /// by an embedded image, encoded to PNG in memory and loaded with OnLoad caching, so the
        /// stream can be disposed right after.
        /// </summary>
        private void displaySWTab()
        {
            PenLabelSW.Content = Properties.Resources.MainB_Pen + (SelectIndex + 1);
            if (App.myType < 7)
            {
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                {

                    BitmapImage b = new BitmapImage();
                    b.BeginInit();
                    Properties.Resources._09_Penview2.Save(stream, ImageFormat.Png);
                    stream.Position = 0;
                    b.StreamSource = stream;
                    b.CacheOption = BitmapCacheOption.OnLoad;
                    b.EndInit();
                    image1.Source = b;
                }
            }

            byte[] sw = new byte[4];
            // QueryPenSW.sw1 below 0 means the switches are unread. A successful 4-byte read fills
            // both QueryPenSW, the pen's values, and EditPenSW, the working copy that
            // IsDataChanged compares against. On failure the method returns with labels and radios
            // left as they were.
            if (myParams.PenParamList[SelectIndex].QueryPenSW.sw1 < 0)
            {
                if (TPPenCtrlAPI.PenIODllGetPenSW(-1, (uint)myParams.PenParamList[SelectIndex].ID, ref sw, 1) == TPPenCtrlAPI.DLL_SUCCEEDED)
                {
                    myParams.PenParamList[SelectIndex].EditPenSW.sw1 = myParams.PenParamList[SelectIndex].QueryPenSW.sw1 = sw[0];
                    myParams.PenParamList[SelectIndex].EditPenSW.sw2 = myParams.PenParamList[SelectIndex].QueryPenSW.sw2 = sw[1];
                    myParams.PenParamList[SelectIndex].EditPenSW.sw3 = myParams.PenParamList[SelectIndex].QueryPenSW.sw3 = sw[2];
                    myParams.PenParamList[SelectIndex].EditPenSW.sw4 = myParams.PenParamList[SelectIndex].QueryPenSW.sw4 = sw[3];
                }
                else
                {
                    return;
                }
            }

            sw1Button.labelSW.Content = GetSwName(myParams.PenParamList[SelectIndex].EditPenSW.sw1);
            sw2Button.labelSW.Content = GetSwName(myParams.PenParamList[SelectIndex].EditPenSW.sw2);
            sw3Button.labelSW.Content = GetSwName(myParams.PenParamList[SelectIndex].EditPenSW.sw3);
            sw4Button.labelSW.Content = GetSwName(myParams.PenParamList[SelectIndex].EditPenSW.sw4);

            // All function radios are enabled first and then narrowed. The first three switches
            // cannot take the pointer code 32, and the fourth switch can only take click code 0 or
            // the pointer.
            SWradioButton1.IsEnabled = true; SWradioButton1.Opacity = 1;     //通常クリック
            SWradioButton3.IsEnabled = true; SWradioButton3.Opacity = 1;      //右クリック
            SWradioButton2.IsEnabled = true; SWradioButton2.Opacity = 1;      //元に戻す
            SWradioButton4.IsEnabled = true; SWradioButton4.Opacity = 1;      //やり直し
            SWradioButton5.IsEnabled = true; SWradioButton5.Opacity = 1;      //前のページ
            SWradioButton6.IsEnabled = true; SWradioButton6.Opacity = 1;      //次のページ
            SWradioButton9.IsEnabled = true; SWradioButton9.Opacity = 1;      //前のファイル
            SWradioButton10.IsEnabled = true; SWradioButton10.Opacity = 1;    //次のファイル
            SWradioButton7.IsEnabled = true; SWradioButton7.Opacity = 1;      //拡大
            SWradioButton8.IsEnabled = true; SWradioButton8.Opacity = 1;      //縮小
            SWradioButton11.IsEnabled = true; SWradioButton11.Opacity = 1;    //ポインタ

            // sw4 holds the code of whichever switch SelectSw names, not only the fourth.
            int sw4;
            if (SelectSw == 0)
            {
                sw4 = myParams.PenParamList[SelectIndex].EditPenSW.sw1;
                SWradioButton11.IsEnabled = false; SWradioButton11.Opacity = 0.3;    //ポインタ
            }
            else if (SelectSw == 1)
            {
                sw4 = myParams.PenParamList[SelectIndex].EditPenSW.sw2;
                SWradioButton11.IsEnabled = false; SWradioButton11.Opacity = 0.3;    //ポインタ
            }
            else if (SelectSw == 2)
            {
                sw4 = myParams.PenParamList[SelectIndex].EditPenSW.sw3;
                SWradioButton11.IsEnabled = false; SWradioButton11.Opacity = 0.3;    //ポインタ
            }
            else
            {
                sw4 = myParams.PenParamList[SelectIndex].EditPenSW.sw4;
                SWradioButton3.IsEnabled = false; SWradioButton3.Opacity = 0.3;      //右クリック
                SWradioButton2.IsEnabled = false; SWradioButton2.Opacity = 0.3;      //元に戻す
                SWradioButton4.IsEnabled = false; SWradioButton4.Opacity = 0.3;      //やり直し
                SWradioButton5.IsEnabled = false; SWradioButton5.Opacity = 0.3;      //前のページ
                SWradioButton6.IsEnabled = false; SWradioButton6.Opacity = 0.3;      //次のページ
                SWradioButton9.IsEnabled = false; SWradioButton9.Opacity = 0.3;      //前のファイル
                SWradioButton10.IsEnabled = false; SWradioButton10.Opacity = 0.3;    //次のファイル
                SWradioButton7.IsEnabled = false; SWradioButton7.Opacity = 0.3;      //拡大
                SWradioButton8.IsEnabled = false; SWradioButton8.Opacity = 0.3;      //縮小
            }


            // All radios are cleared, then the radio whose DataContext equals the code is checked;
            // code 9 checks SWradioButton7. A code with no case, such as 1, leaves none checked.
            SWradioButton1.IsChecked = SWradioButton2.IsChecked = SWradioButton3.IsChecked = SWradioButton4.IsChecked = SWradioButton5.IsChecked = SWradioButton6.IsChecked = SWradioButton7.IsChecked = SWradioButton8.IsChecked = SWradioButton9.IsChecked = SWradioButton10.IsChecked = SWradioButton11.IsChecked = false;
            switch (sw4)
            {
                case 0:
                    SWradioButton1.IsChecked = true;     //ペンアイコン
                    break;
                case 10:
                    SWradioButton8.IsChecked = true;     //縮小
                    break;

                case 2:
                    SWradioButton3.IsChecked = true;     //右クリック
                    break;
                case 3:
                    SWradioButton2.IsChecked = true;     //元に戻す
                    break;
                case 4:
                    SWradioButton4.IsChecked = true;     //やり直し
                    break;
                case 5:
                    SWradioButton5.IsChecked = true;     //前のページ
                    break;
                case 6:
                    SWradioButton6.IsChecked = true;     //次のページ
                    break;
                case 7:
                    SWradioButton9.IsChecked = true;     //前のファイル
                    break;
                case 8:
                    SWradioButton10.IsChecked = true;    //次のファイル
                    break;
                case 9:
                    SWradioButton7.IsChecked = true;     //拡大
                    break;
                case 32:
                    //面シフト
                    SWradioButton11.IsChecked = true;
                    break;
            }

            // Redraws the switch marks. Below App.myType 7, the fourth switch and the pointer
            // option are then hidden.
            displaySelectSw();
            if (App.myType < 7)
            {
                SWradioButton11.IsEnabled = false; SWradioButton11.Opacity = 0;    //ポインタ
                sw4Button.IsEnabled = false;
                sw4Button.SelectedSw.Opacity = 0;
                sw4Button.RectSw.Opacity = 0;
                sw4Button.labelSW.Opacity = 0;
                sw4Button.buttonSW.Opacity = 0;

            }
        }


        /// <summary>
        /// Loads a pointer parameter set into the pointer tab. SelectColor and SelectForm take its
        /// colour and form, all colour and form marks are cleared, and PointerTabSelected shows the
        /// chosen ones.
        /// </summary>
        private void displayPointerTab(IniParam param)
        {
            SelectColor = param.color;
            SelectForm = param.form;

            //色
            Elipse1.Opacity = 0;
            Elipse2.Opacity = 0;
            Elipse3.Opacity = 0;
            Elipse4.Opacity = 0;
            Elipse5.Opacity = 0;
            Elipse6.Opacity = 0;
            Elipse7.Opacity = 0;
            Elipse8.Opacity = 0;
            Elipse9.Opacity = 0;
            Elipse10.Opacity = 0;
            //型
            rectF1.Opacity = 0;
            rectF2.Opacity = 0;
            //画像
            displayPenImage(param.direction);
            // The preview is drawn at opacity trans/100, so a trans of 80 gives 0.8.
            FillImage.GetPointImage(image_pointer, param.color, param.form, param.custom, param.trans / 100);

            // Marks the chosen colour and form. The size choice below checks middle for scale 1,
            // small for 2 and big for any other value.
            PointerTabSelected();

            //サイズ
            if (param.scale == 1)
            {
                middleB.IsChecked = true;
            }
            else if (param.scale == 2)
            {
                smallB.IsChecked = true;
            }
            else
            {
                bigB.IsChecked = true;
            }

            //透明度
            slider_trans.Value = 100 - (param.trans);  //trans is Non-transparent setting value (0~100)
            // The slider shows transparency, the opposite of trans, so a trans of 80 sets it to
            // 20, and the text mirrors the slider.
            TransText.Text = slider_trans.Value.ToString();

            //左クリック
            click_check.IsChecked = (param.leftclick == 0) ? true : false;
            //向き
            angle_check.IsChecked = (param.rotate == 0) ? true : false;
            //ペン先方向
            pendir_check.IsChecked = (param.direction == 1) ? true : false;
            //ペン番号表示
            num_check.IsChecked = (param.displaynum == 1) ? true : false;
        }

        /// <summary>
        /// Switches the tabs to the current SelectIndex. The new-registration choice disables the
        /// pointer, switch and pressure tabs, shows the base tab, and disables Apply and OK. A pen
        /// choice loads the pressure, pointer, switch and detail values, then leaves Apply disabled
        /// until an edit and OK enabled.
        /// </summary>
        private void selectTab()
        {
            if (SelectIndex > 8)
            {
                //新規登録
                TabPointer.IsEnabled = false;
                TabSW.IsEnabled = false;
                TabPSI.IsEnabled = false;
                tabControl.SelectedIndex = 0;   //tab is Base
                applyBtn.IsEnabled = okBtn.IsEnabled = false;
            }
            else
            {
                TabPointer.IsEnabled = true;
                TabSW.IsEnabled = true;
                TabPSI.IsEnabled = true;

                displayPSITab();

                displayPointerTab(myParams.PenParamList[SelectIndex].iniParam);

                SelectSw = 2;
                displaySWTab();

                speed = myParams.PenParamList[SelectIndex].iniParam.speed;
                threshold = myParams.PenParamList[SelectIndex].iniParam.threshold;
                starttime = myParams.PenParamList[SelectIndex].iniParam.starttime;
                centering = myParams.PenParamList[SelectIndex].iniParam.centering;

                // Apply is disabled after the loaders run, so any handler they trigger that
                // enables it is undone.
                applyBtn.IsEnabled = false;
                okBtn.IsEnabled = true;
            }
            // Runs for both choices; it also resets SelectSw and redraws the switch marks.
            displayBaseTab();
            // A pen with a visible state label is not connected. Its tabs are disabled and Apply
            // and OK are greyed out, leaving only removal on the base tab.
            if (SelectIndex <= 8 && PenButtons[Index2Pen(SelectIndex)].PenState.Opacity > 0)
            {
                TabPointer.IsEnabled = false;
                TabSW.IsEnabled = false;
                TabPSI.IsEnabled = false;
                tabControl.SelectedIndex = 0;   //tab is Base
                applyBtn.IsEnabled = okBtn.IsEnabled = false;
            }

            // Below App.myType 7, the pointer tab and the fourth switch are hidden, the three
            // remaining tabs share the width, and three arrow markers are placed under them.
            if (App.myType < 7)
            {

                TabPointer.IsEnabled = false;
                TabPointer.Opacity = 0;

                SWradioButton11.IsEnabled = false;
                SWradioButton11.Opacity = 0;    //ポインタ

                sw4Button.IsEnabled = false;
                sw4Button.SelectedSw.Opacity = 0;
                sw4Button.RectSw.Opacity = 0;
                sw4Button.labelSW.Opacity = 0;
                sw4Button.buttonSW.Opacity = 0;

                TabPointer.Width = 0;
                // Each tab gets a third of the control width less 2, and TabSW takes the 2 back; a
                // width of 300 gives 98, 98 and 100.
                TabBase.Width = TabPSI.Width = TabSW.Width = tabControl.Width / 3 - 2;
                TabSW.Width += 2;
                // Each marker is a downward triangle 12 units wide with its tip at y 3, centred at
                // tabMidPoint plus half a tab. tabMidPoint advances by one TabBase width per tab,
                // so with width 98 the first marker is centred at 49 and the second at 147.
                double tabMidPoint = 0;

                Point p0 = new Point(tabMidPoint + TabBase.Width / 2 - 6, -5);
                Point p1 = new Point(tabMidPoint + TabBase.Width / 2 + 6, -5);
                Point p2 = new Point(tabMidPoint + TabBase.Width / 2, 3);
                PointCollection points = new PointCollection();
                points.Add(p0);
                points.Add(p1);
                points.Add(p2);
                basePol.Points = points;
                tabMidPoint += TabBase.Width;

                p0 = new Point(tabMidPoint + TabBase.Width / 2 - 6, -5);
                p1 = new Point(tabMidPoint + TabBase.Width / 2 + 6, -5);
                p2 = new Point(tabMidPoint + TabBase.Width / 2, 3);
                points = new PointCollection();
                points.Add(p0);
                points.Add(p1);
                points.Add(p2);
                PSIpol.Points = points;

                tabMidPoint += TabBase.Width;
                p0 = new Point(tabMidPoint + TabBase.Width / 2 - 6, -5);
                p1 = new Point(tabMidPoint + TabBase.Width / 2 + 6, -5);
                p2 = new Point(tabMidPoint + TabBase.Width / 2, 3);
                points = new PointCollection();
                points.Add(p0);
                points.Add(p1);
                points.Add(p2);
                SWpol.Points = points;

            }
            else
            {
                //ポインタ 幅設定
                double tabMidPoint = 0;

                // With the pointer tab present, four markers are placed the same way. Every step
                // uses TabBase.Width, so this assumes all four tabs share that width.
                Point p0 = new Point(tabMidPoint + TabBase.Width / 2 - 6, -5);
                Point p1 = new Point(tabMidPoint + TabBase.Width / 2 + 6, -5);
                Point p2 = new Point(tabMidPoint + TabBase.Width / 2, 3);
                PointCollection points = new PointCollection();
                points.Add(p0);
                points.Add(p1);
                points.Add(p2);
                basePol.Points = points;
                tabMidPoint += TabBase.Width;

                p0 = new Point(tabMidPoint + TabBase.Width / 2 - 6, -5);
                p1 = new Point(tabMidPoint + TabBase.Width / 2 + 6, -5);
                p2 = new Point(tabMidPoint + TabBase.Width / 2, 3);
                points = new PointCollection();
                points.Add(p0);
                points.Add(p1);
                points.Add(p2);
                PSIpol.Points = points;

                tabMidPoint += TabBase.Width;
                p0 = new Point(tabMidPoint + TabBase.Width / 2 - 6, -5);
                p1 = new Point(tabMidPoint + TabBase.Width / 2 + 6, -5);
                p2 = new Point(tabMidPoint + TabBase.Width / 2, 3);
                points = new PointCollection();
                points.Add(p0);
                points.Add(p1);
                points.Add(p2);
                SWpol.Points = points;

                tabMidPoint += TabBase.Width;
                p0 = new Point(tabMidPoint + TabBase.Width / 2 - 6, -5);
                p1 = new Point(tabMidPoint + TabBase.Width / 2 + 6, -5);
                p2 = new Point(tabMidPoint + TabBase.Width / 2, 3);
                points = new PointCollection();
                points.Add(p0);
                points.Add(p1);
                points.Add(p2);
                TABpol.Points = points;

            }


        }

        /// <summary>
        /// Once a second, updates each paired pen's button from the cached wake, voltage and RSSI
        /// values. A pen that is not awake shows the not-connected label. The tick also greys out
        /// or re-enables the new-registration button as bit 0 of App.MySystemStatus changes.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Reads the per-slot state cached in PenParamList, not the pen itself. bRSSI is
            // reinterpreted as signed before being passed on.
            byte wake = 0;
            sbyte RSSI = 0;
            byte voltage = 0;
            MainPenButton p;
            for (int i = 0; i < PointerParams.ST_MAX_PEN; i++)
            {
                if (myParams.PenParamList[i].ID != 0)
                {

                    wake = myParams.PenParamList[i].bWake;
                    voltage = myParams.PenParamList[i].bVoltage;
                    RSSI = (sbyte)myParams.PenParamList[i].bRSSI;

                    // Maps the slot to its button position, since the buttons have no gaps.
                    int PenIndex = Index2Pen(i);
                    p = PenButtons[PenIndex];
                    if (wake == 0)
                    {
                        p.imagePen.Opacity = 1;
                        p.imageBattery.Opacity = 0;
                        p.imageRSSI.Opacity = 0;
                        p.PenState.Opacity = 1;
                    }
                    else
                    {

                        //引数に渡したimageに対してBindingしたため画像ファイルを再読み込みしない仕様に変更。
                        FillImage.GetStateImage(p.imageBattery, voltage, p.imageRSSI, RSSI);

                        p.imagePen.Opacity = 1;
                        p.imageBattery.Opacity = 1;
                        p.imageRSSI.Opacity = 1;
                        p.PenState.Opacity = 0;
                    }
                }
            }
            // A NewButton of -1 skips this check. The brush and enabled state are only changed
            // when the state actually flips, so repeated ticks with the same status bit do
            // nothing.
            if (0 <= NewButton && NewButton < PointerParams.ST_MAX_PEN)
            {
                p = PenButtons[NewButton];
                if (p.label2.Opacity == 1)
                {
                    if ((App.MySystemStatus & 0x1) == 0)
                    {
                        if (p.IsEnabled)
                        {
                            SolidColorBrush colorBrush = new SolidColorBrush(Color.FromArgb(255, 90, 90, 90));
                            p.label2.Foreground = colorBrush;
                            p.IsEnabled = false;
                            return;
                        }
                    }
                    else
                    {
                        if (p.IsEnabled == false)
                        {
                            SolidColorBrush colorBrush = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                            p.label2.Foreground = colorBrush;
                            p.IsEnabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the selected button by showing Selected and hiding RectPen, and does the reverse
        /// on the others. For the new-registration choice (SelectIndex above 8) the new button is
        /// marked, which needs NewButton to be a valid index. Otherwise, when NewButton is above 0,
        /// the new button is unmarked.
        /// </summary>
        private void setSelectRectangle()
        {
            MainPenButton p;
            if (SelectIndex > 0x08)
            {
                p = PenButtons[NewButton];
                p.Selected.Opacity = 1;
                p.RectPen.Opacity = 0;
            }
            else if (NewButton > 0)
            {
                p = PenButtons[NewButton];
                p.Selected.Opacity = 0;
                p.RectPen.Opacity = 1;
            }

            // Walks the first eight slots. The selected pen hides its separator line. Other pens
            // show it only at positions below 7, so a button at position 7 never shows one from
            // here.
            for (int i = 0; i < 0x08; i++)
            {
                if (myParams.PenParamList[i].ID != 0)
                {
                    int PenIndex = Index2Pen(i);
                    p = PenButtons[PenIndex];
                    if (SelectPen == PenIndex)
                    {
                        p.Selected.Opacity = 1;
                        p.RectPen.Opacity = 0;
                        p.PenButtonLine.Opacity = 0;
                    }
                    else
                    {
                        p.Selected.Opacity = 0;
                        p.RectPen.Opacity = 1;
                        if (PenIndex < 7)
                        {
                            p.PenButtonLine.Opacity = 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the pointer tab's controls into the slot's iniParam, the reverse of
        /// displayPointerTab. trans becomes 100 minus the floored slider value, so 20.7 gives 80,
        /// and each check box maps to 0 or 1 as it was loaded. If no size radio is checked, the
        /// stored scale is left unchanged.
        /// </summary>
        private void InputToWork()
        {

            myParams.PenParamList[SelectIndex].iniParam.color = SelectColor;
            myParams.PenParamList[SelectIndex].iniParam.form = SelectForm;

            if (true == bigB.IsChecked)
            {
                myParams.PenParamList[SelectIndex].iniParam.scale = 0;
            }
            if (true == middleB.IsChecked)
            {
                myParams.PenParamList[SelectIndex].iniParam.scale = 1;
            }
            if (true == smallB.IsChecked)
            {
                myParams.PenParamList[SelectIndex].iniParam.scale = 2;
            }
            myParams.PenParamList[SelectIndex].iniParam.trans = 100 - Math.Floor(slider_trans.Value);    //trans is Non-transparent setting value (0~100)
            myParams.PenParamList[SelectIndex].iniParam.leftclick = (true == click_check.IsChecked) ? 0 : 1;
            myParams.PenParamList[SelectIndex].iniParam.rotate = (true == angle_check.IsChecked) ? 0 : 1;
            myParams.PenParamList[SelectIndex].iniParam.direction = (true == pendir_check.IsChecked) ? 1 : 0;
            myParams.PenParamList[SelectIndex].iniParam.displaynum = (true == num_check.IsChecked) ? 1 : 0;

        }

        /// <summary>
        /// Changing pens first offers to save unsaved edits. Yes (result 0 or above) applies them,
        /// and a failed apply keeps the current pen selected. No discards them: the switch and
        /// pressure caches get their unread markers, so the pen is read again next time, while
        /// pointer edits live only in the controls and are replaced by the reload.
        /// </summary>
        private void MainPenButton_Click(object sender, RoutedEventArgs e)
        {
            MainPenButton p = (MainPenButton)sender;

            if (IsDataChanged())
            {
                MessageShow ms = new MessageShow();
                ms.MessageText1.Text = string.Format(Properties.Resources.SaveConfirm1, (SelectIndex + 1));
                ms.MessageText2.Text = Properties.Resources.SaveConfirm2;
                ms.button1.Content = Properties.Resources.ButtonYes;
                ms.button2.Content = Properties.Resources.ButtonNo;
                ms.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                ms.ShowDialog();
                if (ms.result >= 0)
                {
                    if (!applyToPen())
                    {
                        return;
                    }
                }
                else
                {
                    myParams.PenParamList[SelectIndex].QueryPenSW.sw1 = myParams.PenParamList[SelectIndex].QueryPenSW.sw2 = myParams.PenParamList[SelectIndex].QueryPenSW.sw3 = myParams.PenParamList[SelectIndex].QueryPenSW.sw4 = -1;
                    myParams.PenParamList[SelectIndex].readPSI[0] = 0xFF;
                    myParams.PenParamList[SelectIndex].writePSI[0] = 0xFF;
                }
            }

            // The new-registration button gets SelectIndex 9, which every test treats as above 8.
            // For a pen button, its DataContext minus 1 gives its slot.
            if (NewButton == p.MyNumber)
            {
                SelectIndex = 9;
                SelectPen = p.MyNumber;
            }
            else
            {
                SelectIndex = (int)p.DataContext - 1;
                SelectPen = p.MyNumber;
            }

            // Redraws the selection marks, then reloads every tab for the new choice.
            setSelectRectangle();
            selectTab();
        }

        /// <summary>
        /// Stops both timers when the window leaves the visual tree.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            allTimerStop();
        }

        /// <summary>
        /// The pen direction check box swaps the preview picture immediately; the value itself is
        /// only stored by InputToWork.
        /// </summary>
        private void pendir_check_Checked(object sender, RoutedEventArgs e)
        {
            displayPenImage(1);
        }

        private void pendir_check_Unchecked(object sender, RoutedEventArgs e)
        {
            displayPenImage(0);
        }

        /// <summary>
        /// Common handler for the ten colour buttons, which set SelectColor before calling it. It
        /// clears all colour marks and lets PointerTabSelected mark the chosen one and recolour the
        /// form previews. It then redraws the pointer preview at the slider's opacity and enables
        /// Apply.
        /// </summary>
        private void button_clicked(object selectObj)
        {
            Elipse1.Opacity = 0;
            Elipse2.Opacity = 0;
            Elipse3.Opacity = 0;
            Elipse4.Opacity = 0;
            Elipse5.Opacity = 0;
            Elipse6.Opacity = 0;
            Elipse7.Opacity = 0;
            Elipse8.Opacity = 0;
            Elipse9.Opacity = 0;
            Elipse10.Opacity = 0;
            ((Ellipse)selectObj).Opacity = 1;
            PointerTabSelected();
            FillImage.GetPointImage(image_pointer, SelectColor, SelectForm, myParams.PenParamList[SelectIndex].iniParam.custom, (100 - Math.Floor(slider_trans.Value)) / 100);
            applyBtn.IsEnabled = true;
        }


        /// <summary>
        /// Colour buttons 1 to 10 set SelectColor 0 to 9 and pass the ellipse of the same number.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            SelectColor = 0;
            button_clicked(Elipse1);
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            SelectColor = 1;
            button_clicked(Elipse2);
        }

        private void button3_Click(object sender, RoutedEventArgs e)
        {
            SelectColor = 2;
            button_clicked(Elipse3);
        }

        private void button4_Click(object sender, RoutedEventArgs e)
        {
            SelectColor = 3;
            button_clicked(Elipse4);
        }

        private void button5_Click(object sender, RoutedEventArgs e)
        {
            SelectColor = 4;
            button_clicked(Elipse5);
        }

        private void button6_Click(object sender, RoutedEventArgs e)
        {
            SelectColor = 5;
            button_clicked(Elipse6);
        }

        private void button7_Click(object sender, RoutedEventArgs e)
        {
            SelectColor = 6;
            button_clicked(Elipse7);
        }

        private void button8_Click(object sender, RoutedEventArgs e)
        {
            SelectColor = 7;
            button_clicked(Elipse8);
        }

        private void button9_Click(object sender, RoutedEventArgs e)
        {
            SelectColor = 8;
            button_clicked(Elipse9);
        }

        private void button10_Click(object sender, RoutedEventArgs e)
        {
            SelectColor = 9;
            button_clicked(Elipse10);
        }

        /// <summary>
        /// Common handler for the two form buttons, which set SelectForm before calling it. It
        /// marks the chosen rectangle and redraws the pointer preview, but leaves the two form
        /// previews alone, since they depend only on colour.
        /// </summary>
        private void buttonF_clicked(object selectObj)
        {
            rectF1.Opacity = 0;
            rectF2.Opacity = 0;
            ((Rectangle)selectObj).Opacity = 1;
            FillImage.GetPointImage(image_pointer, SelectColor, SelectForm, myParams.PenParamList[SelectIndex].iniParam.custom, (100 - Math.Floor(slider_trans.Value)) / 100);
            applyBtn.IsEnabled = true;
        }


        private void buttonF1_Click(object sender, RoutedEventArgs e)
        {
            SelectForm = 0;
            buttonF_clicked(rectF1);
        }

        private void buttonF2_Click(object sender, RoutedEventArgs e)
        {
            SelectForm = 1;
            buttonF_clicked(rectF2);
        }


        /// <summary>
        /// Saves pointer settings to the INI file. The pen button image is redrawn before
        /// InputToWork, because the comparison with the stored colour and form only sees a change
        /// while iniParam still holds the old values. Then every registered slot, not only the
        /// selected one, is written under its section, App.iniUpdate is stamped and UTExec.UTexec
        /// is called.
        /// </summary>
        private void SaveInifile()
        {
            if ((myParams.PenParamList[SelectIndex].iniParam.color != SelectColor) || (myParams.PenParamList[SelectIndex].iniParam.form != SelectForm))
            {
                FillImage.GetPointImage(PenButtons[Index2Pen(SelectIndex)].imagePen, SelectColor, SelectForm, "", 1);
            }

            InputToWork();
            string ValueString = App.MyDocumentFolder + "\\TPPenUT.ini";
            string SectionString;

            for (int i = 0; i < PointerParams.ST_MAX_PEN; i++)
            {
                if (0 != myParams.PenParamList[i].ID)
                {
                    SectionString = "0x" + myParams.PenParamList[i].ID.ToString("X6");
                    IniFileHelper.ExportToIni(myParams.PenParamList[i].iniParam, SectionString, ValueString);
                }
            }
            App.iniUpdate = DateTime.Now;

            UTExec.UTexec();
        }

        /// <summary>
        /// Sends the four working switch codes to the pen as bytes, so pointer code 32 goes as
        /// 0x20. This call addresses the pen by SelectIndex, while the other pen calls here pass -1
        /// and the ID. On success, App.SetEraserSwToPANEL runs and QueryPenSW takes the sent
        /// values, so IsDataChanged no longer sees a switch change; on failure both copies stay as
        /// they were.
        /// </summary>
        private bool SetPenSW()
        {
            byte[] sw = new byte[4];
            sw[0] = (byte)myParams.PenParamList[SelectIndex].EditPenSW.sw1;
            sw[1] = (byte)myParams.PenParamList[SelectIndex].EditPenSW.sw2;
            sw[2] = (byte)myParams.PenParamList[SelectIndex].EditPenSW.sw3;
            sw[3] = (byte)myParams.PenParamList[SelectIndex].EditPenSW.sw4;
            if (TPPenCtrlAPI.PenIODllSetPenSW(SelectIndex, 0, ref sw, 0) != TPPenCtrlAPI.DLL_SUCCEEDED)
            {
                return false;
            }
            else
            {
                App.SetEraserSwToPANEL();
            }
            myParams.PenParamList[SelectIndex].QueryPenSW.sw1 = myParams.PenParamList[SelectIndex].EditPenSW.sw1;
            myParams.PenParamList[SelectIndex].QueryPenSW.sw2 = myParams.PenParamList[SelectIndex].EditPenSW.sw2;
            myParams.PenParamList[SelectIndex].QueryPenSW.sw3 = myParams.PenParamList[SelectIndex].EditPenSW.sw3;
            myParams.PenParamList[SelectIndex].QueryPenSW.sw4 = myParams.PenParamList[SelectIndex].EditPenSW.sw4;
            return true;
        }

        private bool SetLedSettings()
        {
            // Maps the checked LED radio to a control type. With none checked, as below App.myType
            // 7 where displayBaseTab unchecks them all, NONE results and the method returns
            // success without contacting the pen.
            sbyte ctrlType = 0;

            if(true == radioButton1.IsChecked)    //強制OFF = 2
            {
                ctrlType = LedMask.LIGHT;
            }
            else if(true == radioButton2.IsChecked)    //ペン設定中のみ = 3
            {
                ctrlType = LedMask.SETTING;
            }
            else if(true == radioButton3.IsChecked)    //強制ON = 1
            {
                ctrlType = LedMask.ALWAYS;
            }
            else
            {
                //異常値
                ctrlType = LedMask.NONE;
            }

            if (ctrlType == LedMask.NONE)
            {
                return true;
            }
            // On success only LEDCtrlType is cached, not the colour. A pen with a low-battery
            // notice has its low-battery LED set again by App.SetLowBattLED.
            if (TPPenCtrlAPI.PenIODllSetFlashLEDControl(-1, (uint)myParams.PenParamList[SelectIndex].ID, ctrlType) != TPPenCtrlAPI.DLL_SUCCEEDED)
            {
                return false;
            }
            else
            {
                myParams.PenParamList[SelectIndex].iniParam.LEDCtrlType = ctrlType;
                if (myParams.PenParamList[SelectIndex].IsLowBattNotify)
                {
                    App.SetLowBattLED(myParams.PenParamList[SelectIndex].ID);
                }
            }
            return true;
        }

        /// <summary>
        /// Closes without applying. For a real pen, both pressure blocks are marked unread, so
        /// unapplied slider edits are dropped and the block is read afresh next time. The
        /// new-registration choice has no slot to reset.
        /// </summary>
        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();
            if (SelectIndex <= 8)
            {
                myParams.PenParamList[SelectIndex].readPSI[0] = 0xFF;
                myParams.PenParamList[SelectIndex].writePSI[0] = 0xFF;
            }
            allTimerStop();
            this.Close();
        }

        /// <summary>
        /// Reports whether the selected pen has unapplied edits; the new-registration choice never
        /// does. writePSI[0] carries the pressure edit state: 0xFE from a slider, 0xFD from
        /// restoring defaults, 0xFC from auto setting, while 0xFF or 0x08 mean no edit. After that,
        /// the pressure flag, pointer controls, detail values, LED radios and switch codes are
        /// compared in turn with their stored copies, returning true at the first difference.
        /// </summary>
        private bool IsDataChanged()
        {
            if (SelectIndex > 8)
            {
                return false;
            }

            if (myParams.PenParamList[SelectIndex].writePSI[0] != 0xFF)
            {
                if (myParams.PenParamList[SelectIndex].writePSI[0] == 0xFE)
                {
                    return true;
                }
                else if (myParams.PenParamList[SelectIndex].writePSI[0] == 0xFD)
                {
                    return true;
                }
                else if (myParams.PenParamList[SelectIndex].writePSI[0] == 0xFC)
                {
                    return true;
                }
            }
            if (myParams.PenParamList[SelectIndex].writePressure != myParams.PenParamList[SelectIndex].readPressure)
            {
                return true;
            }

            if (myParams.PenParamList[SelectIndex].iniParam.color != SelectColor)
            {
                return true;
            }

            if (myParams.PenParamList[SelectIndex].iniParam.form != SelectForm)
            {
                return true;
            }

            // Size is compared per radio: a stored scale that does not match the checked radio
            // counts as a change.
            if (myParams.PenParamList[SelectIndex].iniParam.scale != 0 && true == bigB.IsChecked)
            {
                return true;
            }
            if (myParams.PenParamList[SelectIndex].iniParam.scale != 1 && true == middleB.IsChecked)
            {
                return true;
            }
            if (myParams.PenParamList[SelectIndex].iniParam.scale != 2 && true == smallB.IsChecked)
            {
                return true;
            }
            // Uses the same floored conversion as InputToWork, so moving the slider within the
            // same whole number is not a change.
            if (myParams.PenParamList[SelectIndex].iniParam.trans != (100 - Math.Floor(slider_trans.Value)))    //trans is Non-transparent setting value (0~100)
            {
                return true;
            }
            if (myParams.PenParamList[SelectIndex].iniParam.leftclick != ((true == click_check.IsChecked) ? 0 : 1))
            {
                return true;
            }
            if (myParams.PenParamList[SelectIndex].iniParam.rotate != ((true == angle_check.IsChecked) ? 0 : 1))
            {
                return true;
            }
            if (myParams.PenParamList[SelectIndex].iniParam.direction != ((true == pendir_check.IsChecked) ? 1 : 0))
            {
                return true;
            }
            if (myParams.PenParamList[SelectIndex].iniParam.displaynum != ((true == num_check.IsChecked) ? 1 : 0))
            {
                return true;
            }
            if ((myParams.PenParamList[SelectIndex].iniParam.speed != speed) || (myParams.PenParamList[SelectIndex].iniParam.threshold != threshold) || (myParams.PenParamList[SelectIndex].iniParam.starttime != starttime) || (myParams.PenParamList[SelectIndex].iniParam.centering != centering))
            {
                return true;
            }
            // When all LED radios are unchecked, as below App.myType 7, none of these three tests
            // reports a change.
            if (myParams.PenParamList[SelectIndex].iniParam.LEDCtrlType != LedMask.ALWAYS && true == radioButton3.IsChecked)
            {
                return true;
            }
            if (myParams.PenParamList[SelectIndex].iniParam.LEDCtrlType != LedMask.SETTING && true == radioButton2.IsChecked)
            {
                return true;
            }
            if (myParams.PenParamList[SelectIndex].iniParam.LEDCtrlType != LedMask.LIGHT && true == radioButton1.IsChecked)
            {
                return true;
            }

            if (myParams.PenParamList[SelectIndex].QueryPenSW.sw1 != myParams.PenParamList[SelectIndex].EditPenSW.sw1)
            {
                return true;
            }
            if (myParams.PenParamList[SelectIndex].QueryPenSW.sw2 != myParams.PenParamList[SelectIndex].EditPenSW.sw2)
            {
                return true;
            }
            if (myParams.PenParamList[SelectIndex].QueryPenSW.sw3 != myParams.PenParamList[SelectIndex].EditPenSW.sw3)
            {
                return true;
            }
            if (myParams.PenParamList[SelectIndex].QueryPenSW.sw4 != myParams.PenParamList[SelectIndex].EditPenSW.sw4)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows the generic error message with only the close button visible.
        /// </summary>
        private void SettingProblem()
        {
            MessageShow ms = new MessageShow();
            ms.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ms.button1.IsEnabled = false;
            ms.button1.Opacity = 0;
            ms.button2.Content = Properties.Resources.ButtonClose;
            ms.MessageText1.Text = Properties.Resources.ErrorMsg1;
            ms.MessageText2.Text = "";
            ms.ShowDialog();
        }

        /// <summary>
        /// Writes the selected pen's edits in a fixed order: LED, pressure, switches, then detail
        /// values and the INI file. The first failure shows the error and stops; steps already
        /// written stay on the pen, and the remaining ones are skipped. A disconnected pen fails
        /// before any write. App.aTimer is stopped during the writes and started at the end on
        /// every path, whether or not it was running before.
        /// </summary>
        private bool applyToPen() //false; error
        {
            bool ret = false;
            if (App.aTimer.IsEnabled)
            {
                App.aTimer.Stop();
            }

            if (PenButtons[Index2Pen(SelectIndex)].PenState.Opacity > 0)
            {
                SettingProblem();
            }
            else
            {
                if (false == SetLedSettings())
                {
                    SettingProblem();
                }
                else
                {
                    if (false == SetPSI())
                    {
                        SettingProblem();
                    }
                    else
                    {
                        if (false == SetPenSW())
                        {
                            SettingProblem();
                        }
                        else
                        {

                            // Detail values reach iniParam only after all pen writes have
                            // succeeded, just before SaveInifile stores them.
                            myParams.PenParamList[SelectIndex].iniParam.speed = speed;
                            myParams.PenParamList[SelectIndex].iniParam.threshold = threshold;
                            myParams.PenParamList[SelectIndex].iniParam.starttime = starttime;
                            myParams.PenParamList[SelectIndex].iniParam.centering = centering;

                            SaveInifile();
                            ret = true;
                        }
                    }
                }
            }
            App.aTimer.Start();
            return ret;
        }



        /// <summary>
        /// OK applies only when something changed. If applying fails, the window stays open, so the
        /// user can retry or cancel.
        /// </summary>
        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();
            if (IsDataChanged())
            {
                if (!applyToPen())
                {
                    return;
                }
            }

            allTimerStop();
            this.Close();
        }

        /// <summary>
        /// Apply is greyed out once the edits are applied or when nothing had changed. A failed
        /// apply leaves it enabled.
        /// </summary>
        private void applyBtn_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();
            if (IsDataChanged())
            {
                if (!applyToPen())
                {
                    return;
                }
            }
            applyBtn.IsEnabled = false;
        }

        /// <summary>
        /// Pressing the left mouse button anywhere on the window starts dragging it.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState != MouseButtonState.Pressed)
            {
                return;
            }
            this.DragMove();
        }

        /// <summary>
        /// Removes the selected pen's pairing after confirmation; a result below 0 means No. The
        /// status timer is paused during the deletion, which addresses the pairing list by the
        /// 1-based pen number. On success, INI data is refreshed, UTExec.UTexec runs and the window
        /// closes. On failure, the error is shown and the timer restarts.
        /// </summary>
        private void PairRemoveBtn_Click(object sender, RoutedEventArgs e)
        {
            MessageShow ms = new MessageShow();
            ms.MessageText1.Text = string.Format(Properties.Resources.PairRemoveConf1, (SelectIndex + 1));
            ms.MessageText2.Text = Properties.Resources.PairRemoveConf2;
            ms.button1.Content = Properties.Resources.ButtonYes;
            ms.button2.Content = Properties.Resources.ButtonNo;
            ms.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ms.ShowDialog();

            if (ms.result < 0)
            {
                return;
            }

            if (mTimer.IsEnabled)
            {
                mTimer.Stop();
            }
            Button bt = (Button)sender;


            uint ret = TPPenCtrlAPI.PenIODllDeletePairingList((uint)(SelectIndex + 1));

            MessageShow ms2 = new MessageShow();
            ms2.Owner = this;
            ms2.button1.IsEnabled = false;
            ms2.button1.Opacity = 0;
            ms2.button2.Content = "O K";
            ms2.MessageText2.Text = "";
            if (TPPenCtrlAPI.DLL_SUCCEEDED == ret)
            {
                ms2.MessageText1.Text = Properties.Resources.PairRemove;
                App.iniFileCheck();
                UTExec.UTexec();
                ms2.ShowDialog();

                allTimerStop();
                this.Close();
                // The window is closed, so its status timer is not started again.
                return;
            }
            else
            {
                ms2.MessageText1.Text = Properties.Resources.PairRemErr;
                ms2.ShowDialog();
            }
            mTimer.Start();
        }

        /// <summary>
        /// Opens the pairing dialog for the first free slot; if none is free, PenIndex ends at
        /// ST_MAX_PEN. Both the status timer and App.aTimer are paused. App.bDeclare stays false
        /// during pairing and becomes true again only if the dongle driver status call succeeds
        /// afterwards.
        /// </summary>
        private void PairStartBtn_Click(object sender, RoutedEventArgs e)
        {
            Button bt = (Button)sender;

            uint PenIndex = 0;
            for (; PenIndex < PointerParams.ST_MAX_PEN; PenIndex++)
            {
                if (myParams.PenParamList[(int)PenIndex].ID == 0)
                {
                    break;
                }
            }

            if (mTimer.IsEnabled)
            {
                mTimer.Stop();
            }
            if (App.aTimer.IsEnabled)
            {
                App.aTimer.Stop();
            }

            App.bDeclare = false;
            Pairing p = new Pairing();
            // Below App.myType 7, the dialog's picture is replaced with an embedded image, loaded
            // from a PNG stream with OnLoad caching so the stream can be disposed at once.
            if (App.myType < 7)
            {
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                {
                    BitmapImage b = new BitmapImage();
                    b.BeginInit();
                    Properties.Resources._07_Penview2.Save(stream, ImageFormat.Png);
                    stream.Position = 0;
                    b.StreamSource = stream;
                    b.CacheOption = BitmapCacheOption.OnLoad;
                    b.EndInit();
                    p.image.Source = b;
                }
            }
            p.PenIndex = PenIndex;
            p.Owner = this;
            p.ShowDialog();

            if (TPPenCtrlAPI.PenIODllSetDongleDriverStatus(0, 1) == TPPenCtrlAPI.DLL_SUCCEEDED)
            {
                App.bDeclare = true;
            }

            MessageShow ms = new MessageShow();
            ms.Owner = this;
            ms.button1.IsEnabled = false;
            ms.button1.Opacity = 0;
            ms.button2.Content = "O K";
            ms.MessageText2.Text = "";
            if (TPPenCtrlAPI.DLL_SUCCEEDED == p.result)
            {
                ms.MessageText1.Text = Properties.Resources.PairOK;
                App.iniFileCheck();
                UTExec.UTexec();
            }
            else
            {
                ms.MessageText1.Text = Properties.Resources.PairError;
            }
            // App.aTimer restarts before the result message, and the message is skipped when the
            // dialog reports bCancel. A successful pairing closes this window instead of
            // rebuilding its buttons, while a failure resumes the status timer.
            App.aTimer.Start();
            if (!p.bCancel)
            {
                ms.ShowDialog();
            }
            if (TPPenCtrlAPI.DLL_SUCCEEDED == p.result)
            {
                allTimerStop();
                this.Close();
            }
            else
            {
                mTimer.Start();
            }
        }

        /// <summary>
        /// Restores the default switch codes in the working copy only: 9, 6, 5 and 32, which
        /// GetSwName shows with SWTab_PenSoft, SWTab_Next, SWTab_Prev and SWTab_Pointer. They reach
        /// the pen only when applied.
        /// </summary>
        private void RestoreSW_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();
            myParams.PenParamList[SelectIndex].EditPenSW.sw1 = 9;
            myParams.PenParamList[SelectIndex].EditPenSW.sw2 = 6;
            myParams.PenParamList[SelectIndex].EditPenSW.sw3 = 5;
            myParams.PenParamList[SelectIndex].EditPenSW.sw4 = 32;

            SelectSw = 2;
            displaySWTab();
            applyBtn.IsEnabled = true;
        }

        /// <summary>
        /// Threshold slider handler. The offset from Minimum is rounded to a multiple of
        /// SmallChange and the result becomes the value; with Minimum 0 and SmallChange 10, 347
        /// becomes 350. The value is then kept at or below the saturation slider. Each assignment
        /// raises ValueChanged again, and the nested call settles on the same value.
        /// </summary>
        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = (Slider)sender;
            if (null != slider)
            {

                //Work around
                double adjustedValue = Math.Round((slider.Value - slider.Minimum) / slider.SmallChange) * slider.SmallChange;
                if ((slider.Value - slider.Minimum) * slider.SmallChange != adjustedValue)
                {
                    slider.Value = adjustedValue;
                }

                if (slider.Value > slider2.Value)   //Min can not be more than max.
                {
                    slider.Value = slider2.Value;
                }


                // The threshold goes into writePSI bytes 3 and 4 big-endian, so 300 is stored as
                // 0x01 and 0x2C. A value differing from the pen's block marks a slider edit
                // (0xFE).
                Int32 threshold = (Int32)slider.Value;
                myParams.PenParamList[SelectIndex].writePSI[0x03] = (Byte)((threshold >> 8) & 0xFF);
                myParams.PenParamList[SelectIndex].writePSI[0x04] = (Byte)((threshold >> 0) & 0xFF);

                if (myParams.PenParamList[SelectIndex].readPSI[0x03] != myParams.PenParamList[SelectIndex].writePSI[0x03] ||
                    myParams.PenParamList[SelectIndex].readPSI[0x04] != myParams.PenParamList[SelectIndex].writePSI[0x04])
                {
                    myParams.PenParamList[SelectIndex].writePSI[0] = 0xFE;
                }

                // The marker sits value/(Maximum+1) of the way along Rect1; width 200, Maximum
                // 1023 and value 512 give 100. A value of 0 makes the divisor infinite and the
                // offset 0.
                double pos = Rect1.Width / ((slider1.Maximum + 1) / slider.Value);

                Thickness OnThLineMargin = Rect1.Margin;
                OnThLine.X1 = OnThLine.X2 = (OnThLineMargin.Left + 1 + pos);
                applyBtn.IsEnabled = true;
            }
        }

        /// <summary>
        /// Saturation slider handler. It works like the threshold slider, but keeps its value at or
        /// above the threshold and stores it in writePSI bytes 13 and 14.
        /// </summary>
        private void slider2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            //Work around
            double adjustedValue = Math.Round((slider2.Value - slider2.Minimum) / slider2.SmallChange) * slider2.SmallChange;
            if ((slider2.Value - slider2.Minimum) * slider2.SmallChange != adjustedValue)
            {
                slider2.Value = adjustedValue;
            }

            if (slider2.Value < slider1.Value)   //Min can not be more than max.
            {
                slider2.Value = slider1.Value;
            }

            Int32 saturation = (Int32)slider2.Value;

            myParams.PenParamList[SelectIndex].writePSI[0x0D] = (Byte)((saturation >> 8) & 0xFF);
            myParams.PenParamList[SelectIndex].writePSI[0x0E] = (Byte)((saturation >> 0) & 0xFF);

            if (myParams.PenParamList[SelectIndex].readPSI[0x0D] != myParams.PenParamList[SelectIndex].writePSI[0x0D] ||
                myParams.PenParamList[SelectIndex].readPSI[0x0E] != myParams.PenParamList[SelectIndex].writePSI[0x0E])
            {
                myParams.PenParamList[SelectIndex].writePSI[0] = 0xFE;
            }


            double min = Rect1.Width / ((slider1.Maximum + 1) / slider1.Value);
            double max = Rect1.Width / ((slider2.Maximum + 1) / slider2.Value);
            int val = (int)(Rect1.Width - (Rect1.Width - max) - (min));
            if (val < 0)
            {
                val = 0;
            }

            SatLine.X1 = SatLine.X2 = (Rect1.Margin.Left + 1 + min + val);

            applyBtn.IsEnabled = true;
        }

        /// <summary>
        /// Polls the selected slot's pen data and shows usTHICK divided by 4, capped at the bar's
        /// Maximum; a reading of 2000 shows 500. A failed read leaves the bar unchanged. autoSetPSI
        /// later reads this bar value.
        /// </summary>
        private void pressTimer_Tick(object sender, EventArgs e)
        {
            TPPenCtrlAPI.PEN_DATA p = new TPPenCtrlAPI.PEN_DATA();
            uint ret;

            ret = TPPenCtrlAPI.PenIODllGetPenData(SelectIndex, 0, ref p);

            if (TPPenCtrlAPI.DLL_SUCCEEDED == ret)
            {
                ushort thick = p.usTHICK;
                thick = (ushort)(thick / 4);
                if (thick > ProgressBar1.Maximum)
                {
                    ProgressBar1.Value = ProgressBar1.Maximum;
                }
                else
                {
                    ProgressBar1.Value = thick;
                }
            }
            return;
        }

        /// <summary>
        /// Starts pressure polling only while tab 1 is shown and stops it on any other tab.
        /// </summary>
        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabControl.SelectedIndex == 1)
            {
                pressTimer.Start();
            }
            else
            {
                if (pressTimer.IsEnabled)
                {
                    pressTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Shows this slot's default pointer settings in the controls only. The stored iniParam
        /// changes only when the settings are applied.
        /// </summary>
        private void TabRestoreSW_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();
            IniParam iniParam = new IniParam();

            iniParam.SetDefaultIniParam(SelectIndex);

            displayPointerTab(iniParam);

            applyBtn.IsEnabled = true;
        }

        /// <summary>
        /// Hands the working detail values to the modal PtDetails dialog and takes back whatever it
        /// leaves. Apply is enabled only if they now differ from the stored values.
        /// </summary>
        private void DetailSettings_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();
            PtDetails pd = new PtDetails();
            pd.Owner = this;
            pd.speed = speed;
            pd.threshold = threshold;
            pd.starttime = starttime;
            pd.centering = centering;
            pd.MyNumber = SelectIndex + 1;
            pd.ShowDialog();
            speed = pd.speed;
            threshold = pd.threshold;
            starttime = pd.starttime;
            centering = pd.centering;

            if ((myParams.PenParamList[SelectIndex].iniParam.speed != speed) || (myParams.PenParamList[SelectIndex].iniParam.threshold != threshold) || (myParams.PenParamList[SelectIndex].iniParam.starttime != starttime) || (myParams.PenParamList[SelectIndex].iniParam.centering != centering))
            {
                applyBtn.IsEnabled = true;
            }

        }

        /// <summary>
        /// The slider shows transparency, so the preview's opacity is 100 minus the floored value,
        /// divided by 100; 30.6 gives 0.7.
        /// </summary>
        private void slider_trans_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            image_pointer.Opacity = (100 - Math.Floor(slider_trans.Value)) / 100;
            TransText.Text = Math.Floor(slider_trans.Value).ToString();
            applyBtn.IsEnabled = true;
        }

        /// <summary>
        /// Each switch button selects its switch and redraws the tab, so the radios show that
        /// switch's code.
        /// </summary>
        private void sw1Button_Click(object sender, RoutedEventArgs e)
        {
            SelectSw = 0;
            displaySWTab();
        }

        private void sw2Button_Click(object sender, RoutedEventArgs e)
        {
            SelectSw = 1;
            displaySWTab();
        }

        private void sw3Button_Click(object sender, RoutedEventArgs e)
        {
            SelectSw = 2;
            displaySWTab();
        }

        private void sw4Button_Click(object sender, RoutedEventArgs e)
        {
            SelectSw = 3;
            displaySWTab();
        }

        /// <summary>
        /// Stores the checked radio's function code, its DataContext, into the working copy of
        /// whichever switch SelectSw names, and updates that switch's label. Nothing reaches the
        /// pen until applied.
        /// </summary>
        private void SWradioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = (sender as RadioButton);
            int i = Convert.ToInt32(radioButton.DataContext.ToString());

            if (SelectSw == 0)
            {
                myParams.PenParamList[SelectIndex].EditPenSW.sw1 = i;
                sw1Button.labelSW.Content = GetSwName(myParams.PenParamList[SelectIndex].EditPenSW.sw1);
            }
            else if (SelectSw == 1)
            {
                myParams.PenParamList[SelectIndex].EditPenSW.sw2 = i;
                sw2Button.labelSW.Content = GetSwName(myParams.PenParamList[SelectIndex].EditPenSW.sw2);
            }
            else if (SelectSw == 2)
            {
                myParams.PenParamList[SelectIndex].EditPenSW.sw3 = i;
                sw3Button.labelSW.Content = GetSwName(myParams.PenParamList[SelectIndex].EditPenSW.sw3);
            }
            else
            {
                myParams.PenParamList[SelectIndex].EditPenSW.sw4 = i;
                sw4Button.labelSW.Content = GetSwName(myParams.PenParamList[SelectIndex].EditPenSW.sw4);
            }
            applyBtn.IsEnabled = true;
        }

        /// <summary>
        /// PairBtn's DataContext, set by displayBaseTab, chooses the action: 0 starts pairing, and
        /// any other value removes the pen.
        /// </summary>
        private void PairBtn_Click(object sender, RoutedEventArgs e)
        {
            Button bt = (Button)sender;

            App.ButtonClickDelay();
            if ((int)bt.DataContext == 0)
            {
                PairStartBtn_Click(sender, e);
            }
            else
            {
                PairRemoveBtn_Click(sender, e);
            }

        }

        /// <summary>
        /// Each of these size handlers keeps a separator line starting 20 units past the right edge
        /// of its label, so the line follows the label when its text changes width.
        /// </summary>
        private void PenLabelBASE_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            PenLineBASE.X1 = (PenLabelBASE.Margin.Left + PenLabelBASE.RenderSize.Width + 20);
        }

        private void TagLED_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            LEDLineBASE.X1 = TagLED.Margin.Left + TagLED.RenderSize.Width + 20;
        }

        private void TagOtherBASE_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            OthersLineBASE.X1 = TagOtherBASE.Margin.Left + TagOtherBASE.RenderSize.Width + 20;
        }

        private void PenLabelPSI_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            PenLinePSI.X1 = PenLabelPSI.Margin.Left + PenLabelPSI.RenderSize.Width + 20;
        }

        private void TagOtherPSI_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            OthersLinePSI.X1 = TagOtherPSI.Margin.Left + TagOtherPSI.RenderSize.Width + 20;
        }

        private void PenLabelSW_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            PenLineSw.X1 = PenLabelSW.Margin.Left + PenLabelSW.RenderSize.Width + 20;
        }

        private void TagOtherSW_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            OthersLineSw.X1 = TagOtherSW.Margin.Left + TagOtherSW.RenderSize.Width + 20;
        }

        private void PenLabelPtr_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            PenLinePtr.X1 = PenLabelPtr.Margin.Left + PenLabelPtr.RenderSize.Width + 20;
        }

        private void SapeLabel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ShapeLine.X1 = SapeLabel.Margin.Left + SapeLabel.RenderSize.Width + 20;
        }

        private void SizeLabel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SizeLine.X1 = SizeLabel.Margin.Left + SizeLabel.RenderSize.Width + 20;
        }

        private void ColorLabel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ColorLine.X1 = ColorLabel.Margin.Left + ColorLabel.RenderSize.Width + 20;
        }
        private void TransLabel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            TransLine.X1 = TransLabel.Margin.Left + TransLabel.RenderSize.Width + 20;
        }


        /// <summary>
        /// Moves the pressure sliders and markers to a threshold and saturation. Offsets are
        /// value/(Maximum+1) of Rect1's width: width 200, Maximum 1023, th 256 and sat 768 give 50
        /// and 150. The grey bar would then start 51 past Rect1's left margin and be 100 wide. The
        /// bar only moves when bGrayMove is true; the lines always do.
        /// </summary>
        private void AdjustPSIstate(int th, int sat, bool bGrayMove)
        {

            // Assigning a new slider value raises its ValueChanged handler once that is attached,
            // which also updates writePSI and enables Apply.
            slider1.Value = (Double)th;
            double pos = Rect1.Width / ((slider1.Maximum + 1) / th);
            slider2.Value = (Double)sat;
            double pos2 = Rect1.Width / ((slider2.Maximum + 1) / sat);

            Thickness ThrectBarMargin = Rect1.Margin;
            Thickness progBarMargin = new Thickness(ThrectBarMargin.Left + 1, ProgressBar1.Margin.Top, 0, 0);
            progBarMargin.Left += pos;

            int width = (int)(Rect1.Width - (Rect1.Width - pos2) - (pos));
            if (width < 0)
            {
                width = 0;
            }

            if (bGrayMove)
            {
                ProgressBar1.Width = width;
                ProgressBar1.Margin = progBarMargin;
            }

            OnThLine.X1 = OnThLine.X2 = (progBarMargin.Left);
            SatLine.X1 = SatLine.X2 = (Rect1.Margin.Left + 1 + pos + width);
        }

        /// <summary>
        /// Checks the matching pressure radio and enables or disables the pressure controls to
        /// match.
        /// </summary>
        private void AdjustPressValidState(bool bValid)
        {
            if (bValid)
            {
                PressureValid.IsChecked = true;
                UpdateUIOnPressChange(true);
            }
            else
            {
                PressureInvalid.IsChecked = true;
                UpdateUIOnPressChange(false);
            }
        }

        /// <summary>
        /// Loads the default pressure block into writePSI and turns the pressure flag on, without
        /// contacting the pen. Its threshold bytes give 0 and its saturation bytes 0x03 and 0x84
        /// give 900, which the sliders show while the grey bar stays in place. The block is
        /// compared with readPSI while byte 0 is still 0x08, and only a difference marks it 0xFD
        /// and enables Apply.
        /// </summary>
        private void RestorePSI_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();
            myParams.PenParamList[SelectIndex].writePSI[0x00] = 0x08;
            myParams.PenParamList[SelectIndex].writePSI[0x01] = 0;
            myParams.PenParamList[SelectIndex].writePSI[0x02] = 0;
            myParams.PenParamList[SelectIndex].writePSI[0x03] = 0;
            myParams.PenParamList[SelectIndex].writePSI[0x04] = 0;
            myParams.PenParamList[SelectIndex].writePSI[0x05] = 0;
            myParams.PenParamList[SelectIndex].writePSI[0x06] = 0xFC;
            myParams.PenParamList[SelectIndex].writePSI[0x07] = 0x01;
            myParams.PenParamList[SelectIndex].writePSI[0x08] = 0xF8;
            myParams.PenParamList[SelectIndex].writePSI[0x09] = 0x02;
            myParams.PenParamList[SelectIndex].writePSI[0x0A] = 0xEB;
            myParams.PenParamList[SelectIndex].writePSI[0x0B] = 0x03;
            myParams.PenParamList[SelectIndex].writePSI[0x0C] = 0x57;
            myParams.PenParamList[SelectIndex].writePSI[0x0D] = 0x03;
            myParams.PenParamList[SelectIndex].writePSI[0x0E] = 0x84;
            myParams.PenParamList[SelectIndex].writePSI[0x0F] = 0x03;
            myParams.PenParamList[SelectIndex].writePSI[0x10] = 0xFF;
            myParams.PenParamList[SelectIndex].writePSI[0x11] = 0;
            myParams.PenParamList[SelectIndex].writePSI[0x12] = 0;
            myParams.PenParamList[SelectIndex].writePSI[0x13] = 0;
            myParams.PenParamList[SelectIndex].writePSI[0x14] = 0;
            myParams.PenParamList[SelectIndex].writePSI[0x15] = 0;
            myParams.PenParamList[SelectIndex].writePSI[0x16] = 0x19;
            myParams.PenParamList[SelectIndex].writePSI[0x17] = 0x00;
            myParams.PenParamList[SelectIndex].writePSI[0x18] = 0x7D;
            myParams.PenParamList[SelectIndex].writePSI[0x19] = 0x01;
            myParams.PenParamList[SelectIndex].writePSI[0x1A] = 0x90;
            myParams.PenParamList[SelectIndex].writePSI[0x1B] = 0x02;
            myParams.PenParamList[SelectIndex].writePSI[0x1C] = 0xBC;
            myParams.PenParamList[SelectIndex].writePSI[0x1D] = 0x03;
            myParams.PenParamList[SelectIndex].writePSI[0x1E] = 0xFF;
            myParams.PenParamList[SelectIndex].writePSI[0x1F] = 0x03;
            myParams.PenParamList[SelectIndex].writePSI[0x20] = 0xFF;

            myParams.PenParamList[SelectIndex].writePressure = true;

            int th = myParams.PenParamList[SelectIndex].writePSI[0x03];
            th = th << 8 | myParams.PenParamList[SelectIndex].writePSI[0x04];
            int sat = myParams.PenParamList[SelectIndex].writePSI[0x0D];
            sat = sat << 8 | myParams.PenParamList[SelectIndex].writePSI[0x0E];

            AdjustPSIstate(th, sat, false);

            AdjustPressValidState(myParams.PenParamList[SelectIndex].writePressure);
            if (!myParams.PenParamList[SelectIndex].writePSI.SequenceEqual(myParams.PenParamList[SelectIndex].readPSI))
            {
                myParams.PenParamList[SelectIndex].writePSI[0] = 0xFD;
                applyBtn.IsEnabled = true;
            }

        }

        /// <summary>
        /// Sets the threshold from the pressure bar. AutoPSI is disabled while the modal AutoDialog
        /// is open. That dialog runs a nested dispatcher loop, so the pressure timer, if running,
        /// keeps updating ProgressBar1 until the dialog closes. Saturation is reset to the pen's
        /// value first.
        /// </summary>
        private void autoSetPSI(object sender, RoutedEventArgs e)
        {
            AutoPSI.IsEnabled = false;
            AutoDialog dlg = new AutoDialog();
            dlg.MessageText1.Text = Properties.Resources.STab_Msg;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            dlg.ShowDialog();

            int DpValue = (int)ProgressBar1.Value;
            int th = 0;
            int newThreshold = 0;
            int threshold = 0;

            //書込み値を更新
            myParams.PenParamList[SelectIndex].writePSI[0x0D] = myParams.PenParamList[SelectIndex].readPSI[0x0D];
            myParams.PenParamList[SelectIndex].writePSI[0x0E] = myParams.PenParamList[SelectIndex].readPSI[0x0E];

            int saturation = myParams.PenParamList[SelectIndex].writePSI[0x0D];
            saturation = saturation << 8 | myParams.PenParamList[SelectIndex].writePSI[0x0E];

            // A positive reading gives a threshold of the pen's threshold plus the reading plus
            // 100, capped at saturation; 200, 150 and saturation 900 give 450. A reading of 0 or
            // less leaves the threshold at 0.
            if (DpValue > 0)
            {
                th = myParams.PenParamList[SelectIndex].readPSI[0x03];
                th = th << 8 | myParams.PenParamList[SelectIndex].readPSI[0x04];
                newThreshold = th + DpValue + 100;
                if (newThreshold > saturation)
                {
                    newThreshold = saturation;
                }
            }
            myParams.PenParamList[SelectIndex].writePSI[0x03] = (byte)(newThreshold >> 8);
            myParams.PenParamList[SelectIndex].writePSI[0x04] = (byte)(newThreshold);
            // 0xFC marks an auto edit, which SetPSI treats like a slider edit when rebuilding the
            // curve.
            myParams.PenParamList[SelectIndex].writePSI[0] = 0xFC;

            threshold = myParams.PenParamList[SelectIndex].writePSI[0x03];
            threshold = threshold << 8 | myParams.PenParamList[SelectIndex].writePSI[0x04];
            AdjustPSIstate(threshold, saturation, false);
            App.DoEvents();
            AutoPSI.IsEnabled = true;
            applyBtn.IsEnabled = true;
        }

        /// <summary>
        /// Writes the pressure settings to the pen after moving the display to the working values.
        /// For slider (0xFE) or auto (0xFC) edits the curve points are rebuilt between threshold
        /// and saturation. Restored defaults (0xFD) already hold a full block and are sent as they
        /// are.
        /// </summary>
        private bool SetPSI()
        {
            int th = myParams.PenParamList[SelectIndex].writePSI[0x03];
            th = th << 8 | myParams.PenParamList[SelectIndex].writePSI[0x04];
            int sat = myParams.PenParamList[SelectIndex].writePSI[0x0D];
            sat = sat << 8 | myParams.PenParamList[SelectIndex].writePSI[0x0E];
            int fill = sat - th;

            AdjustPSIstate(th, sat, true);
            AdjustPressValidState(myParams.PenParamList[SelectIndex].writePressure);
            if (myParams.PenParamList[SelectIndex].writePSI[0] == 0xFE || myParams.PenParamList[SelectIndex].writePSI[0] == 0xFC)
            {
                myParams.PenParamList[SelectIndex].writePSI[0x00] = 0x08;
                myParams.PenParamList[SelectIndex].writePSI[0x01] = 0;      //P_FirstP=0
                myParams.PenParamList[SelectIndex].writePSI[0x02] = 0;      //P_AnomalyP=0

                // Intermediate points at 28, 56, 83 and 95 percent of fill, stored big-endian in
                // bytes 5-6, 7-8, 9-10 and 11-12. With th 100 and sat 900, fill is 800 and the
                // points are 324, 548, 764 and 860.
                int thWork = (int)(th + (fill * 0.28));
                myParams.PenParamList[SelectIndex].writePSI[0x05] = (Byte)((thWork >> 8) & 0xFF);
                myParams.PenParamList[SelectIndex].writePSI[0x06] = (Byte)(thWork);
                thWork = (int)(th + (fill * 0.56));
                myParams.PenParamList[SelectIndex].writePSI[0x07] = (Byte)((thWork >> 8) & 0xFF);
                myParams.PenParamList[SelectIndex].writePSI[0x08] = (Byte)(thWork);
                thWork = (int)(th + (fill * 0.83));
                myParams.PenParamList[SelectIndex].writePSI[0x09] = (Byte)((thWork >> 8) & 0xFF);
                myParams.PenParamList[SelectIndex].writePSI[0x0A] = (Byte)(thWork);
                thWork = (int)(th + (fill * 0.95));
                myParams.PenParamList[SelectIndex].writePSI[0x0B] = (Byte)((thWork >> 8) & 0xFF);
                myParams.PenParamList[SelectIndex].writePSI[0x0C] = (Byte)(thWork);

                myParams.PenParamList[SelectIndex].writePSI[0x0F] = 3;                //sp1
                myParams.PenParamList[SelectIndex].writePSI[0x10] = 0xFF;             //sp2
                myParams.PenParamList[SelectIndex].writePSI[0x11] = 0;             //kvp
                myParams.PenParamList[SelectIndex].writePSI[0x12] = 0;
                myParams.PenParamList[SelectIndex].writePSI[0x13] = 0;
                myParams.PenParamList[SelectIndex].writePSI[0x14] = 0;
                myParams.PenParamList[SelectIndex].writePSI[0x15] = 0;
                myParams.PenParamList[SelectIndex].writePSI[0x16] = 25;
                myParams.PenParamList[SelectIndex].writePSI[0x17] = 0;
                myParams.PenParamList[SelectIndex].writePSI[0x18] = 125;
                myParams.PenParamList[SelectIndex].writePSI[0x19] = 1;
                myParams.PenParamList[SelectIndex].writePSI[0x1A] = 144;
                myParams.PenParamList[SelectIndex].writePSI[0x1B] = 2;
                myParams.PenParamList[SelectIndex].writePSI[0x1C] = 188;
                myParams.PenParamList[SelectIndex].writePSI[0x1D] = 3;
                myParams.PenParamList[SelectIndex].writePSI[0x1E] = 255;
                myParams.PenParamList[SelectIndex].writePSI[0x1F] = 3;
                myParams.PenParamList[SelectIndex].writePSI[0x20] = 255;

            }

            // Byte 0 is set to 0x08 in every case before sending, replacing the edit marker.
            myParams.PenParamList[SelectIndex].writePSI[0x00] = 0x08;


            // The pressure flag is written first, then the block. If either write fails, the
            // method returns false.
            if (UInt32.Parse(TPPenCtrlAPI.DLL_SUCCEEDED.ToString()) != SetPressureValid(myParams.PenParamList[SelectIndex].writePressure))
            {
                return false;
            }
            if (TPPenCtrlAPI.PenIODllSETPEN(-1, (uint)myParams.PenParamList[SelectIndex].ID, 2, myParams.PenParamList[SelectIndex].writePSI, PenParam.PSIsize) != TPPenCtrlAPI.DLL_SUCCEEDED)
            {
                return false;
            }

            // After success both copies are made equal, byte 0 included, and that byte is 0xFF.
            // IsDataChanged therefore sees no pressure edit, and the next displayPSITab reads the
            // block from the pen again.
            myParams.PenParamList[SelectIndex].readPSI[0] = 0xFF;
            myParams.PenParamList[SelectIndex].writePSI[0] = 0xFF;
            Array.Copy(myParams.PenParamList[SelectIndex].writePSI, myParams.PenParamList[SelectIndex].readPSI, PenParam.PSIsize);
            myParams.PenParamList[SelectIndex].readPressure = myParams.PenParamList[SelectIndex].writePressure;

            return true;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Alt+F4 arrives as Key.System with SystemKey F4. Marking it handled stops the keyboard
        /// from closing the window, which then closes only through its buttons.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.System) && (e.SystemKey == Key.F4))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shared handler for controls whose change only needs Apply enabled; their values are read
        /// from the controls when applied.
        /// </summary>
        private void ClickOnChanged(object sender, RoutedEventArgs e)
        {
            applyBtn.IsEnabled = true;
        }

        /// <summary>
        /// Builds the 4-byte pressure flag block: byte 0 is 1 or 0 for the flag, bytes 1 and 2 copy
        /// writePSI bytes 3 and 4, and byte 3 is 1. It is written as SETPEN type 1, the same type
        /// GetPressureValid reads.
        /// </summary>
        private uint SetPressureValid(bool PressureValid)
        {
            byte[] byteArray = new byte[4];

            byteArray[0] = Convert.ToByte(PressureValid);
            byteArray[1] = myParams.PenParamList[SelectIndex].writePSI[0x03];   //Saturation 1
            byteArray[2] = myParams.PenParamList[SelectIndex].writePSI[0x04];
            byteArray[3] = 0x1;   //PState_None

            return TPPenCtrlAPI.PenIODllSETPEN(-1, (uint)myParams.PenParamList[SelectIndex].ID, 1, byteArray, 4);
        }

        /// <summary>
        /// Reads the type 1 block into the caller's buffer, which must hold at least 4 bytes.
        /// displayPSITab treats byte 0 as the flag.
        /// </summary>
        private uint GetPressureValid(byte[] PressureMode)
        {
            return TPPenCtrlAPI.PenIODllGETPEN(-1, (uint)myParams.PenParamList[SelectIndex].ID, 1, PressureMode, 4);
        }

        /// <summary>
        /// The pressure radios set the working flag, enable or disable the pressure controls and
        /// enable Apply; the pen changes only on apply.
        /// </summary>
        private void PressureValidRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            myParams.PenParamList[SelectIndex].writePressure = true;
            UpdateUIOnPressChange(true);
            applyBtn.IsEnabled = true;
        }

        private void PressureInValidRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            myParams.PenParamList[SelectIndex].writePressure = false;
            UpdateUIOnPressChange(false);
            applyBtn.IsEnabled = true;
        }

        /// <summary>
        /// With pressure off, the sliders, the auto button and both marker lines are disabled.
        /// </summary>
        private void UpdateUIOnPressChange(bool bEnabled)
        {
            slider1.IsEnabled = bEnabled;
            slider2.IsEnabled = bEnabled;
            AutoPSI.IsEnabled = bEnabled;
            SatLine.IsEnabled = bEnabled;
            OnThLine.IsEnabled = bEnabled;
        }

    }
}
