/*
 * Persists the URL of the selected Horizon portal endpoint.
 */
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.Application.PersistentSettings;

public interface IHorizonEndpointPersistentSettings : IPersistentSettings
{
    string SelectedHorizonPortalEndpointUrl { get; set; }
}
