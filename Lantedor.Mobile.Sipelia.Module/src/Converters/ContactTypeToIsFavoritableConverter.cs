/*
 * Only User and Intercom contacts can be favorited; RingGroup, Workstation and any other
 * ContactType value give false.
 */
#nullable enable
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Sipelia.Data.Domain;
using System;

namespace Lantedor.Mobile.Sipelia.Converters
{
    internal class ContactTypeToIsFavoritableConverter : ValueConverter<ContactType, bool>
    {
        public override bool Convert(ContactType value)
        {
            return value switch
            {
                ContactType.User => true,
                ContactType.Intercom => true,
                _ => false
            };
        }
    }
}
