/*
 * Gives the status text for a contact widget view model by converting it with ToContactModel and
 * applying the base status rules; any other input, null included, reads as Offline.
 */
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Extensions;
using Lantedor.Mobile.Sipelia.Widgets;
using System;
using System.Globalization;

namespace Lantedor.Mobile.Sipelia.Converters
{
    public sealed class ContactWidgetToStatusConverter : ContactToTextStatusConverter
    {
        public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo? culture)
        {
            var contact = value as ContactWidgetViewModel;

            if (contact is null)
            {
                return ContactStatus.Offline.ToText();
            }

            return base.Convert(contact.ToContactModel(), targetType, parameter, culture);
        }
    }
}
