/*
 * Writes a list of time bookings into tBooking, opening one SqlConnection for the whole list and
 * running one parameterized INSERT per booking. Any exception, whether opening the connection or
 * running an insert, is logged and turned into a false result, so callers see only a bool.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using IXSALIA.Logging;

namespace TMDatabasePCLib
{
    public static class DatabasePC
    {
        /// <summary>
        /// Writes the bookings into tBooking.
        /// </summary>
        /// <returns>true if all bookings were inserted, false on any error, which is logged.</returns>
        public static bool InsertBookingsIntoDatabase(List<TimeBooking> bookings, DatabasePCConnection connection)
        {
            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(connection.ConnectionString))
                {
                    sqlConnection.Open();
                    // There is no transaction, so each INSERT commits on its own. If the third of
                    // five bookings fails, the first two stay in the table and the method returns
                    // false. An empty list still opens the connection and returns true.
                    foreach (TimeBooking booking in bookings)
                    {
                        using (SqlCommand dbCommand = sqlConnection.CreateCommand())
                        {
                            // Only the constant schema name is concatenated into the SQL; the
                            // booking values reach the server as parameters.
                            dbCommand.CommandText = "INSERT INTO " + DatabasePCConnection.ServerSchemaName + ".tBooking (TerminalID, CardNumber, BookingTime, BookingType) " +
                                                    "VALUES (@TerminalID, @CardNumber, @BookingTime, @BookingType)";
                            dbCommand.Parameters.AddWithValue("@TerminalID", booking.TerminalID);
                            // A null CardNumber leaves the parameter value null, which ADO.NET
                            // treats as not supplied. The insert then throws and ends in the
                            // catch.
                            dbCommand.Parameters.AddWithValue("@CardNumber", booking.CardNumber);
                            dbCommand.Parameters.AddWithValue("@BookingTime", booking.BookingTime);
                            dbCommand.Parameters.AddWithValue("@BookingType", booking.BookingType);
                            dbCommand.ExecuteNonQuery();
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Logger swallows its own failures, so false is returned even when the log cannot
                // be written.
                Logger.AddExceptionToLog(ex);
                return false;
            }
        }
    }
}
