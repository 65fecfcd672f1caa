using System.Diagnostics.Contracts;
using CommunityToolkit.Diagnostics;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.Data;

/// <summary>
/// Template Selector that chooses which DataTemplate to show per a provided IncidentTypeItem
/// </summary>
public class IncidentTypeDataTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// Template to show for category types
    /// </summary>
    public DataTemplate CategoryTemplate { get; set; }

    /// <summary>
    /// Template to show for non-category types
    /// </summary>
    public DataTemplate TypeTemplate { get; set; }

    /// <summary>
    /// Select which DataTemplate to use for the provided object.
    /// </summary>
    /// <param name="item">The object to choose a template for.</param>
    /// <param name="container">The BindableObject associated with the item.</param>
    /// <returns>A DataTemplate to associate with the provided item</returns>
    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        => ((IncidentTypeItem)item).IsCategory ? CategoryTemplate : TypeTemplate;
}
