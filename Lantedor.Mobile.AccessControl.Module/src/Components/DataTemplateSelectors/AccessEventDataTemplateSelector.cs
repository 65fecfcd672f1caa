using Lantedor.Mobile.AccessControl.Components.Data;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.AccessControl.Components.DataTemplateSelectors;

/// <summary>
/// Selects the appropriate data template for displaying an access event.
/// </summary>
internal class AccessEventDataTemplateSelector : DataTemplateSelector
{
    #region Properties

    /// <summary>
    /// Gets or sets the template to use for filler items when the event has no cardholder name.
    /// </summary>
    public DataTemplate FillerTemplate { get; set; }

    /// <summary>
    /// Gets or sets the template to use when an access event exists with an image.
    /// </summary>
    public DataTemplate AccessEventTemplate { get; set; }

    /// <summary>
    /// Gets or sets the template to use when an access event exists (without image).
    /// </summary>
    public DataTemplate AccessEventNoImageTemplate { get; set; }

    #endregion

    #region AccessEventDataTemplateSelector

    /// <inheritdoc />
    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        if (item is not DoorMonitoringAccessEvent monitoringEvent)
        {
            // Items that are not door monitoring events get no template; the selector does not
            // fall back to any of the three.
            return null;
        }

        // Determine template based on whether a cardholder is set and has an image
        if (string.IsNullOrEmpty(monitoringEvent.CardholderName))
        {
            // An empty name counts the same as null, so an event with a photo but no cardholder
            // name still gets the filler template.
            return FillerTemplate;
        }
        else if (monitoringEvent.CardholderImage == null)
        {
            // The image is checked only after a name is known to exist, so a name without a photo
            // uses the no-image layout.
            return AccessEventNoImageTemplate;
        }
        else
        {
            return AccessEventTemplate;
        }
    }

    #endregion
}
