namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Defines the behavior for a service that provides the build date of the application.
/// </summary>
public interface IBuildDateService
{
  /// <summary>
  /// Gets the date when the application was built.
  /// </summary>
  DateTime BuildDate { get; }
}
