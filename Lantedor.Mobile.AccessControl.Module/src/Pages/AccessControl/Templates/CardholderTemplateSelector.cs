using Lantedor.Mobile.Windows.Controls.Data;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl.Templates;

/// <summary>
/// Represents a selector that returns a <see cref="DataTemplate"/> depending on the content of the collection.
/// </summary>
public sealed class CardholderTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// Gets or sets the default item for the cardholder template.
    /// </summary>
    public DataTemplate? CardholderTemplate { get; set; }

    /// <summary>
    /// Gets or sets the default item for the visitor template.
    /// </summary>
    public DataTemplate? VisitorTemplate { get; set; }

    /// <summary>
    /// Gets or sets the default item for the default cardholder template.
    /// </summary>
    public DataTemplate? DefaultCardholderTemplate { get; set; }

    /// <inheritdoc />
    protected override DataTemplate? OnSelectTemplate(object item, BindableObject container) => item switch
    {
        CardholderItem => CardholderTemplate,
        VisitorItem => VisitorTemplate,
        _ => DefaultCardholderTemplate
    };
}
