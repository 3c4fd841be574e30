using System.IO;
using System.IO.Compression;
using IXSALIA.Industrial.Timemaster.Common;
using TMDatabasePCLib;

namespace IXSALIA.Industrial.Timemaster.DataExport
{
    /// <summary>
    /// Writes the chosen terminals and the customer number to the "update" folder of the target
    /// drive, where the terminals pick them up.
    /// </summary>
    public class Export
    {
        private DeviceTerminalIDClass deviceTerminalIDClass;
        private string targetDrive;

        public Export(DeviceTerminalIDClass deviceTerminalIDClass, string targetDrive)
        {
            this.deviceTerminalIDClass = deviceTerminalIDClass;
            this.targetDrive = targetDrive;
        }

        public void DoExport()
        {
            // The folder name must match the one in ExportWindowViewModel.DeleteSpecialFolderOnStick.
            string updateFolder = Path.Combine(this.targetDrive, "update");
            Directory.CreateDirectory(updateFolder);
            // Written the way Import reads bookings.data: deflate-compressed, one serialized
            // object. FileMode.Create replaces a file left from an earlier export.
            using (FileStream createFileStream = new FileStream(Path.Combine(updateFolder, "terminals.data"), FileMode.Create))
            using (Stream deflateStream = new DeflateStream(createFileStream, CompressionMode.Compress))
            using (BinaryWriter target = new BinaryWriter(deflateStream))
            {
                DeSerializeHelper<DeviceTerminalIDClass>.SerializeSingleObject(target, this.deviceTerminalIDClass);
            }
        }
    }
}
