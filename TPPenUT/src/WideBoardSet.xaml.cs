/*
 * Runs a full-screen window in which the user touches each display in turn, so that a touch device
 * instance can be assigned to each display index. A background thread moves a label over the
 * current display, waits for a touch through the API, rejects a device that was already assigned,
 * and advances only on a new device. At the end it passes all four slots to the API and closes the
 * window. Escape cancels through a shared flag, and the UI thread waits briefly for the thread to
 * finish.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Threading;
using System.Windows.Controls;

namespace TPPenUT
{
    public partial class WideBoardSet : Window
    {
        public int m_iDisplayNum = 2;
        /// <summary>
        /// Four slots, one per display index; an empty string means no device was assigned to that
        /// index.
        /// </summary>
        private string[] m_strDeviceInstance = new string[4];
        /// <summary>
        /// Set while the worker thread runs and cleared when it finishes; volatile because both the
        /// UI thread and the worker read and write these flags.
        /// </summary>
        public volatile Boolean m_bSetIndex = false;
        public volatile Boolean m_bCancel = false;

        public WideBoardSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When the worker is running, this sets the cancel flag and aborts the pending wait in the
        /// API, then polls every 10 ms for up to 100 polls (about one second) until the worker
        /// clears m_bSetIndex. If the worker was not running, the loop exits at once and the window
        /// closes directly.
        /// </summary>
        void Cancel()
        {
            if (m_bSetIndex)
            {
                m_bCancel = true;
                TPPenCtrlAPI.CancelMultiDisplayIndex();
            }
            for (int i = 0; i < 100; i++)
            {
                if (!m_bSetIndex)
                {
                    break;
                }
                Thread.Sleep(10);
            }

            WideBoardModeWindow.Dispatcher.Invoke(() =>
            {
                Close();
            });
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.System) && (e.SystemKey == Key.F4))
                e.Handled = true;

            if (e.Key == Key.Escape)
            {
                Cancel();
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WideBoardModeWindow.Top = 0;
            WideBoardModeWindow.Left = 0;
            // Covers the whole primary screen, so the label can be placed over any display's share
            // of the width.
            WideBoardModeWindow.Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            WideBoardModeWindow.Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            Thread th = new Thread(new ThreadStart(touchThread));
            th.Start();
        }

        public void touchThread()
        {
            m_bSetIndex = true;
            int iWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            int iHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            // The width is scaled by App.MyDPI before the per-display label offsets are computed.
            iWidth = (int)(iWidth / App.MyDPI);
            UInt32 uTryTime = 0, ret;

            // Clears every slot, so any index that is never filled is passed on as an empty
            // string.
            for (UInt32 i = 0; i < 4; i++) m_strDeviceInstance[i] = "";

            // A cancel while the thread sleeps ends the loop before another touch wait starts.
            for (UInt32 i = 0; i < m_iDisplayNum && !m_bCancel; )
            {
                UInt32 x = i;
                WBlabel.Dispatcher.Invoke(() =>
                {
                    // Integer division splits the width evenly; for a scaled width of 1920 and two
                    // displays, x=0 gives 700 and x=1 gives 960+700 = 1660.
                    double left = (iWidth / m_iDisplayNum) * x + 700;
                    Thickness temp = new Thickness(left, iHeight / 4, 0, 0);
                    this.WBlabel.Margin = temp;
                });
                // Blocks until a touch is reported or the wait is cancelled, and writes the
                // touched device's instance string into slot i.
                ret = TPPenCtrlAPI.SetMultiDisplayIndex(i, ref m_strDeviceInstance[i]);
                // cancel from UI
                if (m_bCancel)
                    break;

                // A failed call or an empty instance leaves i unchanged, so the same display is
                // asked again after 200 ms.
                if ((ret != 1) || (m_strDeviceInstance[i] == ""))
                {
                    Thread.Sleep(200);
                    continue;
                }

                // check whether this device was already assigned to a display
                UInt32 j = 0;
                for (; j < i; j++)
                    if (m_strDeviceInstance[i] == m_strDeviceInstance[j])
                        break;  // duplicate

                // Reaching j == i means no earlier slot matched, so the display is accepted and
                // the next index follows after a one-second pause; uTryTime counts consecutive
                // duplicate touches and resets here.
                if (j >= i)
                {   // no duplicate
                    i++;
                    Thread.Sleep(1000);
                    uTryTime = 0;
                }
                else
                {   // duplicate
                    Thread.Sleep(200);
                    uTryTime++;
                }
            }

            // All four slots are sent even after a cancel, so a partly filled assignment, with
            // empty strings for unset indexes, is still passed to the API.
            for (UInt32 i = 0; i < 4; i++)
                ret = TPPenCtrlAPI.SetMultiDisplayDeviceInstance(i, ref m_strDeviceInstance[i]);

            // Clearing this flag is what lets Cancel's wait loop finish.
            m_bSetIndex = false;

            WideBoardModeWindow.Dispatcher.Invoke(() =>
            {
                Close();
            });
        }

    }
}
