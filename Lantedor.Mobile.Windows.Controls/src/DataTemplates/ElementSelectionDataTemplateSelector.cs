/*
 * Chooses a template for each item: ElementList items get the group header template, and every
 * other item is handed to the nested selector. Either path falls back to one empty template when
 * no template is set or found.
 */
using Microsoft.Maui.Controls;
using Lantedor.Mobile.Windows.Controls.Pages.ViewModels;

namespace Lantedor.Mobile.Windows.Controls.DataTemplates;

public sealed class ElementSelectionDataTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// One shared empty fallback, so OnSelectTemplate never returns null.
    /// </summary>
    private readonly DataTemplate _emptyDataTemplate = new();

    public DataTemplateSelector? ElementDataTemplateSelector { get; set; }
    public DataTemplate? ElementGroupHeaderDataTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        return item is ElementList ? ElementGroupHeaderDataTemplate ?? _emptyDataTemplate :
               ElementDataTemplateSelector?.SelectTemplate(item, container) ?? _emptyDataTemplate;
    }
}
