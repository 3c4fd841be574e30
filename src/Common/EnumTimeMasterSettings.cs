namespace IXSALIA.Industrial.Timemaster.Common
{
    /// <summary>
    /// ValueKey of an entry in tSettings.
    /// </summary>
    public enum EnumTimeMasterSettings
    {
        /// <summary>
        /// Die Kundennummer
        /// </summary>
        TmwClientID
    }
}
