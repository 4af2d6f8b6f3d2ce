/*
 * Modal dialog that pairs the pen at PenIndex, which is 0-based while the DLL takes it 1-based.
 * Window_Loaded starts PairingTask on a worker task. The task tries pairing up to three times and
 * stops early on success or once the cancel button has set bCancel. It then disables pairing and
 * marshals Close back to the UI thread. The outcome is left in result, and an error from the
 * disable call overrides the pairing result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading.Tasks;

namespace TPPenUT
{
    /// <summary>
    /// Pairing.xaml の相互作用ロジック
    /// </summary>
    public partial class Pairing : Window
    {
        public uint result = TPPenCtrlAPI.DLL_SUCCEEDED;
        /// <summary>
        /// Zero-based pen slot; the title and the DLL calls both use PenIndex + 1.
        /// </summary>
        public uint PenIndex = 0;
        public bool bCancel = false;

        public Pairing()
        {
            InitializeComponent();
            DPIUtil.AdjustForDPI(this);
        }

        private void PairingTask()
        {
            uint err;
            //timeoutタイムで3回実行
            for (int i = 0; i < 3; i++)
            {
                result = TPPenCtrlAPI.PenIODllExecutePairing(PenIndex + 1);
                // A failed attempt is followed by a 100 ms wait before the next try, and the
                // failure code stays in result.
                if (result == TPPenCtrlAPI.DLL_SUCCEEDED || bCancel)
                    break;

                //しっかりペンを真下に向けないとすぐにタイムアウトしてしまうので、
                //ここでタイムアウト同様のウェイトをかける
                System.Threading.Thread.Sleep(100);
            }
            //コマンドを送信して、Cancelされないように切る
            err = TPPenCtrlAPI.PenIODllDisablePairing(PenIndex + 1);
            if (err != TPPenCtrlAPI.DLL_SUCCEEDED)
                result = err;

            // Close has to run on the window's thread, because PairingTask runs on a task started
            // from Window_Loaded.
            this.Dispatcher.Invoke((System.Action)(() =>
            {
                Close();
            }));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PairTitle.Text = Properties.Resources.MainB_Pen + (PenIndex + 1) + " " + Properties.Resources.PairNotReg;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                PairingTask();
            });
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();
 
            // Cancels the DLL call in progress, then sets bCancel so the loop does not start
            // another attempt.
            TPPenCtrlAPI.PenIODllCancelPairing();
            bCancel = true;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
                DragMove();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Marks Alt+F4 as handled so pairing cannot be abandoned that way.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                e.Handled = true;
            }
        }
    }
}
