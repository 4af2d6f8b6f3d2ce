/*
 * Allows one running instance by taking a named system-wide mutex at startup and releasing it on
 * exit, and shuts down unless a particular command-line argument is present.
 */
using System.Threading;
using System.Windows;

namespace TPPenSL
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        static Mutex mutex = new Mutex(false, "TPPENSL_MUTEX");

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // 多重起動防止
            if (!mutex.WaitOne(0, false))
            {
                MessageBox.Show("ApotlightWPF は既に起動しています。", "二重起動防止", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // Closing and clearing the field here lets Application_Exit skip ReleaseMutex,
                // since this instance never owned the mutex.
                mutex.Close();
                mutex = null;
                Shutdown();
            }

            string[] pram = e.Args;
            bool flag = false;

            // The argument may appear at any position; without it the application ends.
            foreach (string var in pram)
            {
                if (var == "UBfsk8Ka")
                {
                    flag = true;
                }
            }

            if (!flag)
            {
                Shutdown();
                return;
            }

        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            if (mutex != null)
            {
                mutex.ReleaseMutex();
                mutex.Close();
            }
        }
    }
}
