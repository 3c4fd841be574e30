/*
 * Imports time bookings from a removable drive into the database. It searches the drive for
 * bookings.data files and keeps only those in a NandFlash folder directly under the root. Each
 * kept file is decompressed and deserialized into a booking list, which is inserted through its
 * own new database connection. One dialog at the end reports full success, partial failure, or
 * that no files were found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows;
using IXSALIA.Industrial.Timemaster.Common;
using IXSALIA.Logging;
using TMDatabasePCLib;

namespace IXSALIA.Industrial.Timemaster.DataExport
{
    public class Import : DependencyObject
    {
        /// <summary>
        /// Root path that is searched recursively; it is set once in the constructor.
        /// </summary>
        private string sourceDrive;

        public Import(string sourceDrive)
        {
            this.sourceDrive = sourceDrive;
        }

        public void DoImport(string server, string port)
        {
            List<FileInfo> importBookingFiles = GetImportBookingFilesFromSourceDrive();
            if (importBookingFiles.Count > 0)
            {
                bool importSuccessfull = true;
                foreach (FileInfo importBookingFile in importBookingFiles)
                {
                    List<TimeBooking> importTimeBookingsFromUsbFile = this.ImportBookingsFromFile(importBookingFile.FullName);
                    // The &= operator still calls the insert for every file after a failure, so
                    // one failed file does not stop the rest but turns the final dialog into the
                    // partial-failure message.
                    importSuccessfull &= DatabasePC.InsertBookingsIntoDatabase(importTimeBookingsFromUsbFile, new DatabasePCConnection(server, port));
                }
                if (importSuccessfull)
                {
                    MessageDialog.ShowMessageDialog("Buchungen erfolgreich importiert", MessageDialog.ModeOk);
                }
                else
                {
                    MessageDialog.ShowMessageDialog("Einige Buchungen konnten nicht erfolgreich importiert werden!", MessageDialog.ModeOk);
                }
            }
            else
            {
                Logger.AddToLog("Keine Buchungen auf USB-Stick vorhanden");
                MessageDialog.ShowMessageDialog("Keine Buchungen auf USB-Stick vorhanden", MessageDialog.ModeOk);
            }
        }

        private FileInfo[] GetAllBookingFilesFromSourceDrive()
        {
            DirectoryInfo rootDirectory = new DirectoryInfo(this.sourceDrive);
            return rootDirectory.GetFiles("bookings.data", SearchOption.AllDirectories);
        }

        private List<FileInfo> GetImportBookingFilesFromSourceDrive()
        {
            FileInfo[] allBookingFiles = this.GetAllBookingFilesFromSourceDrive();
            List<FileInfo> importBookingFiles = new List<FileInfo>();
            foreach (FileInfo bookingFile in allBookingFiles)
            {
                // Accepts only files one level below the root: E:\NandFlash1\bookings.data passes,
                // but E:\Backup\NandFlash1\bookings.data fails because its parent is Backup, not
                // E:\. A file directly in the root fails the name test first, so Parent is never
                // read for it.
                if (bookingFile.Directory.Name.StartsWith("NandFlash") && (bookingFile.Directory.Parent.Name == bookingFile.Directory.Root.Name))
                {
                    importBookingFiles.Add(bookingFile);
                }
            }
            return importBookingFiles;
        }

        private List<TimeBooking> ImportBookingsFromFile(string filename)
        {
            // The file holds raw deflate data, which is decompressed on the fly and read as binary
            // by the deserializer. The using blocks close all three streams even if
            // deserialization throws.
            using (FileStream openFileStream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            using (Stream deflateStream = new DeflateStream(openFileStream, CompressionMode.Decompress))
            using (BinaryReader source = new BinaryReader(deflateStream))
            {
                return DeSerializeHelper<SynchronisationObjects>.DeserializeSingleObject(source).BookingsList;
            }
        }
    }
}
