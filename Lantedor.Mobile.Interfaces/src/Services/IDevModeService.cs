using System.Collections.Generic;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Defines the contract for a dev mode service.
/// </summary>
public interface IDevModeService
{
  /// <summary>
  /// Applies the specified dev mode settings.
  /// </summary>
  /// <param name="settingsToApply">The dictionary containing the settings to apply.</param>
  void ApplySettings(IDictionary<string, string> settingsToApply);

  /// <summary>
  /// Clears the dev mode settings.
  /// </summary>
  /// <param name="keepPersisted">Whether persisted data should also be cleared</param>
  void ClearDevModeSettings(bool keepPersisted = true);
}
