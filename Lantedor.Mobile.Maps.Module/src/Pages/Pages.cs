namespace Lantedor.Mobile.Maps.Pages;

/// <summary>
/// Navigation ids of the pages of this module.
/// </summary>
public static class Pages
{
    /// <summary>
    /// The search of places and entities of the map.
    /// </summary>
    public static class MapSearch
    {
        public static string Id = "{6F1C2B7E-4A35-4E0B-9C1D-2B7A41E5D9C3}";
    }

    /// <summary>
    /// The filter of the entity types the map shows.
    /// </summary>
    public static class MapFilter
    {
        public static string Id = "{B0E84C5A-93D2-4B6F-A1E7-5C2F8D06A4B1}";
    }

    /// <summary>
    /// The street view of a place.
    /// </summary>
    public static class StreetView
    {
        public static string Id = "{3D9A6E21-7C48-4F5B-8E0A-91B4C2D7F6E5}";
    }

    /// <summary>
    /// The choice of the map to show.
    /// </summary>
    public static class MapBrowser
    {
        public static string Id = "{E47B1F08-2D6C-4A93-B5E1-7F0C3A8D92B4}";
    }
}
