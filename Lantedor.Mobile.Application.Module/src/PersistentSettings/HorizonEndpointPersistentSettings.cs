/*
 * Stores the Horizon portal endpoint URL but exposes it only when the Horizon test environment was
 * active at construction; otherwise reads give an empty string.
 */
namespace Lantedor.Mobile.Application.PersistentSettings;

using System.Diagnostics;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Workspace;

/// <inheritdoc />
public sealed class HorizonEndpointPersistentSettings : PersistentSettingsBase, IHorizonEndpointPersistentSettings
{ 
	private const string HorizonPortalEndpointKey = "{54342C4A-C4C2-4BFF-94F1-4D0AA56CD6B0}";

    /// <summary>
    /// Captured once in the constructor, so a later environment change does not affect this
    /// instance. The setter writes regardless of this flag.
    /// </summary>
    private readonly bool _isHorizonTestEnvironment;

	/// <inheritdoc />
	public string SelectedHorizonPortalEndpointUrl
	{
		get => _isHorizonTestEnvironment ? ReadSetting(HorizonPortalEndpointKey, string.Empty) : string.Empty;
		set => WriteSetting(HorizonPortalEndpointKey, value);
	}

	/// <inheritdoc />
	public HorizonEndpointPersistentSettings(IPersistentStorageService persistentStorageService, IEnvironmentService environmentService)
        : base(persistentStorageService)
	{
		// The base constructor has already received the service by the time this runs, and the
		// assertion is compiled only into debug builds.
		Debug.Assert(persistentStorageService is not null, "persistentStorageService is not null");

        _isHorizonTestEnvironment = environmentService.IsHorizonTestEnvironmentActive();
	}
}
