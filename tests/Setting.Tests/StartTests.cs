using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Setting.Tests
{
    [Collection("Setting")]
    public class StartTests
    {
        private readonly SettingFixture fixture;

        public StartTests(SettingFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void TrayIconClickOpensMenuWithPairedPensAndEntries()
        {
            NotifyIcon icon = (NotifyIcon)typeof(TaskTrayForm).GetField("notifyIconTaskTray", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fixture.Tray);
            Assert.True(icon.Visible);

            // Mono raises the click with EventArgs.Empty.
            typeof(TaskTrayForm).GetMethod("notifyIconTaskTray_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(fixture.Tray, new object[] { icon, EventArgs.Empty });
            Assert.True(SettingFixture.Pump(() => SettingFixture.OpenForm<MainMenuForm>() != null));
            MainMenuForm menu = SettingFixture.OpenForm<MainMenuForm>();
            SettingFixture.Pump(() => menu.Controls.OfType<PenMenuForm>().Any());

            Assert.Equal(new[] { "PenInfo1", "PenInfo2" }, menu.Controls.OfType<PenMenuForm>().Select(p => p.Name).Where(n => n.StartsWith("PenInfo")).OrderBy(n => n));
            Assert.All(new[] { menu.labelTouchPenSetting, menu.labelWorkingSetting, menu.labelVersionInfo, menu.labelClose }, label => Assert.True(label.Enabled));
            SettingFixture.CloseMenu();
        }
    }
}
