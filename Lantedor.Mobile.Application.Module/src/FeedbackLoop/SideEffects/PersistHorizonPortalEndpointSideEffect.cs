using Lantedor.Mobile.Application.PersistentSettings;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects;

/// <summary>
/// Side effect for persisting Horizon portal endpoints.
/// </summary>
internal sealed class PersistHorizonPortalEndpointSideEffect
{
    private readonly IHorizonEndpointPersistentSettings _horizonEndpointPersistentSettings;

    /// <summary>
    /// Initializes a new instance of the <see cref="PersistHorizonPortalEndpointSideEffect"/> class.
    /// </summary>
    /// <param name="horizonEndpointPersistentSettings">The application Horizon portal persistent settings.</param>
    public PersistHorizonPortalEndpointSideEffect(IHorizonEndpointPersistentSettings horizonEndpointPersistentSettings)
    {
        _horizonEndpointPersistentSettings = horizonEndpointPersistentSettings;
    }

    /// <summary>
    /// Null, empty or whitespace input leaves the stored endpoint unchanged instead of clearing it.
    /// </summary>
    public void Execute(string selectedHorizonPortalEndpoint)
    {
        if (!string.IsNullOrWhiteSpace(selectedHorizonPortalEndpoint))
        {
            _horizonEndpointPersistentSettings.SelectedHorizonPortalEndpointUrl = selectedHorizonPortalEndpoint;
        }
    }
}
