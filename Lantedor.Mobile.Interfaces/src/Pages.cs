namespace Lantedor.Mobile.Interfaces;

/// <summary>
/// Defines the IDs for various pages in the mobile application.
/// </summary>
public static class Pages
{
  /// <summary>
  /// Defines the ID for the connecting popup page.
  /// </summary>
  public static class ConnectingPopup
  {
    /// <summary>
    /// The ID for the connecting popup page.
    /// </summary>
    public static string Id = "{436FAE0B-FA8F-41E1-A1F3-CAC23D1A3DA8}";
  }

  /// <summary>
  /// Defines the ID for the logging off popup page.
  /// </summary>
  public static class LoggingOffPopup
  {
    /// <summary>
    /// The ID for the logging off popup page.
    /// </summary>
    public static string Id = "{6593E5DA-A38E-4095-8447-6032D4ECF964}";
  }

  /// <summary>
  /// Defines the ID for the message popup page.
  /// </summary>
  public static class Message
  {
    /// <summary>
    /// The ID for the message popup page.
    /// </summary>
    public static string Id = "{C8E49195-8C22-4189-B802-3FBAA8666A62}";
  }

  /// <summary>
  /// Defines the ID for the startup page.
  /// </summary>
  public static class Startup
  {
    /// <summary>
    /// The ID for the startup page.
    /// </summary>
    public static string Id = "{76B8AB80-1B7C-41A3-A64A-782548E41724}";
  }

  /// <summary>
  /// Defines the ID for the live streaming page.
  /// </summary>
  public static class LiveStreaming
  {
    /// <summary>
    /// The ID for the live streaming page.
    /// </summary>
    public static string Id = "{CB06D1DD-C1F4-4E31-AA3D-B988E6F0C770}";
  }

  /// <summary>
  /// Defines the ID for the map page.
  /// </summary>
  public static class Map
  {
    /// <summary>
    /// The ID for the map page.
    /// </summary>
    public static string Id = "{A26CBA7A-E2CA-423D-973B-48C49A993CB7}";
  }

  /// <summary>
  /// Defines the ID for the fullscreen image page.
  /// </summary>
  public static class FullscreenImage
  {
    /// <summary>
    /// The ID for the fullscreen image page.
    /// </summary>
    public static string Id = "{D17D42C9-5F72-4EFA-BB0F-8DF531C68865}";
  }

  /// <summary>
  /// Defines the ID for the fullscreen media page.
  /// </summary>
  public static class FullscreenMedia
  {
    /// <summary>
    /// The ID for the fullscreen media page.
    /// </summary>
    public static string Id = "{CC1DA6DF-E43E-4200-8FCD-27E299825814}";
  }

  /// <summary>
  /// Defines the ID for the new wanted page.
  /// </summary>
  public static class NewWanted
  {
    /// <summary>
    /// The ID for the new wanted page.
    /// </summary>
    public static string Id = "{0240B7CC-4F33-49D8-85EB-9B184D26C6C2}";
  }

  /// <summary>
  /// Defines the ID for the navigation page.
  /// </summary>
  public static class Navigation
  {
    /// <summary>
    /// The ID for the navigation page.
    /// </summary>
    public static string Id = "{6C0E48C8-329F-4BFA-8E75-1848B448FDC0}";
  }

  /// <summary>
  /// Defines the ID for the tiles page.
  /// </summary>
  public static class Tiles
  {
    /// <summary>
    /// The ID for the tiles page.
    /// </summary>
    public static string Id = "{1B21CC71-3220-4649-ADC8-758E749627E2}";
  }

  /// <summary>
  /// Defines the ID for the threat level page.
  /// </summary>
  public static class ThreatLevel
  {
    /// <summary>
    /// The ID for the threat level page.
    /// </summary>
    public static string Id = "{65C948B8-7FB3-44FC-89FA-B6454FBF849D}";
  }

  /// <summary>
  /// Defines the ID for the multi-selection page.
  /// </summary>
  public static class MultiSelection
  {
    /// <summary>
    /// The ID for the multi-selection page.
    /// </summary>
    public static string Id = "{52b9df25-3048-4876-853b-e6d740597b81}";
  }

  /// <summary>
  /// Defines the ID for the element selection page.
  /// </summary>
  public static class ElementSelection
  {
    /// <summary>
    /// The ID for the element selection page.
    /// </summary>
    public static string Id = "{9E6392CA-C987-4E63-BFDC-AF22C6BC6F37}";
  }

  /// <summary>
  /// Defines the ID for the value selection page.
  /// </summary>
  public static class ValueSelection
  {
    /// <summary>
    /// The ID for the value selection page.
    /// </summary>
    public static string Id = "{8908faee-d383-420f-a478-01dc3675fe92}";
  }

  /// <summary>
  /// Defines the ID for the media item edit page.
  /// </summary>
  public static class MediaItemEditPage
  {
    /// <summary>
    /// The ID for the media item edit page.
    /// </summary>
    public static string Id = "{FA91669C-D1C4-4138-A082-5FEF87A0CF62}";
  }

  /// <summary>
  /// Defines the ID for the entity browser filter page.
  /// </summary>
  public static class EntityBrowserFilter
  {
    /// <summary>
    /// The ID for the entity browser filter page.
    /// </summary>
    public static string Id = "{BD2605FA-41D9-410F-9662-B9D63CA36E53}";
  }

  /// <summary>
  /// Defines the ID for the web page.
  /// </summary>
  public static class Web
  {
    /// <summary>
    /// The ID for the web page.
    /// </summary>
    public static string Id = "{E47DA486-9C0A-4DB2-B7D9-9B6987853C95}";
  }

  /// <summary>
  /// Defines the ID for the list content page.
  /// </summary>
  public static class ListContentPage
  {
    /// <summary>
    /// The ID for the list content page.
    /// </summary>
    public static string Id = "{58EF1FBC-B5AD-443A-8901-7A81F0FBF52C}";
  }

  /// <summary>
  /// Defines the ID for the input text popup page.
  /// </summary>
  public static class InputTextPopup
  {
    /// <summary>
    /// The ID for the input text popup page.
    /// </summary>
    public static string Id = "{657B81AA-DDDF-4341-8B70-B3483BC95B7E}";
  }
}
