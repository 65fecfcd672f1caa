using Lantedor.Mobile.Core;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Provides methods for managing device-level per-user cookie
/// </summary>
public interface IDeviceCookieService
{
  /// <summary>
  /// Adds a device-level per-user session cookie in the device secure memory
  /// </summary>
  /// <param name="directory">The directory URI</param>
  /// <param name="user">The user name</param>
  /// <param name="deviceCookie">The cookie to store in a secured device memory device side</param>
  Task SetDeviceCookieAsync(string directory, string user, string deviceCookie);

  /// <summary>
  /// Gets a device-level per-user session cookie in the device secure memory
  /// </summary>
  /// <param name="directory">The directory URI</param>
  /// <param name="user">The user name</param>
  /// <returns>The cookie</returns>
  Task<string> GetDeviceCookieAsync(string directory, string user);
}
