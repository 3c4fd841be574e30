namespace TMDatabasePCLib
{
    /// <summary>
    /// Where DatabasePC connects to: the server and port of the settings, the default database.
    /// </summary>
    public class DatabasePCConnection
    {
        /// <summary>
        /// Schema of all tables that the program reads and writes.
        /// </summary>
        public const string ServerSchemaName = "dbo";

        public DatabasePCConnection(string server, string port)
        {
            // tcp: selects TCP/IP, which is why the port is appended after the comma. Database,
            // user and password are the same as in the settings default and ExportWindowViewModel.
            ConnectionString = "Data Source=tcp:" + server + "," + port + ";" +
                               "Initial Catalog=TmwIPTerm;" +
                               "User ID=timemaster;" +
                               "Password=<db-password>";
        }

        public string ConnectionString { get; private set; }
    }
}
