using System.Collections.Generic;

namespace TMDatabasePCLib
{
    /// <summary>
    /// What a terminal leaves on the stick in bookings.data.
    /// </summary>
    public class SynchronisationObjects
    {
        public List<TimeBooking> BookingsList { get; set; }
    }
}
