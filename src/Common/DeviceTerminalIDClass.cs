namespace IXSALIA.Industrial.Timemaster.Common
{
    /// <summary>
    /// The customer number and the terminals that an export is meant for.
    /// </summary>
    public class DeviceTerminalIDClass
    {
        public string CustomerID { get; set; }

        public DeviceTerminalIDItem[] AssignedIds { get; set; }
    }
}
