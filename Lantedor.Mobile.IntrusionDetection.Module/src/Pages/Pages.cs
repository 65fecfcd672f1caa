namespace Lantedor.Mobile.IntrusionDetection.Pages;

public static class Pages
{
    /// <summary>
    /// Identifies the area arming settings page, whose choices are stored in AreaArmingSettings.
    /// </summary>
    public static class AreaArmingSettings
    {
        /// <summary>
        /// Unique ID of the page.
        /// </summary>
        public static string Id = "{74FB8B2C-D475-488A-AE43-4D776AF43A20}";
    }
}
