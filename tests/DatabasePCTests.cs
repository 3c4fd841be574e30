/*
 * Checks that inserting bookings against a port with no listener returns false instead of
 * throwing.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using TMDatabasePCLib;
using Xunit;

namespace DataExport.Tests
{
    public class DatabasePCTests
    {
        [Fact]
        public void InsertFailsWhenNoServerListens()
        {
            // Port 0 lets the system pick a free port. Stopping the listener leaves nothing
            // listening there, so the connection attempt fails.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int freePort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            List<TimeBooking> bookings = new List<TimeBooking> { new TimeBooking { TerminalID = 1, CardNumber = "4711" } };

            Assert.False(DatabasePC.InsertBookingsIntoDatabase(bookings, new DatabasePCConnection("localhost", freePort.ToString())));
        }
    }
}
