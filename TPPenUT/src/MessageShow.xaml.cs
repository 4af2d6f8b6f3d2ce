/*
 * Shows a two-button modal confirmation that the caller fills with its texts before calling
 * ShowDialog. result stays 0 when button1 closes the window and becomes -1 for button2, so callers
 * test for a negative value. The constructor applies DPIUtil scaling and shrinks the border by
 * App.MyPer. The window can be dragged with the left mouse button, and Alt+F4 is swallowed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace TPPenUT
{
    /// <summary>
    /// MessageShow.xaml の相互作用ロジック
    /// </summary>
    public partial class MessageShow : Window
    {
        public int result = 0;


        public MessageShow()
        {
            InitializeComponent();

            DPIUtil.AdjustForDPI(this);
            // With MyPer at 1 the division would change nothing, so the border is rebuilt only for
            // other scales.
            if (App.MyPer != 1)
            {
                Thickness newBorderThickness = new Thickness(MessageWnd.BorderThickness.Left / App.MyPer,
                                                             MessageWnd.BorderThickness.Top / App.MyPer,
                                                             MessageWnd.BorderThickness.Right / App.MyPer,
                                                             MessageWnd.BorderThickness.Bottom / App.MyPer);
                MessageWnd.BorderThickness = newBorderThickness;
            }
     }

        /// <summary>
        /// メインウィンドウをタッチ/クリックされたときの処理
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ウィンドウのドラッグ操作
            if (e.ButtonState != MouseButtonState.Pressed)
            {
                return;
            }
            // DragMove is called only while the left button is pressed.
            DragMove();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // App.ButtonClickDelay runs before Close, and result keeps 0 to mean Yes.
            App.ButtonClickDelay();
            Close();
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();
            // Set before Close so the caller, which reads it after ShowDialog returns, sees -1.
            result = -1;
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Activate();        // 必要　これがないと非アクティブウィンドウに移行できない
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            //ALT + F4 ON
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                // イベント消費
                e.Handled = true;
            }
        }


    }
}
