/*
 * Tests the Settings XML file. Written values, including the terminal list and the file path, read
 * back unchanged. A file held open read-only can still be read. A missing or unparsable file
 * yields default settings that can then be written over it.
 */
using System;
using System.IO;
using IXSALIA.Industrial.Timemaster.Common;
using IXSALIA.Industrial.Timemaster.DataExport;
using Xunit;

namespace DataExport.Tests
{
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// The folder is not created here. The first two tests expect WriteToXML to succeed without
        /// it, and Dispose checks for it because MissingFileGivesDefaults never creates it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string filePath;

        public SettingsTests()
        {
            filePath = Path.Combine(folder, "settings.xml");
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void WrittenSettingsReadBack()
        {
            Settings settings = new Settings(filePath);
            settings.Server = "dbhost";
            settings.ServerPort = "1433";
            settings.DatabaseName = "TM";
            settings.TerminalIds = new[] { new DeviceTerminalIDItem { TerminalID = 3, UniqueDeviceId = "77", TerminalEnableString = "on" } };
            Assert.True(settings.WriteToXML());

            Settings read = Settings.ReadFromXML(filePath);

            Assert.Equal("dbhost", read.Server);
            Assert.Equal("1433", read.ServerPort);
            Assert.Equal("TM", read.DatabaseName);
            // FilePath is not taken from the written values but from the path passed to
            // ReadFromXML.
            Assert.Equal(filePath, read.FilePath);
            Assert.Equal(3, Assert.Single(read.TerminalIds).TerminalID);
            Assert.Equal("77", read.TerminalIds[0].UniqueDeviceId);
        }

        [Fact]
        public void SettingsFileThatMayOnlyBeReadIsRead()
        {
            Settings settings = new Settings(filePath);
            settings.Server = "dbhost";
            Assert.True(settings.WriteToXML());

            using (new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.Equal("dbhost", Settings.ReadFromXML(filePath).Server);
            }
        }

        [Fact]
        public void UnreadableFileGivesDefaultsThatReplaceIt()
        {
            Directory.CreateDirectory(folder);
            // The text is not XML, so ReadFromXML must fall back to defaults instead of throwing.
            // Server stays null there, and the later write must overwrite the bad file.
            File.WriteAllText(filePath, "kein xml");

            Settings read = Settings.ReadFromXML(filePath);
            Assert.Null(read.Server);
            read.Server = "dbhost";
            Assert.True(read.WriteToXML());

            Assert.Equal("dbhost", Settings.ReadFromXML(filePath).Server);
        }

        [Fact]
        public void MissingFileGivesDefaults()
        {
            Settings read = Settings.ReadFromXML(filePath);

            Assert.True(read.UseUSB);
            Assert.Equal("TmwIPTerm", read.DatabaseName);
            // Assert.Empty throws on null, so the default TerminalIds must be an empty array, not
            // null.
            Assert.Empty(read.TerminalIds);
            Assert.Equal(filePath, read.FilePath);
        }
    }
}
