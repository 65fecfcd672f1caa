using Lantedor.Mobile.Windows.Controls.Data;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl.Templates.ValueSelectionTemplates;

/// <summary>
/// Template selector for the <see cref="VisitorHostTemplateSelector"/> class.
/// </summary>
public sealed class VisitorHostTemplateSelector : DataTemplateSelector
{
	/// <summary>
	/// Gets or sets the template used to host the Cardholder.
	/// </summary>
	public DataTemplate? HostCardholderTemplate { get; set; }

	/// <summary>
	/// Gets or sets the template used to host the Cardholder Group.
	/// </summary>
	public DataTemplate? HostCardholderGroupTemplate { get; set; }

	/// <inheritdoc />
	protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
	{
		// Anything that is not a VisitorHost, including null, gets no template.
		if (item is not VisitorHost host)
		{
			// Null is also returned when the matching template property was never set.
			return null;
		}

		// Depending on IsGroup, display cardholder or cardholder group template
		return host.IsGroup
			? HostCardholderGroupTemplate
			: HostCardholderTemplate;
	}
}
