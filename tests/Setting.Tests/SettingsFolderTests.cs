using System.IO;
using Xunit;

namespace Setting.Tests
{
    [Collection("Setting")]
    public class SettingsFolderTests
    {
        private readonly SettingFixture fixture;

        public SettingsFolderTests(SettingFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Per-user, all-user and save-folder modes; the file locations are checked only for
        /// per-user mode.
        /// </summary>
        [Theory]
        [InlineData(false, false)]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void PresetsAndPenSettingsAreReadBackWhereWritten(bool allUser, bool saveDir)
        {
            // Kept to be put back in finally, since later tests share Program.PresetList.
            PresetList presets = Program.PresetList;
            Program.bAllUser = allUser;
            Program.AppSaveDirFlag = saveDir;
            Program.AppSaveDir = Path.Combine(fixture.Home, "save");
            // The default presets come from the program's folder, whatever the current one.
            string current = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(fixture.Home);
            try
            {
                Program.PresetList = new PresetList();
                Assert.True(Program.PresetList.ReadAllIni());
                Program.PresetList.Add("Folder").PointNum = 2;
                Program.PresetList["Folder"].TablePoint[1] = 4095;
                Assert.True(Program.PresetList.WritePresetList());
                Assert.True(Program.PresetList.WritePreset("Folder"));
                Program.PresetList = new PresetList();
                Assert.True(Program.PresetList.ReadAllIni());
                Assert.NotNull(Program.PresetList["Folder"]);
                // The removal is written too, so Preset.ini carries no "Folder" section into later
                // tests.
                Program.PresetList.Remove("Folder");
                Program.PresetList.WritePresetList();

                Program.LocalPenSettingList[0].RemainingBattery1 = 11;
                Assert.True(LocalPenSettingsHelper.Serialize(Program.LocalSetting));
                LocalSettings read = new LocalSettings();
                Assert.True(LocalPenSettingsHelper.Deserialize(ref read));
                Assert.Equal(11, read.PenSettingList[0].RemainingBattery1);
            }
            finally
            {
                Directory.SetCurrentDirectory(current);
                // Back to the per-user mode the fixture set up, whether or not the asserts passed.
                Program.LocalPenSettingList[0].Clear();
                Program.PresetList = presets;
                Program.bAllUser = false;
                Program.AppSaveDirFlag = false;
            }
            // Checked after finally; for per-user mode both files must sit in UserFolder.
            if (!allUser && !saveDir)
            {
                Assert.True(File.Exists(Path.Combine(fixture.UserFolder, "Preset.ini")));
                Assert.True(File.Exists(Path.Combine(fixture.UserFolder, "LocalPenSetting.config")));
            }
        }
    }
}
