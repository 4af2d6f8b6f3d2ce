using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Setting.Tests
{
    /// <summary>
    /// Starts Setting once for all tests as Program.Main does, with its settings in a temporary
    /// folder (per-user mode) and the driver stand-in beside the tests.
    /// </summary>
    public sealed class SettingFixture : IDisposable
    {
        public readonly string Home = Path.Combine(Path.GetTempPath(), "setting-tests-" + Guid.NewGuid().ToString("N"));
        public readonly TaskTrayForm Tray;

        public SettingFixture()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Home, "registry"));
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\SHARP\Touch pen Management Tool"))
            {
                key.SetValue("AllUser", 0);
            }
            Program.Initialize();
            Tray = new TaskTrayForm();
        }

        public string UserFolder
        {
            get { return Path.Combine(Home, @"SHARP/Touch pen Management Tool"); }
        }

        /// <summary>
        /// Runs the message loop until the condition holds or the time is up.
        /// </summary>
        public static bool Pump(Func<bool> done, int seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return done();
        }

        public static T OpenForm<T>() where T : Form
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is T found && !found.IsDisposed && found.Visible)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Closes the open menu as it closes when it loses the focus.
        /// </summary>
        public static void CloseMenu()
        {
            MainMenuForm menu = OpenForm<MainMenuForm>();
            menu.GetType().GetMethod("FormMainMenu_Deactivate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(menu, new object[] { menu, EventArgs.Empty });
        }

        /// <summary>
        /// A private field of a form, such as one of its controls.
        /// </summary>
        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Runs the action on the first form of type T that opens (a modal one included).
        /// </summary>
        public static void WhenShown<T>(Action<T> action) where T : Form
        {
            When(() => OpenForm<T>() != null, () => action(OpenForm<T>()));
        }

        /// <summary>
        /// Runs the action once the condition holds, polling from the message loop.
        /// </summary>
        public static void When(Func<bool> condition, Action action)
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                if (condition())
                {
                    timer.Stop();
                    action();
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
            {
                ((Form)form).Dispose();
            }
            Directory.Delete(Home, true);
        }
    }

    [CollectionDefinition("Setting")]
    public class SettingCollection : ICollectionFixture<SettingFixture>
    {
    }
}
