/*
 * Tests that Export.DoExport replaces an existing terminals.data in the update folder. The file is
 * then read back through the mirror stack of FileStream, DeflateStream, BinaryReader and
 * DeSerializeHelper to check every exported field.
 */
using System;
using System.IO;
using System.IO.Compression;
using IXSALIA.Industrial.Timemaster.Common;
using IXSALIA.Industrial.Timemaster.DataExport;
using TMDatabasePCLib;
using Xunit;

namespace DataExport.Tests
{
    public class ExportTests : IDisposable
    {
        /// <summary>
        /// A fresh folder under the temp path stands in for the target drive. Dispose deletes it
        /// together with everything the export wrote.
        /// </summary>
        private readonly string drive = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public void Dispose()
        {
            Directory.Delete(drive, true);
        }

        [Fact]
        public void DoExportReplacesTerminalsDataInUpdateFolder()
        {
            string file = Path.Combine(drive, "update", "terminals.data");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // If the export did not truncate this file, its length would stay at 100000 or more,
            // so the shrinking-length check below proves replacement.
            File.WriteAllBytes(file, new byte[100000]);
            DeviceTerminalIDClass terminals = new DeviceTerminalIDClass
            {
                CustomerID = "K100",
                AssignedIds = new[]
                {
                    new DeviceTerminalIDItem { TerminalID = 3, UniqueDeviceId = "30" },
                    new DeviceTerminalIDItem { TerminalID = 7, UniqueDeviceId = "70" }
                }
            };

            new Export(terminals, drive).DoExport();

            Assert.True(new FileInfo(file).Length < 100000);
            DeviceTerminalIDClass read;
            using (FileStream fileStream = new FileStream(file, FileMode.Open))
            using (Stream deflateStream = new DeflateStream(fileStream, CompressionMode.Decompress))
            using (BinaryReader source = new BinaryReader(deflateStream))
            {
                read = DeSerializeHelper<DeviceTerminalIDClass>.DeserializeSingleObject(source);
            }
            Assert.Equal("K100", read.CustomerID);
            // Checks that the AssignedIds array keeps its order, 3 then 7, through the XML round
            // trip.
            Assert.Equal(new[] { 3, 7 }, Array.ConvertAll(read.AssignedIds, item => item.TerminalID));
            Assert.Equal(new[] { "30", "70" }, Array.ConvertAll(read.AssignedIds, item => item.UniqueDeviceId));
        }
    }
}
