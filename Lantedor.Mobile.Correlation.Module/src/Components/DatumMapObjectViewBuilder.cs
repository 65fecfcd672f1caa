/*
 * Turns datum map objects into map views, each with the icon that the formatting service gives its
 * datum. Objects of other types are ignored, and datums without an icon get no view, so the result
 * can have fewer views than there were input objects.
 */
namespace Lantedor.Mobile.Correlation.Components;


using Lantedor.Mobile.Correlation.Common;
using Lantedor.Mobile.Correlation.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;

/// <summary>
/// Class that implements <see cref="IMapObjectViewBuilder"/> for <see cref="DatumMapObject"/>.
/// </summary>
public sealed class DatumMapObjectViewBuilder : IMapObjectViewBuilder
{
    // Fields

    static private readonly Guid ComponentId = new Guid("{DA58F3F3-EA9A-4E82-BF9A-486D6E97C628}");

    private readonly IWorkspaceSecurityCenterClient? _workspaceSecurityCenterClient;
    private readonly ICorrelationService _correlationService;
    private readonly IDatumFormattingService _datumFormattingService;

    // Properties

    /// <inheritdoc/>
    public Guid UniqueId => ComponentId;

    /// <inheritdoc/>
    public int Priority => 0;

    // Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DatumMapObjectViewBuilder"/> class.
    /// </summary>
    /// <param name="scClient">The workspace security center client.</param>
    /// <param name="correlationService">The correlation service.</param>
    /// <param name="datumFormattingService">The datum formatting service.</param>
    public DatumMapObjectViewBuilder(IWorkspaceSecurityCenterClient? scClient, ICorrelationService correlationService, IDatumFormattingService datumFormattingService)
    {
        _workspaceSecurityCenterClient = scClient;
        _correlationService = correlationService;
        _datumFormattingService = datumFormattingService;
    }

    /// <inheritdoc/>
    public Task<IList<IMapObjectView>> CreateViewsAsync(IEnumerable<IMapObject> mapObjects)
    {
        var mapObjectViews = new List<IMapObjectView>();

        foreach (var mapObject in mapObjects)
        {
            // Incident and other map objects are left for their own builders.
            if (mapObject is DatumMapObject datumMapObject)
            {
                var datum = datumMapObject.Datum;
                var icon = _datumFormattingService.GetIcon(datum);

                // A null icon means the datum is not drawn at all.
                if (icon != null)    
                {
                    var mapObjectView = new DatumMapObjectView(datumMapObject, icon);
                    mapObjectViews.Add(mapObjectView);
                }
            }
        }

        // The work is synchronous; the completed task only fits the async interface.
        return Task.FromResult<IList<IMapObjectView>>(mapObjectViews);
    }

    /// <inheritdoc />
    public void Dispose()
    {
    }
}
