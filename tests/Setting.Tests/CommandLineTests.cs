/*
 * Checks that command-line options passed to Program.SendArguments reach the copy running in the
 * test process and act on its forms. Send runs the sender on a worker task while the UI thread
 * pumps messages, because the running copy handles the request on that thread.
 * ExitEndsTheRunningCopy instead starts two separate mono processes that share the fixture's home.
 * It checks that the second process, started with -exit, ends the first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Setting.Tests
{
    /// <summary>
    /// A second start with an option reaches the running copy: here the tests' own copy
    /// (SettingFixture), or for -exit a Setting.exe of its own under another user name.
    /// </summary>
    [Collection("Setting")]
    public class CommandLineTests
    {
        private readonly SettingFixture fixture;

        public CommandLineTests(SettingFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void DisplayMenuShowsMenuCentredAtPositionAndCloseMenuClosesIt()
        {
            Assert.Equal(Definition.ExitCodeOK, Send(new[] { "-displaymenu", "-XC=400", "-YC=300" }));
            Assert.True(SettingFixture.Pump(() => SettingFixture.OpenForm<MainMenuForm>() != null));
            MainMenuForm menu = SettingFixture.OpenForm<MainMenuForm>();
            // The centre is compared within one pixel because halving the size is integer
            // division: Left 300 and Width 201 give 300 + 100 = 400.
            Assert.InRange(menu.Left + menu.Width / 2, 399, 401);
            Assert.InRange(menu.Top + menu.Height / 2, 299, 301);

            Assert.Equal(Definition.ExitCodeOK, Send(new[] { "-closemenu" }));
            Assert.True(SettingFixture.Pump(() => menu.IsDisposed || !menu.Visible));
            // Resets the static menu request so that later tests in the collection start without a
            // pending menu or position.
            Program.AppDisplayMenuFlag = false;
            Program.AppDisplayMenuPosition = new[] { -1, -1, -1, -1, -1, -1 };
        }

        [Fact]
        public void ServiceOpensTouchPenSettings()
        {
            Assert.Equal(Definition.ExitCodeOK, Send(new[] { "-service" }));
            Assert.True(SettingFixture.Pump(() => SettingFixture.OpenForm<TouchPenSettingForm>() != null));
            SettingFixture.OpenForm<TouchPenSettingForm>().Close();
        }

        [Fact]
        public void ModeThatTheRunningCopyDoesNotKnowEndsWithExitCodeNG()
        {
            Assert.Equal(Definition.ExitCodeNG, Send(new[] { "-changemenu" }));
        }

        /// <summary>
        /// Both copies run as the README starts them, beside an X system tray (trayer) that shows
        /// the tray icon.
        /// </summary>
        [Fact]
        public void ExitEndsTheRunningCopy()
        {
            // A fresh user name, passed as USER, keeps these two processes apart from the test's
            // own copy and from earlier runs.
            string user = "exit" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Process tray = Process.Start("trayer");
            // Gives the tray a second to come up before the running copy adds its icon.
            Thread.Sleep(1000);
            Process running = Start(user, "");
            Process exit = null;
            try
            {
                string line;
                // Reads the running copy's standard error until a line mentions the eraser
                // buttons, which marks it as started. A null line means the stream ended first,
                // and the next assert fails.
                while ((line = running.StandardError.ReadLine()) != null && !line.Contains("eraser buttons"))
                {
                }
                Assert.NotNull(line);
                exit = Start(user, "-exit");
                Assert.True(exit.WaitForExit(30000));
                Assert.Equal(Definition.ExitCodeOK, exit.ExitCode);
                Assert.True(running.WaitForExit(30000));
            }
            finally
            {
                // Kills whatever is still alive, even after a failed assert, so no process
                // outlives the test. The exit process is null when the failure came before it
                // started.
                foreach (Process process in new[] { exit, running, tray })
                {
                    if (process != null && !process.HasExited)
                    {
                        process.Kill();
                    }
                }
            }
        }

        /// <summary>
        /// Sends as another copy does, from another thread, while this one runs the message loop.
        /// </summary>
        private static int? Send(string[] arguments)
        {
            // SendArguments runs on a pool thread, as it would in another process. The UI thread
            // pumps until the task completes, so the running copy's handler can run on it, and
            // Result then returns the sender's exit code.
            Task<int?> send = Task.Run(() => Program.SendArguments(arguments));
            SettingFixture.Pump(() => send.IsCompleted, 30);
            return send.Result;
        }

        private Process Start(string user, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "Setting.exe " + arguments);
            // Setting.exe is found in the test output directory. The config home and mono's
            // registry path point into the fixture's home, so both processes read the same
            // settings, kept apart from the real user's. MONO_IOMAP=all lets mono match
            // Windows-style paths.
            info.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            info.EnvironmentVariables["USER"] = user;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = fixture.Home;
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(fixture.Home, "registry");
            return Process.Start(info);
        }
    }
}
