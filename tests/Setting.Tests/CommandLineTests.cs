using System;
using System.Diagnostics;
using System.IO;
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
            Assert.Equal(Definition.ExitCodeOK, Program.SendArguments(new[] { "-displaymenu", "-XC=400", "-YC=300" }));
            Assert.True(SettingFixture.Pump(() => SettingFixture.OpenForm<MainMenuForm>() != null));
            MainMenuForm menu = SettingFixture.OpenForm<MainMenuForm>();
            Assert.InRange(menu.Left + menu.Width / 2, 399, 401);
            Assert.InRange(menu.Top + menu.Height / 2, 299, 301);

            Assert.Equal(Definition.ExitCodeOK, Program.SendArguments(new[] { "-closemenu" }));
            Assert.True(SettingFixture.Pump(() => menu.IsDisposed || !menu.Visible));
            Program.AppDisplayMenuFlag = false;
            Program.AppDisplayMenuPosition = new[] { -1, -1, -1, -1, -1, -1 };
        }

        [Fact]
        public void ServiceOpensTouchPenSettings()
        {
            Assert.Equal(Definition.ExitCodeOK, Program.SendArguments(new[] { "-service" }));
            Assert.True(SettingFixture.Pump(() => SettingFixture.OpenForm<TouchPenSettingForm>() != null));
            SettingFixture.OpenForm<TouchPenSettingForm>().Close();
        }

        [Fact]
        public void ModeThatTheRunningCopyDoesNotKnowEndsWithExitCodeNG()
        {
            Assert.Equal(Definition.ExitCodeNG, Program.SendArguments(new[] { "-changemenu" }));
        }

        [Fact]
        public void ExitEndsTheRunningCopy()
        {
            string user = "exit" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (Process running = Start(user, ""))
            {
                string line;
                while ((line = running.StandardError.ReadLine()) != null && !line.Contains("eraser buttons"))
                {
                }
                Assert.NotNull(line);
                using (Process exit = Start(user, "-exit"))
                {
                    Assert.True(exit.WaitForExit(30000));
                    Assert.Equal(Definition.ExitCodeOK, exit.ExitCode);
                }
                Assert.True(running.WaitForExit(30000));
            }
        }

        private Process Start(string user, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "Setting.exe " + arguments);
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
