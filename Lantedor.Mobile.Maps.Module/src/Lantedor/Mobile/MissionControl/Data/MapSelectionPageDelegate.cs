/*
 * Supplies the items for a map selection page. The base selection delegate receives the ids of the
 * map objects that carry a link, merged with the extra ids. On each query, the incident map
 * objects matching the search text are appended after the base results as incident views. Only the
 * first query marks the initially selected incident as selected. The page renders these items with
 * its own template selector, so incidents and entities look different.
 */
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Maps.Data;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.Mobile.MissionControl.Data;

public class MapSelectionPageDelegate
    : EntitiesSelectionPageDelegate
{
    private IList<IMapObject> _selectableMapObjects;
    public override DataTemplateSelector ItemTemplateSelector
        => new Windows.Controls.DataTemplates.MapSelectionPageDataTemplateSelector();
    /// <summary>
    /// Objects without a Link value are dropped, and Union removes duplicates. For example, links
    /// [A] plus extras [A, B] give the base [A, B].
    /// </summary>
    public MapSelectionPageDelegate(IList<IMapObject> selectableMapObjects,
        IList<Guid> extraAvailableItems,
        IList<object> initialSelection,
        ISet<Type> multiSelectionType = null)
        : base(selectableMapObjects.Where(s => s.Link.HasValue).Select(i => i.Link.Value)
                .Union(extraAvailableItems).ToArray(), initialSelection, multiSelectionType)
    {
        _selectableMapObjects = selectableMapObjects;
    }

    /// <summary>
    /// Incidents are not paged: every call appends all matching incidents after whatever the base
    /// returns for that page.
    /// </summary>
    public async override Task<IList<IElementView>> Query(int page, string searchQuery, int pageSize)
    {
        IList<IElementView> elementViews = await base.Query(page, searchQuery, pageSize);

        // Matching is a case-insensitive substring test on the incident name or its display id. A
        // null or empty query keeps every incident.
        var incidentsSelectables = _selectableMapObjects.OfType<IMcIncidentMapObject>()
            .Where(i => (string.IsNullOrEmpty(searchQuery)
                || i.Incident.Name.IndexOf(searchQuery, StringComparison.OrdinalIgnoreCase) >= 0
                || i.Incident.DisplayId.IndexOf(searchQuery, StringComparison.OrdinalIgnoreCase) >= 0));
        foreach (IMcIncidentMapObject incidentMapObject in incidentsSelectables)
        {
            // An incident is shown as selected only when InitialSelection is itself an incident
            // map object with the same GuidValue.
            elementViews.Add(new IncidentSelectionView(incidentMapObject.Incident, InitialSelection is IMcIncidentMapObject mo && mo.GuidValue == incidentMapObject.GuidValue));
        }

        // InitialSelection is cleared after the first query, so later queries, such as a new
        // search or another page, mark no incident as selected.
        InitialSelection = null;

        return elementViews;
    }
}
