/*
 * Builds a bookings file the way a terminal would, with a SynchronisationObjects object serialized
 * by DeSerializeHelper into a deflate stream. It then calls Import's private
 * ImportBookingsFromFile through reflection and checks that the one booking comes back intact. The
 * second test holds the file open with read-only sharing to check that the import needs no write
 * access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using IXSALIA.Industrial.Timemaster.DataExport;
using TMDatabasePCLib;
using Xunit;

namespace DataExport.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// DoImport itself shows WPF dialogs, so the file reading it runs is called on its own.
        /// </summary>
        [Fact]
        public void ReadsTheBookingsThatATerminalWrote()
        {
            string file = Path.GetTempFileName();
            // DateTime equality compares ticks only, so this checks that the XML text round trip
            // keeps the full time value.
            DateTime bookingTime = new DateTime(2026, 12, 1, 7, 30, 0);
            WriteBookingFile(file, new TimeBooking { TerminalID = 3, CardNumber = "4711", BookingTime = bookingTime, BookingType = 1 });

            List<TimeBooking> read = ImportBookingsFromFile(file);
            File.Delete(file);

            TimeBooking booking = Assert.Single(read);
            Assert.Equal(3, booking.TerminalID);
            Assert.Equal("4711", booking.CardNumber);
            Assert.Equal(bookingTime, booking.BookingTime);
            Assert.Equal(1, booking.BookingType);
        }

        [Fact]
        public void ReadsABookingFileThatMayOnlyBeRead()
        {
            string file = Path.GetTempFileName();
            WriteBookingFile(file, new TimeBooking { TerminalID = 5, CardNumber = "0815" });

            List<TimeBooking> read;
            // Another stream holds the file with FileShare.Read, so the import succeeds only if it
            // opens the file without write access.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                read = ImportBookingsFromFile(file);
            }
            File.Delete(file);

            Assert.Equal("0815", Assert.Single(read).CardNumber);
        }

        /// <summary>
        /// Uses the same stream order as Export.DoExport. Disposing the writer flushes the deflate
        /// data to the file.
        /// </summary>
        private static void WriteBookingFile(string file, TimeBooking booking)
        {
            SynchronisationObjects written = new SynchronisationObjects { BookingsList = new List<TimeBooking> { booking } };
            using (FileStream fileStream = new FileStream(file, FileMode.Create))
            using (Stream deflateStream = new DeflateStream(fileStream, CompressionMode.Compress))
            using (BinaryWriter target = new BinaryWriter(deflateStream))
            {
                DeSerializeHelper<SynchronisationObjects>.SerializeSingleObject(target, written);
            }
        }

        private static List<TimeBooking> ImportBookingsFromFile(string file)
        {
            // If the private method is renamed or made static, GetMethod returns null and the
            // Invoke below throws, failing the test. Exceptions thrown inside the import arrive
            // wrapped in TargetInvocationException.
            MethodInfo importBookingsFromFile = typeof(Import).GetMethod("ImportBookingsFromFile", BindingFlags.NonPublic | BindingFlags.Instance);
            return (List<TimeBooking>)importBookingsFromFile.Invoke(new Import(Path.GetTempPath()), new object[] { file });
        }
    }
}
