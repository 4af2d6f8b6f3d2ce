/*
 * Shows a self-closing progress window: on load it takes focus, moves the mouse cursor to the
 * window's top-left screen corner and starts a 10 ms timer whose ticks fill pBar until the count
 * passes 100 and the window closes.
 */
using System;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace TPPenUT
{
    public partial class AutoDialog : Window
    {
        private DispatcherTimer stateTimer;
        /// <summary>
        /// Static, so every open instance advances and resets the same count.
        /// </summary>
        private static int iCount = 0;

        [DllImport("USER32.dll")]
        private static extern void SetCursorPos(int X, int Y);

        public AutoDialog()
        {
            iCount = 0;
            this.InitializeComponent();
        }
        private void stateTimer_Tick(object sender, EventArgs e)
        {
            iCount++;
            // The 101st tick closes the window, so pBar only ever receives 1 to 100.
            if (iCount > 100)
            {
                this.stateTimer.Stop();
                this.Close();
            }
            else
                pBar.Value = iCount;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Point MousePos;
            this.Activate();

            MousePos = this.PointToScreen(new Point(0, 0));
            SetCursorPos((int)MousePos.X, (int)MousePos.Y);

            stateTimer = new DispatcherTimer();
            stateTimer.Interval = TimeSpan.FromMilliseconds(10);
            stateTimer.Tick += new EventHandler(stateTimer_Tick);
            stateTimer.Start();
        }
    }
}
