/*
 * Decides whether a contact's status is shown, as a boxed bool: true only for Intercom and User,
 * false for ring groups, workstations, other values and any non-ContactType input, null included.
 */
#nullable enable
using System;
using System.Globalization;

using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Sipelia.Data.Domain;

namespace Lantedor.Mobile.Sipelia.Converters
{
    public class ContactTypeToStatusVisibilityConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not ContactType contactType)
            {
                return false;
            }

            return contactType switch
            {
                ContactType.Intercom => true,
                ContactType.User => true,
                ContactType.RingGroup => false,
                ContactType.Workstation => false,
                _ => false
            };
        }
    }
}
