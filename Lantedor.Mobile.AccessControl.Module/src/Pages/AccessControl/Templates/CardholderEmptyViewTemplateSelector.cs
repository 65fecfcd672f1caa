using Lantedor.Mobile.AccessControl.Data;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl.Templates;

/// <summary>
/// Represents a selector that returns a <see cref="DataTemplate"/> depending on the content of the collection.
/// </summary>
public sealed class CardholderEmptyViewTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// Gets or sets the default empty template item.
    /// </summary>
    public DataTemplate? DefaultEmptyViewTemplate { get; set; }

    /// <summary>
    /// Gets or sets the template when a search has found nothing.
    /// </summary>
    public DataTemplate? NoSearchResultFoundEmptyViewTemplate { get; set; }

    /// <summary>
    /// Gets or sets the template when there is no cardholder item.
    /// </summary>
    public DataTemplate? NoCardholderFoundEmptyViewTemplate { get; set; }

    /// <inheritdoc />
    protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
    {
        // Any item other than a search status, including null, falls back to the default template.
        if (item is not CardholderSearchStatus searchStatus)
        {
            // No information available, default to the default template
            return DefaultEmptyViewTemplate;
        }

        // Case order matters: the search-text case must come before the plain HasSearched case, or
        // a search with text would show the no-cardholder template. Before any search, the default
        // template is used.
        return searchStatus switch
        {
            { HasSearched: true, HasSearchText: true } => NoSearchResultFoundEmptyViewTemplate,
            { HasSearched: true } => NoCardholderFoundEmptyViewTemplate,
            _ => DefaultEmptyViewTemplate
        };
    }
}
