using System;

namespace TMDatabasePCLib
{
    /// <summary>
    /// One booking as a terminal records it.
    /// </summary>
    public class TimeBooking
    {
        public int TerminalID { get; set; }

        public string CardNumber { get; set; }

        public DateTime BookingTime { get; set; }

        public int BookingType { get; set; }
    }
}
