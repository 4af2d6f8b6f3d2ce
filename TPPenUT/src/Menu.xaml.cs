/*
 * Shows a pop-up menu window near the mouse that lists each registered pen as a button, plus panel
 * settings, an optional New button and an Other group with Version and Exit. Loaded reads the
 * panel model names and input mode through TPPenCtrlAPI and counts the pens with a nonzero ID in
 * the shared myParams. It then builds the buttons, places the window at the bottom of the primary
 * screen's working area and starts a 100 ms timer whose ticks drive displayState. Clicking a
 * button opens a modal dialog with bShowing set, and losing activation stops the timer and closes
 * the menu. The static mutex is created at the end of Loaded and closed after each dialog or on
 * Unloaded.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;
using System.Runtime.InteropServices;

namespace TPPenUT
{
    /// <summary>
    /// Menu.xaml の相互作用ロジック
    /// </summary>
    public partial class Menu : Window
    {

        /// <summary>
        /// Filled in Loaded in display order, so only indexes 0 to MenuPen-1 are used. Each
        /// button's DataContext holds its slot index in myParams.PenParamList, which differs from
        /// its array position when an empty slot (ID 0) was skipped.
        /// </summary>
        MenuPenButton[] PenButtons = null;  //ペンボタンコンポーネント配列

        /// <summary>
        /// Loaded increments this from its current value once for each slot with a nonzero ID;
        /// displayState loops over this many PenButtons entries.
        /// </summary>
        public Int32 MenuPen = 0;   //登録ペン数

        /// <summary>
        /// Sequential layout with two 32-bit ints, so GetCursorPos can write X and Y straight into
        /// the struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public Int32 X;
            public Int32 Y;
        }; 

        [DllImport("USER32.dll")]
        static extern bool GetCursorPos(ref Win32Point pt);

        /// <summary>
        /// マウスの座標を取得
        /// </summary>
        /// <returns></returns>
        public static Point GetMousePosition()
        {
            // マウスのスクリーン座標を得る
            Win32Point w32Mouse = new Win32Point();
            // The return value is ignored, so on failure the point stays at (0,0). The result is
            // in screen pixels, and Loaded divides it by App.MyDPI before using it.
            GetCursorPos(ref w32Mouse);

            return new Point(w32Mouse.X, w32Mouse.Y);
        }

        /// <summary>
        /// Created and started in Loaded; MainMenu_Deactivated and Bt_Close check IsEnabled and
        /// stop it.
        /// </summary>
        DispatcherTimer mTimer = null;
        /// <summary>
        /// Counts timer ticks since the last battery and signal-strength refresh in displayState;
        /// Loaded sets it to 20 to force one refresh at once.
        /// </summary>
        Int32 StateCounter;

        /// <summary>
        /// Shared pen parameter set, which is passed on to each MainWindow dialog; it must be
        /// assigned before Loaded runs, because Loaded and displayState read it without a null
        /// check.
        /// </summary>
        public PointerParams myParams = null;   //ペンパラメータ受け渡し用

        /// <summary>
        /// Static, and created in Loaded with initial ownership.
        /// </summary>
        static private Mutex _UImutex = null;

        string InifilePath = App.MyDocumentFolder + @"\TPPenUT.ini";

        //メニューボタンの無効化
        private void MenuButtonDisabled(MenuButton btn)
        {
            // Greys the label and sets IsEnabled to false so the button no longer takes clicks.
            SolidColorBrush DisableForeground = new SolidColorBrush(Color.FromArgb(255, 90, 90, 90));
            btn.TextLabel.Foreground = DisableForeground;
            btn.IsEnabled = false;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Menu()
        {
            // カレントスレッドのカルチャをiniファイルで指定されたものに変更
            string cultureFileName = App.MyExecuteFolder + @"\Culture.ini";
            // The UI culture is set before InitializeComponent and before Loaded reads the
            // resource strings, so those strings come out in that culture. Any exception from
            // reading the file or from an unknown culture name is swallowed, and the thread keeps
            // its culture.
            if (System.IO.File.Exists(cultureFileName))
            {
                try
                {
                    MyCulture myCulture = new MyCulture(cultureFileName);
                    string culName = myCulture["CULTURE", "CULTURE"];
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(culName);
                }
                catch
                {
                }
            }
            // iniファイルを更新
            App.IsiniFileUpdate();

            InitializeComponent();
        }

        /// <summary>
        /// ペンの状態変更を表示
        /// </summary>
        private void displayState()
        {
            // Runs on each timer tick in two passes. The first pass, every tick, updates each
            // pen's switch highlight. The second pass, only when StateCounter has reached 20,
            // updates the wake, battery and signal-strength display.
            SByte sbRSSI = 0;
            Byte bVlevel = 0;

            SolidColorBrush BaseBrush = new SolidColorBrush(Color.FromArgb(255, 50, 50, 50));
            SolidColorBrush SWBrush = new SolidColorBrush(Color.FromArgb(255, 29, 146, 219));

            // 追加したペンで繰り返す
            for (int i = 0; i < MenuPen; i++)
            {
                // i is the display position; (int)btn.DataContext turns it into the PenParamList
                // slot. The switch counts as pressed when any bit of bPenSW within MyPenSW.SWALL
                // is set.
                MenuPenButton btn = PenButtons[i];
                
                // スイッチ情報を更新
                if ((myParams.PenParamList[(int)btn.DataContext].bPenSW & (byte)MyPenSW.SWALL) != 0)
                {
                    // スイッチが押されていたら色を変える
                    
                    btn.Dispatcher.Invoke(new Action(() =>
                    {
                        btn.PenRect.Fill = SWBrush;
                    }));
                    btn.Dispatcher.Invoke(new Action(() =>
                    {
                        btn.buttonBorder.Opacity = 0;
                    }));
                    
                }
                else
                {
                    // スイッチが押されていなかったら色を戻す
                    btn.Dispatcher.Invoke(new Action(() =>
                    {
                        btn.PenRect.Fill = BaseBrush;
                        btn.PenRect.StrokeThickness = 0;
                        // Invoke runs the delegate synchronously, so i still holds this
                        // iteration's value. The border is restored only for the first seven
                        // buttons, which keeps the eighth button's border at the 0 opacity Loaded
                        // gave it.
                        if (i < 7)
                        {
                            btn.buttonBorder.Opacity = 1;
                        }
                    }));
                }
               }

            // 状態画像はこの回数ごとに更新する
            StateCounter++;
            // Example: Loaded sets 20, so the first call passes and resets the counter to 0. Ticks
            // 1 to 19 then return here, and the 20th tick refreshes, about every 2 s at the 100 ms
            // interval.
            if (StateCounter < 20)
            {
                return;
            }

            //繰り返す
            for (int i = 0; i < MenuPen; i++)
            {
                MenuPenButton btn = PenButtons[i];

                // 受信RSSIと電池残量を取得
                sbRSSI = (sbyte)myParams.PenParamList[(int)btn.DataContext].bRSSI;
                // The cast on the line above turns the RSSI byte into a signed value, so 200
                // becomes -56 before it is passed to FillImage.GetStateImage.
                bVlevel = myParams.PenParamList[(int)btn.DataContext].bVoltage;


                // ペンが起きている
                if (myParams.PenParamList[(int)btn.DataContext].bWake != 0)
                {
                    // Awake pen: clears the not-connected text and shows the battery and signal
                    // images, and the pointer image too when App.myType is 7 or more.
                    btn.Dispatcher.Invoke(new Action(() =>
                    {
                        // 未接続表示を消す
                        btn.NotConnect.Content = "";

                        // 電池残量表示
                        btn.BatteryImage.Opacity = 1;
                        // 通信強度表示
                        btn.RSSIImage.Opacity = 1;
                        // ペン先画像表示 (hidden for App.myType below 7, as at load)
                        if (App.myType >= 7)
                        {
                            btn.PointerImage.Opacity = 1;
                        }
                        FillImage.GetStateImage(btn.BatteryImage, bVlevel, btn.RSSIImage, sbRSSI);
                    }));
                }
                else
                {
                    // Sleeping pen: resets the highlight and border, hides the battery and signal
                    // images and shows the not-connected text. The pointer image is left as it is.
                    btn.Dispatcher.Invoke(new Action(() =>
                    {
                        // ペンの色を戻す
                        btn.PenRect.Fill = BaseBrush;
                        if (i < 7)
                        {
                            btn.buttonBorder.Opacity = 1;
                        }
                        btn.PenRect.StrokeThickness = 0;

                        // 電池残量非表示
                        btn.BatteryImage.Opacity = 0;
                        // 通信強度非表示
                        btn.RSSIImage.Opacity = 0;

                        // ネットから外れている
                        btn.NotConnect.Content = TPPenUT.Properties.Resources.Menu_NotConnect;
                    }));
                }
                
            }
            StateCounter = 0;
        }

        //delegate method 定義
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // DispatcherTimer raises Tick on the UI thread, so each Dispatcher.Invoke in
            // displayState runs on that same thread.
            displayState();
        }

        /// <summary>
        /// ペンボタンのクリックイベント
        /// </summary>
        private void MenuPenButton_Click(object sender, RoutedEventArgs e)
        {
            // The handler is attached directly to each MenuPenButton, so sender is the button, and
            // its DataContext is the boxed slot index set in Loaded.
            MenuPenButton btn = (MenuPenButton)sender;

            //パラメータ詳細のインスタンスWindow作成
            MainWindow mWnd = new MainWindow();
            mWnd.myParams = myParams;
            mWnd.SelectIndex = (int)btn.DataContext;
            // Opening a modal dialog can deactivate the menu, and MainMenu_Deactivated then closes
            // it. While bShowing is true, MainMenu_Unloaded leaves the mutex alone, so it is
            // closed here after the dialog returns.
            bShowing = true;
            mWnd.ShowDialog();
            bShowing = false;
            _UImutex.Close();

            // スイッチの無限動作防止のためSW情報クリア
            for (int i = 0; i < PointerParams.ST_MAX_PEN; i++)
            {
                // Example: a slot with sw1 = 2 gets sw1, sw2, sw3 and sw4 all set to -1. Slots
                // whose sw1 is already -1 are left untouched, even if their other switches differ.
                if (myParams.PenParamList[i].QueryPenSW.sw1 != -1)
                {
                    myParams.PenParamList[i].QueryPenSW.sw1 =
                    myParams.PenParamList[i].QueryPenSW.sw2 =
                    myParams.PenParamList[i].QueryPenSW.sw3 =
                    myParams.PenParamList[i].QueryPenSW.sw4 = -1;
                }
            }
        }

        //ボタンがクリックされたときの処理
        /// <summary>
        /// 新規をクリック（登録ペンが8本未満の場合に表示される）
        /// </summary>
        private void Bt_New(object sender, RoutedEventArgs e)
        {
            //パラメータ詳細のインスタンスWindow作成
            MainWindow mWnd = new MainWindow();
            mWnd.myParams = myParams;
            mWnd.SelectIndex = 9;
            bShowing = true;
            mWnd.ShowDialog();
            bShowing = false;
            _UImutex.Close();
        }

        private void Bt_Version(object sender, RoutedEventArgs e)
        {
            VersionWnd vWnd = new VersionWnd();
            bShowing = true;
            vWnd.ShowDialog();
            bShowing = false;
            _UImutex.Close();
        }

        /// <summary>
        /// 終了をクリック
        /// </summary>
        private void Bt_Close(object sender, RoutedEventArgs e)
        {
            // result stays 0 unless button2 sets it to -1.
            MessageShow mWnd = new MessageShow();
            mWnd.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            mWnd.button1.Content = TPPenUT.Properties.Resources.ButtonYes;   // "はい"
            mWnd.button2.Content = TPPenUT.Properties.Resources.ButtonNo;    // "いいえ"
            mWnd.MessageText1.Text = TPPenUT.Properties.Resources.IsExitOK1; // "TPPenUTを"
            mWnd.MessageText2.Text = TPPenUT.Properties.Resources.IsExitOK2; // "終了してもよろしいですか？"
            bShowing = true;
            mWnd.ShowDialog();
            bShowing = false;

            // Only the No button makes result negative; the menu then stays open and only the
            // mutex is released.
            if (0 > mWnd.result)
            {
                _UImutex.Close();
                return;
            }
            
            System.Windows.Application.Current.Shutdown();

            //状態監視停止
            if (mTimer.IsEnabled)
            {
                mTimer.Stop();
            }

            // メニュー終了
            Close();
            
        }
        
        /// <summary>
        /// メニューがアクティブでなくなった時コールされる
        /// </summary>
        void MainMenu_Deactivated(object sender, EventArgs e)
        {
            //状態監視停止
            if (mTimer.IsEnabled)
            {
                // Makes the menu act as a pop-up: any loss of activation stops the timer, calls
                // App.DoEvents and closes the window.
                mTimer.Stop();
            }
            
            App.DoEvents();
            // メニュー終了
            Close();
        }

        private bool bShowing = false;

        private void MainMenu_Loaded(object sender, RoutedEventArgs e)
        {
            // パネルにLabel_Model1～Label_Model3に型番を表示する
            if ((App.MySystemStatus & (Byte)App.PanelExist) != 0)
            {
                // Runs only when the PanelExist bit is set in App.MySystemStatus.
                string strPanModel   = "";
                uint retLength;
                uint panelCount = App.NumTP;
	
	            // The wide-board setting is loaded before it is queried on the next lines.
	            retLength = TPPenCtrlAPI.PenIODllLoadWideBoardModeSetting();
	            uint wideORside = 0;
	            uint WideBoardMode = 0;

	            // Wide-board mode applies when the query returns 1 and wideORside is 1. Model
	            // names are then not read, and the first label shows the wide-board text instead.
	            if ( (TPPenCtrlAPI.PenIODllGetWideBoardMode(ref wideORside, ref WideBoardMode)== 1) && (wideORside == 1) )
	            {
                    // ワイドボード接続モードの場合
                   Label_ModelNumber1.Content = TPPenUT.Properties.Resources.Menu_WideBoardMode;
	            }
	            else
	            {
                    // パネル情報
                    retLength = TPPenCtrlAPI.PenIODllTPFirmOpenPort();
                    // count advances only on a successful model read. The first success goes to
                    // label 1, the second to label 2, and every later one to label 3. Example:
                    // with four panels and every read succeeding, label 3 ends up showing the
                    // fourth model.
                    int count = 0;
                    for (int i = 0; i < panelCount; i++)
                    {
                        // retLength still holds the result of opening the port, so if that open
                        // failed, no iteration reads anything.
                        if (retLength == TPPenCtrlAPI.DLL_SUCCEEDED)
                        {
                            //型番を取得
                            uint length = 256;
                            // Capacity and the length passed to the DLL are both 256.
                            StringBuilder buf = new StringBuilder((int)length); //型番
                            if (TPPenCtrlAPI.DLL_SUCCEEDED == TPPenCtrlAPI.PenIODllGetTPModelName(buf, length, i))
                            {
                                strPanModel = buf.ToString();
                                if (count == 0)
                                {
                                    Label_ModelNumber1.Content = strPanModel;
                            }
                                else if (count == 1)
                            { 
                                    Label_ModelNumber2.Content = strPanModel;
                            }
                                else
                            {
                                    Label_ModelNumber3.Content = strPanModel;
                                }
                                count++;
                            }
                        }
                    }
                    // Closes the port whether or not the open succeeded.
                    retLength = TPPenCtrlAPI.PenIODllTPFirmClosePort();
                }
            }

            // パネル無接続の場合
            if ((App.MySystemStatus & (Byte)App.PanelExist) == 0)
            {
                // No panel: the panel button shows the not-connected text, is disabled, and
                // App.SelectIcon is called.
                PanelButton.TextLabel.Content = TPPenUT.Properties.Resources.Menu_NotConnect;
                MenuButtonDisabled(PanelButton);
                App.SelectIcon();
            }
            else
            {
                // If GetInputMode fails, App.MyPanelInputMode keeps its earlier value, and the
                // button label below is chosen from that.
                uint tmpInput = 0;
                //ペン・ナビ・デジの入力方法をパネルから取得
                if (TPPenCtrlAPI.DLL_SUCCEEDED == TPPenCtrlAPI.GetInputMode(ref tmpInput))
                {

                    App.LocalSetting.InputMode = (InputMode)tmpInput;
                    App.MyPanelInputMode = (InputMode)tmpInput;

                }
				// パネルからとった入力方法でパネル画面を更新する
				if (App.MyPanelInputMode == InputMode.Standard)
				{
					PanelButton.TextLabel.Content = TPPenUT.Properties.Resources.PanelSetN;
				}
				else if (App.MyPanelInputMode == InputMode.Pen)
				{
					PanelButton.TextLabel.Content = TPPenUT.Properties.Resources.PanelSetP;
				}
				else
				{
					// Any mode other than Standard or Pen uses the PanelSetD text.
					PanelButton.TextLabel.Content = TPPenUT.Properties.Resources.PanelSetD;
				}
            }
            
            // PCが接続されていない時はペンIDを無しに
            if ((App.MySystemStatus & (Byte)App.DongleExist) == 0)
            {

                // Without the dongle bit, every ID in the shared myParams is cleared. MenuPen then
                // counts 0, and no pen buttons are created.
                for (int i = 0; i < PointerParams.ST_MAX_PEN; i++)
                {
                    myParams.PenParamList[i].ID = 0;
                }
            }

            // 登録ペンの数を正確に把握する
            for (int i = 0; i < PointerParams.ST_MAX_PEN; i++)
            {
                if (0 != myParams.PenParamList[i].ID)
                {
                    // Example: IDs nonzero in slots 0 and 2 give MenuPen 2.
                    MenuPen++;
                }
            }

            //ペンボタンをSWの上に追加
            PenButtons = new MenuPenButton[PointerParams.ST_MAX_PEN];
            // Sums the heights of everything stacked in ButtonStack so the window can be placed
            // with its bottom at the bottom of the working area.
            double btnHeightSum = 0 ;
            // Becomes false as soon as an empty slot is met before the loop stops, which forces
            // the New button below.
            Boolean bAdd8Pen = true;
            int penIndex = 0;
            for (int i = 0; i < PointerParams.ST_MAX_PEN; i++)
            {
                // Example: with pens in slots 0 and 2, slot 0 becomes button 0, slot 1 is skipped
                // and clears bAdd8Pen, slot 2 becomes button 1, and at slot 3 penIndex 2 reaches
                // MenuPen and the loop stops.
                if (penIndex >= MenuPen)
                {
                    break;                
                }
                              
                if (myParams.PenParamList[i].ID == 0)
                {
                    bAdd8Pen = false;
                    continue;
                }

                MenuPenButton btn = new MenuPenButton();
                // The boxed slot index, unboxed later with (int) in displayState and
                // MenuPenButton_Click.
                btn.DataContext = (object)i;
                btn.PenName.Content = TPPenUT.Properties.Resources.Menu_Pen + myParams.PenParamList[i].number;
                // Below type 7 the pointer image is hidden, and displayState shows it again only
                // at type 7 or more.
                if (App.myType < 7)
                {
                    btn.PointerImage.Opacity = 0;
                }
                else
                {
                    FillImage.GetPointImage(btn.PointerImage, myParams.PenParamList[i].iniParam.color, myParams.PenParamList[i].iniParam.form, myParams.PenParamList[i].iniParam.custom, 1);
                }
                btn.BatteryImage.Opacity = 0;
                btn.RSSIImage.Opacity = 0;
                btn.Click += new RoutedEventHandler(this.MenuPenButton_Click);
                ButtonStack.Children.Add(btn);
                btnHeightSum += btn.Height;               //ボタン列の合計高さ使う
                PenButtons[penIndex] = btn;
                penIndex++;
            }

            // Hides the eighth button's border; displayState's i < 7 checks never set it back.
            if (MenuPen >= 8)
            {
                PenButtons[7].buttonBorder.Opacity = 0;
            }


            StateCounter = 20;      // 強制的にペンの画像１回更新する時の設定
            displayState();

            //クライアント数が８未満の場合は空ボタンを用意
            if (bAdd8Pen == false || (MenuPen < PointerParams.ST_MAX_PEN))
            {
                // Added when any slot was empty before the loop stopped or there are fewer pens
                // than ST_MAX_PEN. It is disabled when the dongle bit is clear.
                MenuButton btn = new MenuButton();
                btn.Name        = "NewButton";

                btn.TextLabel.Content = TPPenUT.Properties.Resources.Menu_New;
                btn.Click += new RoutedEventHandler(this.Bt_New);
                ButtonStack.Children.Add(btn);
                btnHeightSum += btn.Height;               //ボタン列の合計高さ使う
                if ((App.MySystemStatus & (Byte)App.DongleExist) == 0)
                {
                    MenuButtonDisabled(btn);
                }
            }

            //その他ボタン追加
            MenuTitleBtn otherBtn = new MenuTitleBtn();
            otherBtn.Name               = "VerButton";
            otherBtn.title.Content      = TPPenUT.Properties.Resources.Menu_Other;
            otherBtn.btn1.TextLabel.Content = TPPenUT.Properties.Resources.Menu_Version;
            otherBtn.btn1.Click         += new RoutedEventHandler(this.Bt_Version);
            otherBtn.btn2.TextLabel.Content = TPPenUT.Properties.Resources.Menu_Exit;
            otherBtn.btn2.Click         += new RoutedEventHandler(this.Bt_Close);
            ButtonStack.Children.Add(otherBtn);
            btnHeightSum += otherBtn.Height;
            // The stack's top margin is part of the height the window needs.
            btnHeightSum += ButtonStack.Margin.Top;

            //メニューの表示位置を決める
            Point position = GetMousePosition(); //マウスの位置
            // Working-area width in pixels divided by App.MyDPI, putting it in the same units as
            // MainMenu.Width.
            double width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / App.MyDPI;
            
            //DPI対応
            DPIUtil.AdjustForDPI(this);
            btnHeightSum = btnHeightSum * 1.0 / App.MyPer;      //各コンポーネントの座標はDPI対応後は行えないので実行前にここで行う
            
            // Keeps the menu on screen. Example: width 1920, cursor X 1800 and menu width 300 give
            // 2100 > 1920, so Left becomes 1620.
            if (position.X / App.MyDPI + MainMenu.Width > width)
            {
                MainMenu.Left = width - MainMenu.Width;
            }
            else
            {
                MainMenu.Left = position.X / App.MyDPI;              //タップした位置のX軸に移動
            }

            btnHeightSum += ButtonStack.Margin.Bottom;
            // Bottom-aligns the menu: Top is the working-area height in the same units minus the
            // total button height.
            MainMenu.Top = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height) / App.MyDPI - btnHeightSum; //最下に移動
            
            //初めの状態監視設定
            mTimer = new DispatcherTimer();
            // At 100 ms with the 20-tick threshold in displayState, switch colours update every
            // tick and the battery and signal display about every 2 s.
            mTimer.Interval = TimeSpan.FromMilliseconds(100);
            mTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            mTimer.Start();

            MainMenu.Deactivated += new EventHandler(MainMenu_Deactivated);

            
            //ライン位置調整
            menuLine0.X1 = label0.Margin.Left / App.MyPer + label0.RenderSize.Width / App.MyPer + 20 / App.MyPer;
            // Same formula as the line above: the label's left margin plus its rendered width plus
            // 20, each divided by App.MyPer.
            menuLine1.X1 = label1.Margin.Left / App.MyPer + label1.RenderSize.Width / App.MyPer + 20 / App.MyPer;
            menuLine2.X1 = label2.Margin.Left / App.MyPer + label2.RenderSize.Width / App.MyPer + 20 / App.MyPer;

            MainMenu.Activate();        // 必要　これがないと非アクティブウィンドウに移行できない

            //多重起動防止
            // Close()で終了するのでUnloadedで解放する
            _UImutex = new Mutex(true, "SHARP_TPPENMENU");
        }
        
        //パネル設定をクリック
        private void PanelButton_Click(object sender, RoutedEventArgs e)
        {
            // Set before the dialog is created so MainMenu_Unloaded does not close the mutex while
            // the panel settings are open.
            bShowing = true;
            PanelSetting testWnd = new PanelSetting();
            testWnd.mode = App.MyPanelInputMode;
            testWnd.ShowDialog();
            bShowing = false;
            _UImutex.Close();
        }

        private void MainMenu_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
        

        /// <summary>
        ///ALT + F4 キーダウン時の処理。ALT + F4を禁止するセキュリティ対策を実施
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainMenu_KeyDown(object sender, KeyEventArgs e)
        {
            //ALT + F4 ON
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                // イベント消費
                e.Handled = true;
            }
        }

        private void MainMenu_Unloaded(object sender, RoutedEventArgs e)
        {
            // MessageBoxで確認した時はClose()してもUnloadedが後になるので
            // そういう場合以外で解放する
            if (bShowing == false)
            {
                // Runs on the normal path, when the menu is closed by deactivation with no dialog
                // open.
                _UImutex.Close();
            }
        }

    }
}
