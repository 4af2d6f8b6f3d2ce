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
            // The click only queues the menu; it appears once the message loop runs.
            Assert.True(SettingFixture.Pump(() => SettingFixture.OpenForm<MainMenuForm>() != null));
            MainMenuForm menu = SettingFixture.OpenForm<MainMenuForm>();
            // Pen rows can arrive after the menu is shown; the next assert checks what came.
            SettingFixture.Pump(() => menu.Controls.OfType<PenMenuForm>().Any());

            // The Where drops the header row, a PenMenuForm whose name lacks the PenInfo prefix.
            Assert.Equal(new[] { "PenInfo1", "PenInfo2" }, menu.Controls.OfType<PenMenuForm>().Select(p => p.Name).Where(n => n.StartsWith("PenInfo")).OrderBy(n => n));
            Assert.All(new[] { menu.labelTouchPenSetting, menu.labelWorkingSetting, menu.labelVersionInfo, menu.labelClose }, label => Assert.True(label.Enabled));
            // The header row keeps a live font, so it can be drawn.
            Label header = SettingFixture.Get<Label>(menu.Controls.OfType<PenMenuForm>().First(p => !p.Name.StartsWith("PenInfo")), "labelTouchPenNo");
            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(header.Width, header.Height))
            {
                header.DrawToBitmap(image, header.ClientRectangle);
            }
            // Leaves no menu open for the tests that follow.
            SettingFixture.CloseMenu();
        }

        [Fact]
        public void LowBatteryNoticeOnlyForAPenUnderItsFirstThreshold()
        {
            NotifyIcon icon = SettingFixture.Get<NotifyIcon>(fixture.Tray, "notifyIconTaskTray");
            // Emptied so a balloon from earlier cannot decide the first check.
            icon.BalloonTipText = "";
            try
            {
                // Pen 2's 1.20 V is 50 % between the default 0.90 V and 1.50 V, over the 20 % of
                // RemainingBattery1.
                NextPenStatus();
                Assert.Equal("", icon.BalloonTipText);

                // From 1.15 V it is 14 %.
                Program.ServiceModeList[2].ThresholdVolt = 1.15m;
                NextPenStatus();
                Assert.Contains("(" + Properties.Resources.TOUCHPEN + " 2)", icon.BalloonTipText);
            }
            finally
            {
                // Back to defaults, so later tests see the 0.90 V threshold again.
                Program.ServiceModeList[2].Clear();
            }
        }

        /// <summary>
        /// Runs the message loop until the tray's timer has read the pens again.
        /// </summary>
        private static void NextPenStatus()
        {
            // Zeroed so the wait ends only after the tray's timer has read a new, positive
            // voltage.
            Program.TouchPenList[2].BatteryVolt = 0;
            Assert.True(SettingFixture.Pump(() => Program.TouchPenList[2].BatteryVolt > 0));
        }
    }
}
