/*
 * Gives every item the same DataTemplate, looked up by key in one EntitySelectionTemplate instance
 * created per selector; the result is null if that entry isn't a DataTemplate.
 */
using Lantedor.Mobile.Windows.Controls.DataTemplates;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Data;

public class EntitySelectionTemplateSelector : DataTemplateSelector
{
    private readonly EntitySelectionTemplate _entitySelectionTemplate;

    public EntitySelectionTemplateSelector()
    {
        _entitySelectionTemplate = new();
    }
    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        return _entitySelectionTemplate["EntitySelectionTemplate"] as DataTemplate;
    }
}
