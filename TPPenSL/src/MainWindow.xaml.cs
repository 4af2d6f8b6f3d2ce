/*
 * Shows a window over the whole desktop with a circular spotlight whose center, radius and opacity
 * are set by custom window messages from another process. Window_Loaded first sizes the window
 * from the DPI and monitor layout, then starts a background thread running SpotlightLoop and hooks
 * WndProc into the window's messages. WndProc divides each incoming value by MyPer, stores it in
 * static fields and signals an AutoResetEvent. SpotlightLoop wakes on that signal and rebuilds the
 * ellipse and opacity on the UI thread; WM_CLOSE sets pos.X to -1, which ends the loop.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;

namespace TPPenSL
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        #region メッセージ定義
        private const int WM_CLOSE = 0x0010;          //!< Windowが閉じた
        /// <summary>
        /// For these four messages the value arrives in wParam: a coordinate or size kind that
        /// WndProc scales, or an opacity percentage.
        /// </summary>
        private const int WM_SPOTLIGHTPOSX = 0x13FB;  //!< 録画用可視化x座標
        private const int WM_SPOTLIGHTPOSY = 0x13FA;  //!< 録画用可視化y座標
        private const int WM_SPOTLIGHTSIZE = 0x13F9;  //!< 録画用可視化の径
        private const int WM_SPOTLIGHTTRANS = 0x13F8; //!< 録画用可視化の透過
        #endregion

        #region アライアンスプロパティ
        private const int SIZE_LARGE = 168;     //!< デフォルトサイズ
        private const int SIZE_MIDDLE = 96;     //!< デフォルトサイズ
        private const int SIZE_SMALL = 60;      //!< デフォルトサイズ
        private const int LOGPIXELSX = 88;      //!< X DPI取得のためのパラメタ
        private const int LOGPIXELSY = 90;      //!< Y DPI取得のためのパラメタ
        /// <summary>
        /// Ratio of the DPI in use to the default 96, e.g. 1.5 at 144 DPI; every incoming
        /// coordinate and radius is divided by it.
        /// </summary>
        static double MyPer = 0;                //!< 画面スケールがデフォルトの何倍か

        private static System.Windows.Point mySize; //!< 画面横、縦サイズ
        /// <summary>
        /// Spotlight center, written by WndProc on the UI thread and read by SpotlightLoop; a
        /// negative X is the stop signal.
        /// </summary>
        private static System.Windows.Point pos;    //!< マウス座標
        #endregion

        #region Win32 API ラップ

        // システムメトリックを取得する定数
        static int SM_CXVIRTUALSCREEN = 78;      //!< 幅
        // ディスプレイが複数ある場合はこっち
        [DllImport("USER32.dll")]
        private static extern bool SetProcessDPIAware();
        [DllImport("USER32.dll")]
        private static extern IntPtr GetWindowDC(IntPtr hwnd);
        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int index);
        [DllImport("USER32.dll")]
        private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);
        [DllImport("USER32.dll")]
        private static extern int GetSystemMetrics(int smIndex);
        [DllImport("user32.dll")]
        static extern int ShowCursor(bool bShow);
        [DllImport("USER32.dll")]
        static extern bool GetCursorPos(ref Win32Point pt);

        // SetCursorPos と mouse_event は、カーソルを指定位置に動かし、指定箇所をクリックします。
        [DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall)]
        static extern void SetCursorPos(int X, int Y);
        [DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall)]
        static extern void mouse_event(int dwFlags, int dx, int dy, int cButtons, int dwExtraInfo);

        [DllImport("user32.dll")]
        static extern bool EnumDisplayMonitors(IntPtr hdc, IntPtr lprcClip, MonitorEnumDelegate lpfnEnum, IntPtr dwData);
        [DllImport("SHCore.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void GetDpiForMonitor(IntPtr hmonitor, MonitorDpiType dpiType, ref uint dpiX, ref uint dpiY);
        private delegate bool MonitorEnumDelegate(IntPtr hMonitor, IntPtr hdcMonitor, ref Win32Rect lprcMonitor, IntPtr dwData);

        public enum MonitorDpiType
        {
            Effective = 0,
            Angular = 1,
            Raw = 2
        }

        private struct MonitorInfo
        {
            public uint size;
            public Rect monitor;
            public Rect work;
            public uint flags;
        }
        #endregion

        #region カーソル制御

        /// <summary>
        /// Starts signaled so the loop's first wait returns at once and draws the initial centered
        /// spotlight. Each Set releases one wait, so several messages arriving before a redraw
        /// collapse into one pass using the latest field values.
        /// </summary>
        private static readonly AutoResetEvent waitEvent = new AutoResetEvent(true);    //!< 非同期-同期制御用オブジェクト
        private static int size = SIZE_MIDDLE; //!< Spotlightのデフォルトサイズ
        private static int trans = 60;          //!< Spotlightの透明度
        private static int SizeMultiplier = 1;    //!< 1-フルHD相当以下 2-フルHDより大きい

        #region たぶん、マルチモニターの情報を得る
        /// <summary>
        /// Filled by MonitorEnum: PrimaryDPI is the effective DPI of the monitor at left edge 0,
        /// and DPI2 takes any monitor DPI differing from DPI1.
        /// </summary>
        private static UInt32 PrimaryDPI = 0;
        private static UInt32 DPI1 = 0;
        private static UInt32 DPI2 = 0;

        #endregion

        void SpotlightLoop()
        {
            while (true)
            {
                waitEvent.WaitOne();
                if (pos.X < 0)
                {
                    break;
                }
                // Invoke runs the update on the UI thread, which owns ScreenArea and MyPath, and
                // blocks this thread until it is done.
                this.Dispatcher.Invoke(
                (ThreadStart)(() =>
                {
                    ScreenArea.Geometry2 = new EllipseGeometry(pos, size, size);
                    // trans is a percentage, so 60 gives an opacity of 0.6.
                    MyPath.Opacity = trans / 100d;
                }));
            }
        }

        /// <summary>
        /// Runs on the UI thread as an HwndSource hook; it never sets handled and returns zero, so
        /// every message, WM_CLOSE included, still reaches normal window processing.
        /// </summary>
        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SPOTLIGHTPOSX)
            {
                int nx = wParam.ToInt32();
                // With MyPer 1.5, an incoming 1500 becomes 1000, then is clamped to 0..mySize.X,
                // so only WM_CLOSE can make pos.X negative.
                nx = (int)(nx / MyPer);
                if(nx < 0)
                {
                    nx = 0;
                }
                if(nx > mySize.X)
                {
                    nx = (int)mySize.X;
                }
                pos.X = nx;
                waitEvent.Set();             // waitEvent.Set() で、待っていた処理が流れる
            }
            if (msg == WM_SPOTLIGHTPOSY)
            {
                int ny = wParam.ToInt32();
                ny = (int)(ny / MyPer);
                if (ny < 0)
                {
                    ny = 0;
                }
                if (ny > mySize.Y)
                {
                    ny = (int)mySize.Y;
                }
                pos.Y = ny;
                waitEvent.Set();             // waitEvent.Set() で、待っていた処理が流れる
            }
            if (msg == WM_SPOTLIGHTSIZE)
            {
                // 2 selects small, 1 middle, any other value large. With kind 1, SizeMultiplier 2
                // and MyPer 1.5: 96 * 2 = 192, then 192 / 1.5 = 128 as the radius.
                int sizeKind = wParam.ToInt32();
                if (sizeKind == 2)
                {
                    size = SIZE_SMALL * SizeMultiplier;
                }
                else if (sizeKind == 1)
                {
                    size = SIZE_MIDDLE * SizeMultiplier;
                }
                else
                {
                    size = SIZE_LARGE * SizeMultiplier;
                }

                size = (int)(size / MyPer);
                waitEvent.Set();             // waitEvent.Set() で、待っていた処理が流れる
            }
            if (msg == WM_SPOTLIGHTTRANS)
            {
                trans = wParam.ToInt32();
                waitEvent.Set();             // waitEvent.Set() で、待っていた処理が流れる
            }
            else if (msg == WM_CLOSE)
            {
                // A value the clamps above can never produce, so SpotlightLoop breaks on its next
                // wake.
                pos.X = -1;
                waitEvent.Set();                // waitEvent.Set() で、待っていた処理が流れる
            }
            return IntPtr.Zero;
        }

        //!< ウィンドウの位置とサイズを設定する
        void GetMyWindowSettings()
        {
            //ウィンドウズ全体の左、上、幅、高の順に設定
            this.Left = 0;
            this.Top = 0;

            // アプリケーションをDPI対応にします (既定で対応しておらず、旧世代の画面サイズ論理値を読み込ませます)
            SetProcessDPIAware();

            // 「デスクトップのDC」を取得します
            IntPtr dc = GetWindowDC(IntPtr.Zero);

            // DC(DisplayContext)から、画面のDPIを得て変数xに
            int x = GetDeviceCaps(dc, LOGPIXELSX);
            int y = GetDeviceCaps(dc, LOGPIXELSY);


            // 後始末
            ReleaseDC(IntPtr.Zero, dc);

            // 120 DPI gives 1.25. GetAllMonitor also fills PrimaryDPI when it enumerates monitors,
            // which the branch below can use.
            MyPer = x / 96d;
            double left = 0;
            int virtualScreenWidth, virtualScreenHeight;
            int numDisplays = 1;

            // 簡易判定
            if (GetAllMonitor((uint)x))
            {
                // Takes the most negative monitor X in pixels, so left stays 0 unless a monitor
                // sits left of the primary; -1920 at MyPer 1.25 becomes -1536.
                foreach (var screen in System.Windows.Forms.Screen.AllScreens)
                {
                    if (screen.Bounds.X < left)
                    {
                        left = screen.Bounds.X;
                    }
                }
                left = left / MyPer;

                // 仮想デスクトップ全体の幅
                this.Width = System.Windows.SystemParameters.VirtualScreenWidth;
                // 仮想デスクトップ全体の高さ
                this.Height = System.Windows.SystemParameters.VirtualScreenHeight;
                // 仮想デスクトップの最左上端(-の値が入る事もある)
                this.Left = left;

                // 仮想デスクトップの最大化サイズ
                virtualScreenWidth = GetSystemMetrics(SM_CXVIRTUALSCREEN);
                numDisplays = System.Windows.Forms.Screen.AllScreens.Length;
            }
            else
            {
                // Reached when monitor widths or DPIs differ; the window then covers only the
                // primary screen.
                virtualScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                virtualScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

                // マルチウィンドウでなければ、プライマリディスプレイ側のDPIで管理する
                if (PrimaryDPI != 0)
                {
                    // PrimaryDPI stays 0 when GetAllMonitor returned before enumerating, such as
                    // on a width mismatch, so the system DPI from above is kept.
                    MyPer = PrimaryDPI / 96d; // SystemParameters.PrimaryScreenWidthの値で良いらしい。
                }

                this.Left = 0;
                if (MyPer != 1)
                {
                    this.Width = virtualScreenWidth / MyPer;
                    this.Height = virtualScreenHeight / MyPer;
                }
                else
                {
                    this.Width = virtualScreenWidth;
                    this.Height = virtualScreenHeight;
                }
            }


            // Average pixel width per monitor: two 2560-wide monitors give 5120 / 2 = 2560,
            // doubling the spotlight sizes; in the primary-only branch numDisplays stays 1.
            if ((virtualScreenWidth / numDisplays) > 1920)
            {
                SizeMultiplier = 2;
            }
        }


        /// <summary>
        /// Order matters: GetMyWindowSettings sets Width and Height before mySize, the cover
        /// rectangle and the center are taken from them, and all of these are set before the thread
        /// starts so its first pass draws the centered spotlight.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Spotlight、マウスの位置を初期化する。 

            GetMyWindowSettings();

            mySize.X = Width;                                                                                // Mainwindowの横の幅
            mySize.Y = Height;                                                                               // Mainwindowの縦の幅
            ScreenArea.Geometry1 = new RectangleGeometry(new Rect(0, 0, Width, Height));    // Spotlight部分を除いて覆いをかける

            pos.X = Width / 2;
            pos.Y = Height / 2;

            // 本処理
            // マウスの位置制御プロセス

            Thread spotlightThread = new Thread(SpotlightLoop);
            spotlightThread.Start();

            // 相手からのメッセージ待ち受けプロセス
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            // From here on WndProc receives the window's messages, including the custom ones sent
            // by the other process.
            source.AddHook(new HwndSourceHook(WndProc));

            // マウスカーソルを消す
            Mouse.OverrideCursor = Cursors.None;
            System.Windows.Forms.Cursor.Hide();
        }


        //!< マウスカーソルの位置座標を得る
        public static System.Windows.Point GetMousePosition()
        {
            // Returns the cursor position in raw screen pixels, without the MyPer scaling applied
            // to incoming messages.
            var w32Mouse = new Win32Point();
            GetCursorPos(ref w32Mouse);

            return new System.Windows.Point(w32Mouse.X, w32Mouse.Y);
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        private struct Win32Point
        {
            public Int32 X;
            public Int32 Y;
        };

        /// <summary>
        /// The native RECT that EnumDisplayMonitors hands to its callback: four integers.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        private struct Win32Rect
        {
            public Int32 Left;
            public Int32 Top;
            public Int32 Right;
            public Int32 Bottom;
        };
        #endregion

        public MainWindow()
        {
            InitializeComponent();
        }

        #region マルチディスプレイ仮想デスクトップの大きさ
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Callback for EnumDisplayMonitors, called once per monitor; returning true continues the
        /// enumeration.
        /// </summary>
        bool MonitorEnum(IntPtr hMonitor, IntPtr hdcMonitor, ref Win32Rect lprcMonitor, IntPtr dwData)
        {
            uint x = 1, y = 1;

            // x and y start at 1 and are overwritten by the monitor's effective DPI; with
            // PreserveSig false a failing call throws instead.
            GetDpiForMonitor(hMonitor, MonitorDpiType.Effective, ref x, ref y);
            // DPI1 holds the DPI passed into GetAllMonitor, so DPI2 ends as the last monitor DPI
            // that differs from it.
            if(DPI1 != x)
            {
                DPI2 = x;
            }

            // これらマルチモニター限定の動作で、プライマリディスプレイ位置がゼロでないことはあり得ないと思うに至ったので、hMonitorのマルチプレックスをスルー
            if (lprcMonitor.Left == 0)
            {
                PrimaryDPI = x;
            }
            return true;
        }
        /// <summary>
        /// Returns true when one display is present, when all widths match and the OS version is
        /// below 6.2, or when every monitor's effective DPI equals dpi; false on any width or DPI
        /// difference.
        /// </summary>
        private bool GetAllMonitor(uint dpi)
        {
            // ディスプレイが複数個あるか
            if (System.Windows.Forms.Screen.AllScreens.Length < 2) { return true; }

            // 各ディスプレイのサイズがすべて同じか
            int prevWidth = 0;
            foreach (var screen in System.Windows.Forms.Screen.AllScreens)
            {
                var width = screen.Bounds.Width;
                var height = screen.Bounds.Height;

                if (prevWidth != 0 && prevWidth != width)
                {
                    return false;
                }

                prevWidth = width;
            }

            // Windowsのバージョン取得 (DPI判定用)
            var os = Environment.OSVersion;

            // Major plus minor divided by 10, e.g. 6.1; below 6.2 the per-monitor DPI query is
            // skipped.
            if((os.Version.Major + (os.Version.Minor / 10d)) < 6.2)
            {
                return true;
            }

            MonitorEnumDelegate del = MonitorEnum;
            // Both start at the system DPI so that, after enumeration, any difference means some
            // monitor's DPI differs from it.
            DPI1 = DPI2 = dpi;

            // 各ディスプレイのDPIを取得し、DPIが違っていればはじく
            EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, del, IntPtr.Zero);
            if (DPI1 != DPI2)
            {
                return false;
            }
            return true;
        }
        #endregion

    }
}
