namespace IXSALIA.Industrial.Timemaster.Common
{
    /// <summary>
    /// One terminal authorized in the database.
    /// </summary>
    public class DeviceTerminalIDItem
    {
        public int TerminalID { get; set; }

        /// <summary>
        /// The terminal finds its own entry in an export by this ID.
        /// </summary>
        public string UniqueDeviceId { get; set; }

        public string TerminalEnableString { get; set; }
    }
}
