/*
 * Drives the working-setting panel as a user would. OpenWorkingSettingFromMenu clicks the tray
 * icon and then the menu's working-setting label through reflection, waits for each form, and
 * closes the menu. One test checks that an input mode applied with OK reaches the driver and both
 * settings files. The other runs the multi-display setting through every display, and also checks
 * that Escape stops a second run after the first display.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using Xunit;

namespace Setting.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection share SettingFixture and never run in parallel with one
    /// another, which these tests need because they use one process-wide tray and driver state.
    /// </summary>
    [Collection("Setting")]
    public class PanelFormsTests
    {
        private readonly SettingFixture fixture;

        public PanelFormsTests(SettingFixture fixture)
        {
            this.fixture = fixture;
        }

        private static WorkingSettingForm OpenWorkingSettingFromMenu(SettingFixture fixture)
        {
            // The tray icon cannot be clicked in code, so its private click handler is invoked
            // directly with a null sender.
            typeof(TaskTrayForm).GetMethod("notifyIconTaskTray_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fixture.Tray, new object[] { null, EventArgs.Empty });
            Assert.True(SettingFixture.Pump(() => SettingFixture.OpenForm<MainMenuForm>() != null));
            // A label has no PerformClick, so the protected OnClick is raised to act as the user's
            // click.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(SettingFixture.OpenForm<MainMenuForm>().labelWorkingSetting, new object[] { EventArgs.Empty });
            Assert.True(SettingFixture.Pump(() => SettingFixture.OpenForm<WorkingSettingForm>() != null));
            // Closes the menu so it does not stay open for the next test.
            SettingFixture.CloseMenu();
            return SettingFixture.OpenForm<WorkingSettingForm>();
        }

        [Fact]
        public void InputModeAppliedWithOkReachesDriverAndBothSettingsFiles()
        {
            // Original (2), which the list no longer holds, shows as Extend-Right.
            PenIODllAPI.SetInputMode(2);
            WorkingSettingForm form = OpenWorkingSettingFromMenu(fixture);
            ComboBox mode = SettingFixture.Get<ComboBox>(form, "comboBoxInputMode");
            // The list must hold exactly these three entries, in this order.
            Assert.Equal(new[] { "Extend-Left", "Extend-Right", "Pen-Digitizer" }, mode.Items.Cast<string>());
            Assert.Equal("Extend-Right", mode.SelectedItem);
            mode.SelectedItem = "Pen-Digitizer";
            SettingFixture.Get<Button>(form, "buttonOK").PerformClick();

            uint driverMode = 0;
            PenIODllAPI.GetInputMode(ref driverMode);
            // After OK, the driver reports 3 for Pen-Digitizer.
            Assert.Equal(3u, driverMode);
            // Both settings files under the user folder must also hold the new mode after OK.
            using (FileStream file = File.OpenRead(Path.Combine(fixture.UserFolder, "LocalPenSetting.config")))
            {
                Assert.Equal(TPPenUT.InputMode.PenDigitizer, ((LocalSettings)new XmlSerializer(typeof(LocalSettings)).Deserialize(file)).InputMode);
            }
            // TPPenUT reads App.MyDocumentFolder\LocalSetting.config, App.MyUniqueFolder under the user's data.
            using (FileStream file = File.OpenRead(Path.Combine(fixture.UserFolder, "LocalSetting.config")))
            {
                Assert.Equal(TPPenUT.InputMode.PenDigitizer, ((TPPenUTSettings.LocalSettings)new XmlSerializer(typeof(TPPenUTSettings.LocalSettings)).Deserialize(file)).InputMode);
            }
        }

        [Fact]
        public void DisplayButtonRunsMultiDisplaySettingThroughEveryDisplay()
        {
            // The wide-board flag is written before the form opens, and the multi-display checkbox
            // is then expected to be visible.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\SHARP\Touch Pen"))
            {
                key.SetValue("EnableWideBoardMode", 1);
            }
            WorkingSettingForm form = OpenWorkingSettingFromMenu(fixture);
            // The touch thread must leave the form's controls to the UI thread.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                CheckBox multi = SettingFixture.Get<CheckBox>(form, "checkBoxMultiDisplay");
                Assert.True(multi.Visible);
                multi.Checked = true;
                // Index 1 is expected to give a run over three displays.
                SettingFixture.Get<ComboBox>(form, "comboBoxDisplayNumber").SelectedIndex = 1;
                SettingFixture.Get<Button>(form, "buttonDisplaySetting").PerformClick();
                MultiDisplaySettingForm displays = SettingFixture.OpenForm<MultiDisplaySettingForm>();
                Assert.Equal(3, displays.m_iDisplayNum);
                // The form closes itself once every display is done, and the test waits for that.
                Assert.True(SettingFixture.Pump(() => displays.IsDisposed, 20));
                // The device-instance array is read by reflection after the run. Three distinct
                // non-empty entries mean each display was matched to its own device.
                Assert.Equal(3, SettingFixture.Get<string[]>(displays, "m_strDeviceInstance").Where(s => s != "").Distinct().Count());

                // Escape while the thread waits after the first display ends the run there.
                SettingFixture.Get<Button>(form, "buttonDisplaySetting").PerformClick();
                displays = SettingFixture.OpenForm<MultiDisplaySettingForm>();
                // The array is taken before the first entry fills, so the same reference can be
                // watched while the run goes on.
                string[] assigned = SettingFixture.Get<string[]>(displays, "m_strDeviceInstance");
                Assert.True(SettingFixture.Pump(() => !string.IsNullOrEmpty(assigned[0])));
                // The key handler is invoked directly, because a synthetic key press would not
                // reach it here.
                typeof(MultiDisplaySettingForm).GetMethod("MultiDisplaySettingForm_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(displays, new object[] { displays, new KeyEventArgs(Keys.Escape) });
                Assert.True(SettingFixture.Pump(() => displays.IsDisposed));
                // Only the first display was assigned before Escape ended the run.
                Assert.Single(assigned, s => s != "");
                SettingFixture.Get<Button>(form, "buttonOK").PerformClick();
                PenIODllAPI.TD_DISPLAY_SETTING setting = new PenIODllAPI.TD_DISPLAY_SETTING();
                PenIODllAPI.GetMultiDisplaySetting(ref setting);
                // After OK, the driver holds mode 1 and a count of three. The count is the one
                // chosen in the combo box, even though the last run assigned only one display.
                Assert.Equal(1u, setting.uiMode);
                Assert.Equal(3u, setting.UiNum);
            }
            finally
            {
                // Runs whether or not the asserts passed. It restores the cross-thread check,
                // removes the registry key and closes the form, so later tests start from the
                // usual state.
                Control.CheckForIllegalCrossThreadCalls = false;
                Registry.LocalMachine.DeleteSubKey(@"Software\SHARP\Touch Pen");
                form.Close();
            }
        }
    }
}
