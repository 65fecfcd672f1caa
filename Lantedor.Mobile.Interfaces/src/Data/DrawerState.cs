namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
///  Defines the different states the drawer can be in.
/// </summary>
public enum DrawerState
{
  /// <summary>
  /// Represents that the drawer is hidden and not visible on the screen.
  /// </summary>
  Hidden,

  /// <summary>
  /// Represents that the drawer is in the compact state with no widgets shown.
  /// </summary>
  Compact,

  /// <summary>
  /// Represents that the drawer is shown and slide up is fully visible on the screen.
  /// </summary>
  SlidedUp
}
