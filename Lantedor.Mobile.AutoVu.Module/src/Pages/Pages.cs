namespace Lantedor.Mobile.AutoVu.Pages;

/// <summary>
/// Collection of page identifiers.
/// </summary>
public static class Pages
{
    /// <summary>
    /// The unique identifier of the read details view.
    /// </summary>
    public static class ReadDetails
    {
        public static string Id = "{FB9314B2-1EA9-46CF-B5FC-0A685A7102D3}";
    }

    /// <summary>
    /// The unique identifier of the hit details view.
    /// </summary>
    public static class HitDetails
    {
        public static string Id = "{44F9F74D-DBEF-48F2-BB8B-D7F7992DE322}";
    }

    /// <summary>
    /// The unique identifier of the Plate Report view.
    /// </summary>
    public static class PlateReport
    {
        /// <summary>
        /// Derived from the descriptor GUID in braced upper-case form, so it matches the style of
        /// the literal ids above.
        /// </summary>
        public static string Id = PlateReportPageDescriptor.Id.ToString("B").ToUpper();
    }

    /// <summary>
    /// The identifier under which the plate report filter page is registered for navigation.
    /// </summary>
    public static class PlateReportFilter
    {
        public static string Id = "{917C17FA-B91D-48E3-80F8-A5B9FF98F016}";
    }

    /// <summary>
    /// The unique identifier of the hit rules filter
    /// </summary>
    public static class HitRulesFilter
    {
        public static string Id = "{1D8B8F57-9CEA-4292-80B0-E9AC1958EA43}";
    }
}
