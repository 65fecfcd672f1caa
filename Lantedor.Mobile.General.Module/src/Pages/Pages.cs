namespace Lantedor.Mobile.General.Pages;

/// <summary>
/// Navigation ids of the pages of this module.
/// </summary>
public static class Pages
{
    /// <summary>
    /// The alarm list; same id as its menu entry, so both open the same page.
    /// </summary>
    public static class Alarm
    {
        public static string Id = AlarmReportPageDescriptor.Id.ToString("B").ToUpper();
    }

    /// <summary>
    /// The filter of the alarm list.
    /// </summary>
    public static class AlarmReportFilter
    {
        public static string Id = "{3E9A8C55-7B1D-4F0E-8A66-2F4D9C1B7E20}";
    }
}
