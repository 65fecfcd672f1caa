namespace Lantedor.Mobile.AlprImageManager.Providers;

using Lantedor.Client.Extensions;
using Lantedor.Mobile.AlprImageManager.Providers.Interfaces;
using Lantedor.Mobile.Core.Services;
using Microsoft.Extensions.Logging;

/// <summary>
/// Provider device unique identifier.
/// </summary>
internal sealed class DeviceIdProvider : IDeviceIdProvider
{
	private readonly IPersistentStorageService _persistentStorageService;
	private readonly ILogger<IDeviceIdProvider> _logger;

	/// <summary>
	/// Initializes a new instance of the <see cref="DeviceIdProvider"/> class.
	/// </summary>
	/// <param name="persistentStorageService">Persistent Storage Service.</param>
	/// <param name="logger">A <see cref="ILogger{CategoryName}"/> class instance.</param>
	public DeviceIdProvider(IPersistentStorageService persistentStorageService, ILogger<IDeviceIdProvider> logger)
	{
		this._persistentStorageService = persistentStorageService.ThrowIfNull();
		this._logger = logger.ThrowIfNull();
	}

	/// <inheritdoc/>
	public string GetDeviceId()
	{
		try
		{
			bool success = true;
			string deviceId = string.Empty;

			////retrieve the unique Id from the settings
			if (this._persistentStorageService.ContainsKey("{FA9EDED5-DEAB-4DF1-B4A1-24EF3507B8CA}"))
			{
				// A stored null reads as empty, which falls through to creating a new ID below.
				deviceId = this._persistentStorageService.ReadSetting<string>("{FA9EDED5-DEAB-4DF1-B4A1-24EF3507B8CA}") ?? string.Empty;
			}

			// A missing key and an empty stored value are treated the same: a fresh GUID is made
			// and saved.
			if (string.IsNullOrEmpty(deviceId))
			{
				deviceId = Guid.NewGuid().ToString();
				// Only this branch can set success to false; an ID read from storage is returned
				// without writing it back.
				success = this._persistentStorageService.WriteSetting(typeof(string), "{FA9EDED5-DEAB-4DF1-B4A1-24EF3507B8CA}", deviceId);
			}

			// If the write fails the new GUID is thrown away rather than returned, so callers
			// never get an ID that was not saved.
			if (!success)
			{
				throw new ArgumentException("DeviceIdProvider Failed to write new device Id to storage;");
			}

			return deviceId;
		}
		catch (Exception ex)
		{
			this._logger.LogError(ex, "DeviceIdProvider Failed to retrieve device ID {0}", ex.Message);
			// The failure is logged and then rethrown, so the caller must handle a missing device
			// ID.
			throw;
		}
	}
}
