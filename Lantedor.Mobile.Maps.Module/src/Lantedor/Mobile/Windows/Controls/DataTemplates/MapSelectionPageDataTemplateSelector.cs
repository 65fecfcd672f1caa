/*
 * Picks the row template for the map selection list. IncidentSelectionView items get the incident
 * template, and any other IElementView gets the entity template. Anything that is not an
 * IElementView gets null. Both template holders are created once per selector and reused for every
 * item.
 */
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Maps.Data;
using Lantedor.Mobile.Maps.DataTemplates;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.DataTemplates;

public class MapSelectionPageDataTemplateSelector
    : DataTemplateSelector
{
    private readonly IncidentSelectionTemplate _incidentSelectionTemplate;
    private readonly EntitySelectionTemplate _entitySelectionTemplate;

    public MapSelectionPageDataTemplateSelector()
    {
        _incidentSelectionTemplate = new IncidentSelectionTemplate();
        _entitySelectionTemplate = new EntitySelectionTemplate();
    }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        if (item is not IElementView incidentItem)
            return null;

        // Each template is fetched by key from its holder. The as cast yields null if that key
        // resolves to something other than a DataTemplate.
        return incidentItem switch
        {
            IncidentSelectionView
                => _incidentSelectionTemplate["IncidentSelectionTemplate"] as DataTemplate,
            _
                => _entitySelectionTemplate["EntitySelectionTemplate"] as DataTemplate,
        };
    }
}
