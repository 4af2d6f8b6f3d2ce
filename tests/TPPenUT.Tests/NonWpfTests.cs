using System;
using System.IO;
using Xunit;

namespace TPPenUT.Tests
{
    public class NonWpfTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder, deleted in
        /// Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "tppenut-tests-" + Guid.NewGuid().ToString("N"));

        public NonWpfTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void IniParamExportedToIniIsParsedBackAndGlobalKeysRead()
        {
            string file = Path.Combine(folder, "TPPenUT.ini");
            IniParam written = new IniParam();
            written.SetDefaultIniParam(2);
            written.scale = 1.5;
            written.custom = @"C:\pointer.png";
            written.LEDCtrlType = LedMask.SETTING;
            IniFileHelper.ExportToIni(written, "0x001002", file);
            // Written after the export, so the global key sits beside the exported section in the
            // same file.
            IniFileHelper.SetIniString(file, "Button", "click", "250");

            IniParam read = new IniParam();
            IniFileHelper.ParseFromIni(read, "0x001002", file);
            Assert.Equal(2, read.color);
            Assert.Equal(1.5, read.scale);
            Assert.Equal(100, read.trans);
            Assert.Equal(@"C:\pointer.png", read.custom);
            Assert.Equal(LedMask.SETTING, read.LEDCtrlType);
            Assert.Equal(250, IniFileHelper.GetIniInt(file, "Button", "click", 100));
            // A missing key gives back the default passed in.
            Assert.Equal(100, IniFileHelper.GetIniInt(file, "Button", "missing", 100));

            IniParam untouched = new IniParam();
            untouched.speed = 7;
            // With no section for this id, parsing leaves the fields as they were, speed 7
            // included.
            IniFileHelper.ParseFromIni(untouched, "0x00FFFF", file);
            Assert.Equal(7, untouched.speed);
        }

        [Fact]
        public void ExitMessageReachesTheCopyThatListens()
        {
            // A fresh name per run, so no other listener can hold the same one.
            string port = "TPPenUT" + Guid.NewGuid().ToString("N");
            IpcMessageSender<string> running = new IpcMessageSender<string>(port, "TPPenUT");
            string received = null;
            running.MessageReceived += (sender, e) => received = e.Message;

            new IpcMessageSender<string>(port, "TPPenUT").SendMessage("/exit");
            // Asserted right away, so the message must be handled before SendMessage returns.
            Assert.Equal("/exit", received);
        }

        [Fact]
        public void CultureIniIsReadBack()
        {
            MyCulture culture = new MyCulture(Path.Combine(folder, "Culture.ini"));
            // With no file yet, a missing key reads as an empty string.
            Assert.Equal("", culture["CULTURE", "CULTURE"]);
            culture["CULTURE", "CULTURE"] = "ja-JP";
            // A new instance on the same file shows the value was written out, not only kept in
            // memory.
            Assert.Equal("ja-JP", new MyCulture(Path.Combine(folder, "Culture.ini"))["CULTURE", "CULTURE"]);
        }
    }
}
