namespace Lantedor.Mobile.Correlation.Components;


using Lantedor.Mobile.Correlation.Common;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Mobile.Correlation.Maps;

using System.Threading.Tasks;

/// <summary>
/// Class that implements <see cref="IMapObjectViewBuilder"/> for <see cref="IncidentMapObject"/>.
/// </summary>
public sealed class IncidentMapObjectViewBuilder : IMapObjectViewBuilder
{
    // Fields

    static private readonly Guid ComponentId = new Guid("{02FF6BEE-D4D3-4BDC-AF27-9B1ADA524A8D}");

    /// <summary>
    /// Stored but not read by any member of this class.
    /// </summary>
    private readonly IWorkspaceSecurityCenterClient? _workspaceSecurityCenterClient;

    // Properties

    /// <inheritdoc/>
    public Guid UniqueId => ComponentId;

    /// <inheritdoc/>
    public int Priority => 0;

    // Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="IncidentMapObjectViewBuilder"/> class.
    /// </summary>
    /// <param name="scClient">The workspace security center client.</param>
    public IncidentMapObjectViewBuilder(IWorkspaceSecurityCenterClient? scClient)
    {
        _workspaceSecurityCenterClient = scClient;
    }

    /// <inheritdoc/>
    public Task<IList<IMapObjectView>> CreateViewsAsync(IEnumerable<IMapObject> mapObjects)
    {
        var mapObjectViews = new List<IMapObjectView>();

        foreach (var mapObject in mapObjects)
        {
            // Objects of other types are ignored; every IncidentMapObject gets exactly one view.
            if (mapObject is IncidentMapObject incidentMapObject)
            {
                var mapObjectView = new IncidentMapObjectView(incidentMapObject);
                mapObjectViews.Add(mapObjectView);
            }
        }

        return Task.FromResult<IList<IMapObjectView>>(mapObjectViews);
    }

    /// <inheritdoc />
    public void Dispose()
    {
    }
}
