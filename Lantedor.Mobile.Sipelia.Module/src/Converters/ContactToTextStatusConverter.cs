/*
 * Derives one status from a contact's Status and MobileStatus and returns its text through ToText;
 * any value that is not a ContactModel, null included, reads as Offline.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Data.Models;
using System;
using System.Globalization;

namespace Lantedor.Mobile.Sipelia.Converters
{
    public class ContactToTextStatusConverter : OneWayValueConverter
    {
        public override object? Convert(object? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not ContactModel contact)
            {
                return ContactStatus.Offline.ToText();
            }

            var contactStatus = contact.Status;
            var contactMobileStatus = contact.MobileStatus;

            // MobileStatus can only raise the result: Away turns Available when mobile is
            // Available, and Offline takes mobile Available or Away, while Available and Busy
            // ignore it. E.g. Offline with mobile Away gives Away; Busy with mobile Available
            // stays Busy.
            ContactStatus status = contactStatus switch
            {
                ContactStatus.Available => ContactStatus.Available,
                ContactStatus.Away => contactMobileStatus switch
                {
                    ContactMobileStatus.Available => ContactStatus.Available,
                    _ => ContactStatus.Away
                },
                ContactStatus.Busy => ContactStatus.Busy,
                ContactStatus.Offline => contactMobileStatus switch
                {
                    ContactMobileStatus.Available => ContactStatus.Available,
                    ContactMobileStatus.Away => ContactStatus.Away,
                    _ => ContactStatus.Offline
                },
                _ => ContactStatus.Offline
            };

            return status.ToText();
        }
    }
}
