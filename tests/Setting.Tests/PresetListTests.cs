using System.IO;
using System.Linq;
using Xunit;

namespace Setting.Tests
{
    [Collection("Setting")]
    public class PresetListTests
    {
        private readonly SettingFixture fixture;

        public PresetListTests(SettingFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void WrittenPresetIsReadBackAndDeletedOne()
        {
            PresetList.PresetDataInfo preset = Program.PresetList.Add("Mine");
            preset.TouchLevel = 120;
            preset.PointNum = 3;
            // Eight entries are written, but PointNum 3 makes only the first three count, hence
            // Take(3) below.
            preset.TablePoint = new[] { 100, 2000, 4095, 0, 0, 0, 0, 0 };
            preset.TableThick = new[] { 0, 1000, 4000, 0, 0, 0, 0, 0 };
            Assert.True(Program.PresetList.WritePresetList());
            Assert.True(Program.PresetList.WritePreset("Mine"));
            PresetList saved = Program.PresetList;
            try
            {
                // A new list forces the values to come from the files just written.
                Program.PresetList = new PresetList();
                Assert.True(Program.PresetList.ReadAllIni());
                PresetList.PresetDataInfo read = Program.PresetList["Mine"];
                Assert.Equal(120, read.TouchLevel);
                Assert.Equal(new[] { 100, 2000, 4095 }, read.TablePoint.Take(3));
                Assert.Equal(new[] { 0, 1000, 4000 }, read.TableThick.Take(3));
                Assert.False(read.ReadOnly);
                // Hard comes back read only, unlike a user preset.
                Assert.True(Program.PresetList["Hard"].ReadOnly);

                Program.PresetList.Remove("Mine");
                Assert.True(Program.PresetList.WritePresetList());
                Program.PresetList = new PresetList();
                Assert.True(Program.PresetList.ReadAllIni());
                Assert.Null(Program.PresetList["Mine"]);
                Assert.NotNull(Program.PresetList["Soft"]);
            }
            finally
            {
                Program.PresetList = saved;
                // Removes the preset from memory only, since the files already lost it above.
                saved.Remove("Mine");
            }
        }

        [Fact]
        public void TestDrawIniNeedsAPointForTheThickness()
        {
            string folder = Directory.CreateDirectory(Path.Combine(fixture.Home, "testdraw")).FullName;
            string current = Directory.GetCurrentDirectory();
            // TestDrawInfoIniFile reads TestDraw.ini from the current directory, so the directory
            // is switched here and restored in finally.
            Directory.SetCurrentDirectory(folder);
            try
            {
                File.WriteAllText("TestDraw.ini", "[DRAW_TEST_SELECT]\nSELECT=1\n[DRAW_TEST1]\nPOINT_NUMBER=2\nPRES0=0\nTHICKNESS0=1\nPRES1=100\nTHICKNESS1=5\n");
                TestDrawInfoIniFile draw = new TestDrawInfoIniFile();
                Assert.True(draw.Read());
                // Pressure 150 lies past the last point (100), so the last thickness, 5, is used.
                Assert.Equal(5, draw.GetThickness(150));

                File.WriteAllText("TestDraw.ini", "[DRAW_TEST_SELECT]\nSELECT=1\n[DRAW_TEST1]\nPOINT_NUMBER=0\n");
                // POINT_NUMBER=0 leaves no point, so Read fails.
                Assert.False(new TestDrawInfoIniFile().Read());
            }
            finally
            {
                Directory.SetCurrentDirectory(current);
            }
        }
    }
}
