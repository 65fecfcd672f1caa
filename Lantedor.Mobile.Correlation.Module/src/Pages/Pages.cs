namespace Lantedor.Mobile.Correlation.Pages;

/// <summary>
/// Navigation ids of the pages of this module.
/// </summary>
public static class Pages
{
    /// <summary>
    /// The details of a datum and the data related to it.
    /// </summary>
    public static class DatumDetails
    {
        public static string Id = "{5B7E2C94-1D3A-4F68-9A0E-C6D48B21F737}";
    }

    /// <summary>
    /// The creation of an incident at a location of the map.
    /// </summary>
    public static class CreateIncident
    {
        public static string Id = "{A83F5D16-7C29-4E4B-B1D5-2E9067C4A8F0}";
    }
}
