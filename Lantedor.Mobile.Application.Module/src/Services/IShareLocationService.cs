using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Shares the location of the device.
/// </summary>
public interface IShareLocationService
{
    /// <summary>
    /// Starts sharing if allowed; SharingStarted reports whether it began.
    /// </summary>
    Task InitializeLocationSharingAsync();

    event EventHandler<bool> SharingStarted;
}
