namespace Lantedor.Mobile.Interfaces.Enums;

/// <summary>
/// Defines the methods for signing out of the application.
/// </summary>
public enum SignOutMethod
{
  /// <summary>
  /// No sign out method.
  /// </summary>
  None,

  /// <summary>
  /// Sign out manually.
  /// </summary>
  ManuallySignOut,

  /// <summary>
  /// Silently disconnect.
  /// </summary>
  SilentlyDisconnect
}
