using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.MissionControl.Maps;

/// <summary>
/// Builds views only for McIncidentMapObject items. Other map objects are skipped without error, so
/// other builders can handle them.
/// </summary>
public sealed class IncidentMapObjectViewBuilder(ISecurityCenterClient scClient) : IMapObjectViewBuilder
{
    private static readonly Guid ComponentId = new("{02FF6BEE-D4D3-4BDC-AF27-9B1ADA524A8D}");
    private readonly ISecurityCenterClient _securityCenterClient = scClient;

    #region IMapObjectViewBuilder members

    /// <summary>
    /// Gets the unique ID of the component. Indicates to the caller what kind of map object view is built.
    /// </summary>
    public Guid UniqueId => ComponentId;

    /// <summary>
    /// Gets the priority of the view builder relative to others. If more than one component has this object view,
    /// the higher priority is used.
    /// </summary>
    public int Priority => -1;

    /// <summary>
    /// Creates an <see cref="IMapObjectView"/> from any particular map object retrieved from the server.
    /// </summary>
    /// <param name="mapObjects">Map object entities as retrieved from the server.</param>
    public Task<IList<IMapObjectView>> CreateViewsAsync(IEnumerable<IMapObject> mapObjects)
    {
        List<IMapObjectView> views = [];
        foreach (var mapObject in mapObjects)
        {
            if (mapObject is McIncidentMapObject incidentMapObject)
            {
                IncidentMapObjectView view = new(incidentMapObject);
                views.Add(view);
            }
        }

        // The work is synchronous, so the result is wrapped in a task that has already completed.
        return Task.FromResult((IList<IMapObjectView>)views);
    }

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Holds nothing that needs releasing.
    /// </summary>
    public void Dispose()
    {
    }

    #endregion
}
