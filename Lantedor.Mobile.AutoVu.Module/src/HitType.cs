namespace Lantedor.Mobile.AutoVu
{
    /// <summary>
    /// The different type of hits
    /// </summary>
    public enum HitType
    {
#pragma warning disable CS1591

        /// <summary>
        /// Hotlist type hit
        /// </summary>
        Hotlist = 0,

        /// <summary>
        /// OverTime hit type
        /// </summary>
        Overtime = 1,

        /// <summary>
        /// Permit Plate hit type
        /// </summary>
        Permit = 2,

        /// <summary>
        /// Shared permit hit type
        /// </summary>
        SharedPermit = 3,

#pragma warning restore CS1591
    }
}
