namespace Lantedor.Mobile.Windows.Controls.Pages
{
  /// <summary>
  /// Definitions of well-known pages in the WinX Controls library.
  /// </summary>
  public static class Pages
  {
    /// <summary>
    /// Entity browser selection.
    /// </summary>
    public static class EntityBrowserSelection
    {
      /// <summary>
      /// MediaBrowser EntityBrowser selection page Id.
      /// </summary>
      public static string Id = "{F9D26DC5-4195-490A-9B68-3046E4D7CFFB}";
    }

    /// <summary>
    /// Date/Time selector.
    /// </summary>
    public static class TimeSelector
    {
      /// <summary>
      /// Date/Time selector page Id.
      /// </summary>
      public static string Id = "{EA66D8E0-64E4-46D1-B461-26E8F9634517}";
    }
  }
}
