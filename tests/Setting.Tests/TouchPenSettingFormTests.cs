using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Setting.Tests
{
    [Collection("Setting")]
    public class TouchPenSettingFormTests
    {
        private readonly SettingFixture fixture;

        public TouchPenSettingFormTests(SettingFixture fixture)
        {
            this.fixture = fixture;
        }

        private static TouchPenSettingForm Open()
        {
            TouchPenSettingForm form = new TouchPenSettingForm();
            form.Show();
            // SelectedPen becomes 1 only once the form has loaded; tests read controls after this.
            Assert.True(SettingFixture.Pump(() => form.SelectedPen == 1));
            return form;
        }

        /// <summary>
        /// points are pairs, one row each: 10, 0, 2000, 1000 gives rows (10, 0) and (2000, 1000).
        /// An odd count throws.
        /// </summary>
        private static void SetTable(TouchPenSettingForm form, int level, params int[] points)
        {
            SettingFixture.Get<NumericUpDown>(form, "numericUpDownTouchLevel").Value = level;
            DataGridView grid = SettingFixture.Get<DataGridView>(form, "dataGridViewTable");
            grid.Rows.Clear();
            for (int i = 0; i < points.Length; i += 2)
            {
                grid.Rows.Add(points[i], points[i + 1]);
            }
        }

        private static int[] Table(TouchPenSettingForm form)
        {
            // The grid's blank new row is skipped.
            return SettingFixture.Get<DataGridView>(form, "dataGridViewTable").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                .SelectMany(r => new[] { Convert.ToInt32(r.Cells[0].Value), Convert.ToInt32(r.Cells[1].Value) }).ToArray();
        }

        [Fact]
        public void AppliedSwitchTouchLevelAndTableAreReadBackFromDriver()
        {
            TouchPenSettingForm form = Open();
            SettingFixture.Get<ComboBox>(form, "comboBoxS4").SelectedItem = FunctionSwitch.Eraser;
            SetTable(form, 321, 10, 0, 2000, 1000, 4095, 4000);
            SettingFixture.Get<Button>(form, "buttonApply").PerformClick();
            form.Close();
            // Clears what is kept for pen 1, so the reopened form cannot take its values from
            // there.
            Program.TouchPenList[1].DetailInfo.Clear();

            form = Open();
            Assert.Equal(FunctionSwitch.Eraser, SettingFixture.Get<ComboBox>(form, "comboBoxS4").SelectedItem);
            Assert.Equal(321, SettingFixture.Get<NumericUpDown>(form, "numericUpDownTouchLevel").Value);
            Assert.Equal(new[] { 10, 0, 2000, 1000, 4095, 4000 }, Table(form));
            Assert.Equal("Space", SettingFixture.Get<Label>(form, "labelKeyS4").Text);
            form.Close();
        }

        [Fact]
        public void PressureTableRules()
        {
            int[] thick = { 0, 100, 100, 4095, 0, 0, 0, 0 };
            // The failing cases differ from this one by a repeated 100 in the first array, a
            // second array falling from 100 to 50, a 4096 above 4095, or a count of 1 with all
            // zeros.
            Assert.True(TouchPenSettingForm.IsValidTable(new[] { 0, 100, 200, 4095, 0, 0, 0, 0 }, thick, 4));
            Assert.False(TouchPenSettingForm.IsValidTable(new[] { 0, 100, 100, 4095, 0, 0, 0, 0 }, thick, 4));
            Assert.False(TouchPenSettingForm.IsValidTable(new[] { 0, 100, 200, 4095, 0, 0, 0, 0 }, new[] { 0, 100, 50, 4095, 0, 0, 0, 0 }, 4));
            Assert.False(TouchPenSettingForm.IsValidTable(new[] { 0, 4096, 0, 0, 0, 0, 0, 0 }, thick, 2));
            Assert.False(TouchPenSettingForm.IsValidTable(new[] { 0, 0, 0, 0, 0, 0, 0, 0 }, thick, 1));
        }

        [Fact]
        public void PresetSavedFromFormIsInPresetIniAndLoadsBack()
        {
            TouchPenSettingForm form = Open();
            string presetIni = Path.Combine(fixture.UserFolder, "Preset.ini");
            // null when no Preset.ini exists yet; the failed save must leave that unchanged too.
            string before = File.Exists(presetIni) ? File.ReadAllText(presetIni) : null;
            // A single row (100, 100), which the save must refuse with an error box.
            SetTable(form, 77, 100, 100);
            Form shown = null;
            // Set up before the click: the dialog is modal, so PerformClick returns only after
            // this timer closes it.
            SettingFixture.When(() => (shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is PresetForm || f.Text == Properties.Resources.TITLE_ERROR)) != null, () => shown.Close());
            SettingFixture.Get<Button>(form, "buttonSavePreset").PerformClick();
            Assert.Equal(Properties.Resources.TITLE_ERROR, shown.Text);
            Assert.Equal(before, File.Exists(presetIni) ? File.ReadAllText(presetIni) : null);

            SetTable(form, 77, 0, 0, 2000, 1000, 4095, 4095);
            // Registered before the click for the same reason.
            SettingFixture.WhenShown<PresetForm>(preset =>
            {
                SettingFixture.Get<TextBox>(preset, "textBoxNewPreset").Text = "FromForm";
                SettingFixture.Get<Button>(preset, "buttonSaveDelete").PerformClick();
            });
            SettingFixture.Get<Button>(form, "buttonSavePreset").PerformClick();
            try
            {
                IniFile ini = new IniFile(presetIni);
                // Rows are numbered from 1: the second row (2000, 1000) is TBL_P2 and TBL_T2, the
                // third row's pressure TBL_P3.
                Assert.Equal("77", ini["FromForm", "TOUCH_LEVEL"]);
                Assert.Equal(new[] { "2000", "1000", "4095" }, new[] { ini["FromForm", "TBL_P2"], ini["FromForm", "TBL_T2"], ini["FromForm", "TBL_P3"] });

                // Overwritten first, so only the load can bring back level 77 and the saved table.
                SetTable(form, 5, 0, 0, 10, 10, 20, 20);
                SettingFixture.Get<ComboBox>(form, "comboBoxPreset").SelectedItem = "FromForm";
                SettingFixture.Get<Button>(form, "buttonLoadPreset").PerformClick();
                Assert.Equal(77, SettingFixture.Get<NumericUpDown>(form, "numericUpDownTouchLevel").Value);
                Assert.Equal(new[] { 0, 0, 2000, 1000, 4095, 4095 }, Table(form));
            }
            finally
            {
                // Written back so Preset.ini carries no "FromForm" section into later tests.
                Program.PresetList.Remove("FromForm");
                Program.PresetList.WritePresetList();
                form.Close();
            }
        }

        [Fact]
        public void ReceiverAndFirmwareFormsOpenAndPenUpdateRunsToTheEnd()
        {
            TouchPenSettingForm form = Open();
            int channelIndex = -1;
            string receiverTitle = null;
            // Both dialogs are modal and nested; the outer PerformClick returns only after both
            // are closed from the inner callback.
            SettingFixture.WhenShown<DongleForm>(dongle =>
            {
                channelIndex = dongle.comboBoxChannelSetting.SelectedIndex;
                SettingFixture.WhenShown<FirmwareUpdateForm>(update =>
                {
                    receiverTitle = SettingFixture.Get<Label>(update, "labelTouchReceiver").Text;
                    update.Close();
                    dongle.Close();
                });
                SettingFixture.Get<Button>(dongle, "buttonFirmwareUpdate").PerformClick();
            });
            SettingFixture.Get<Button>(form, "buttonDongle").PerformClick();
            Assert.Equal(0, channelIndex);
            Assert.Contains(Properties.Resources.PENADAPTER, receiverTitle);

            string folder = Path.Combine(fixture.Home, "firmware");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "pen.zbp"), "image");
            byte[] before = new byte[4];
            // Version before the update; completion is seen when byte 3 reads one higher, e.g. 5
            // before and 6 after.
            PenIODllAPI.GetPenVersion(1, before);
            string state = null;
            bool okWhileUpdating = true;
            // Zeroed so only a read after the update can meet the condition below.
            Program.TouchPenList[1].Version = new byte[4];
            SettingFixture.WhenShown<FirmwareUpdateForm>(update =>
            {
                SettingFixture.Get<TextBox>(update, "textBox2").Text = folder;
                ComboBox file = SettingFixture.Get<ComboBox>(update, "comboBox1");
                file.Items.Add("pen.zbp");
                file.SelectedIndex = 0;
                SettingFixture.Get<Button>(update, "buttonOK").PerformClick();
                // Read right after the click, while the update is still running.
                okWhileUpdating = SettingFixture.Get<Button>(update, "buttonOK").Enabled;
                Label info = SettingFixture.Get<Label>(update, "labelStateInfo");
                SettingFixture.When(() => Program.TouchPenList[1].Version[3] == before[3] + 1, () =>
                {
                    state = info.Text;
                    update.Close();
                });
            });
            SettingFixture.Get<Button>(form, "buttonFirmwareUpdate").PerformClick();
            form.Close();
            Assert.Equal(Properties.Resources.MSG_UPDATE_COMP_CONFIRM, state);
            Assert.False(okWhileUpdating);
        }

        [Fact]
        public void FailedFirmwareUpdateIsReportedAndOkStartsItAgain()
        {
            // The stand-in refuses an empty image at the end step, and fails the writing steps
            // once the image file is gone.
            string folder = Path.Combine(fixture.Home, "badfirmware");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "empty.zbp"), "");
            File.WriteAllText(Path.Combine(folder, "gone.zbp"), "image");
            string[] shown = new string[2];
            bool[] okAfter = new bool[2];
            bool completeShown = false;
            TouchPenSettingForm form = Open();
            SettingFixture.WhenShown<FirmwareUpdateForm>(update =>
            {
                SettingFixture.Get<TextBox>(update, "textBox2").Text = folder;
                ComboBox file = SettingFixture.Get<ComboBox>(update, "comboBox1");
                file.Items.AddRange(new object[] { "empty.zbp", "gone.zbp" });
                Button ok = SettingFixture.Get<Button>(update, "buttonOK");
                Label info = SettingFixture.Get<Label>(update, "labelStateInfo");
                MethodInfo tick = typeof(FirmwareUpdateForm).GetMethod("timerProgressbar_Tick", BindingFlags.NonPublic | BindingFlags.Instance);
                // Each image must end in failure with OK enabled again, the second run after a
                // first failure.
                for (int i = 0; i < 2; i++)
                {
                    file.SelectedIndex = i;
                    ok.PerformClick();
                    // The form's own timer ticks, without the waits between retries.
                    for (int n = 0; n < 5000 && !ok.Enabled; n++)
                    {
                        tick.Invoke(update, new object[] { null, EventArgs.Empty });
                        // Deleted after the first tick, so the run starts with the file and loses
                        // it during writing.
                        if (i == 1 && n == 0)
                        {
                            File.Delete(Path.Combine(folder, "gone.zbp"));
                        }
                        // Checked on every tick, so even a passing completion message fails the
                        // test.
                        completeShown |= info.Text == Properties.Resources.MSG_UPDATE_COMP_CONFIRM;
                    }
                    shown[i] = info.Text;
                    okAfter[i] = ok.Enabled;
                }
                update.Close();
            });
            SettingFixture.Get<Button>(form, "buttonFirmwareUpdate").PerformClick();
            form.Close();
            Assert.Equal(new[] { Properties.Resources.MSG_UPDATE_FAILED, Properties.Resources.MSG_UPDATE_FAILED }, shown);
            Assert.Equal(new[] { true, true }, okAfter);
            Assert.False(completeShown);
        }

        [Fact]
        public void PenReceiverIdIsItsOwnParameterNotTheMode()
        {
            PenIODllAPI.MODE_ST mode = new PenIODllAPI.MODE_ST();
            PenIODllAPI.GetPenParam(1, ref mode);
            PenIODllAPI.DONGLE_ID_ST id = new PenIODllAPI.DONGLE_ID_ST();
            Assert.Equal((uint)PenIODllAPI.DLL_SUCCEEDED, PenIODllAPI.GetPenParam(1, ref id));
            Assert.Equal(Program.DongleData.DongleID, (uint)id.DongleID);

            // Writing the receiver id must leave the pen's mode as it was read before.
            Assert.Equal((uint)PenIODllAPI.DLL_SUCCEEDED, PenIODllAPI.SetPenParam(1, id));
            PenIODllAPI.MODE_ST after = new PenIODllAPI.MODE_ST();
            PenIODllAPI.GetPenParam(1, ref after);
            Assert.Equal(mode, after);
        }

        [Fact]
        public void ExportedServiceValuesAreImportedBack()
        {
            string file = Path.Combine(fixture.Home, "pen1.csv");
            Program.ServiceModeList[1].KeyEmuWait = 300;
            Assert.True(TouchPenCsvFile.Save(file, 1));
            // Changed after saving, so only the load can bring back 300.
            Program.ServiceModeList[1].KeyEmuWait = 100;
            Assert.True(TouchPenCsvFile.Load(file, 1));
            Assert.Equal(300, Program.ServiceModeList[1].KeyEmuWait);
            Program.ServiceModeList[1].Clear();
        }

        [Fact]
        public void VersionInfoShowsTheVersionsTheDriverReports()
        {
            VersionInfoForm form = new VersionInfoForm();
            form.Show();
            string app = SettingFixture.Get<Label>(form, "labelAppVersion").Text;
            Assert.Contains("1.0.0", app);
            Assert.DoesNotContain("+", app);
            string pens = SettingFixture.Get<Label>(form, "labelPenVersion").Text;
            // Only enabled pens are listed, so only they are checked.
            foreach (TouchPenList.TouchPenInfo pen in Program.TouchPenList.EnableItems())
            {
                byte[] version = new byte[4];
                PenIODllAPI.GetPenVersion(pen.PenID, version);
                Assert.Contains(VersionInfoForm.FormatVersion(version), pens);
            }
            byte[] receiver = new byte[4];
            PenIODllAPI.GetDongleVersion(receiver);
            Assert.Contains(VersionInfoForm.FormatVersion(receiver), SettingFixture.Get<Label>(form, "labelDongleVersion").Text);
            form.Close();
        }
    }
}
