using Lantedor.Mobile.Core.Attributes;

namespace Lantedor.Mobile.AutoVu
{
    /// <summary>
    /// Enumerate the different sources of plate data
    /// </summary>
    public enum PlateReportType
    {
        /// <summary>
        /// Hits data source
        /// </summary>
        [TextAttribute("STE_LABEL_HIT", true)]
        Hit = 0,

        /// <summary>
        /// Reads data source
        /// </summary>
        [TextAttribute("STE_LABEL_READ", true)]
        Read = 1,
    }
}
