/*
 * Converts a contact type to a localized label from ResourcesProvider and back, with Intercom as
 * the fallback in both directions.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Data.Models;
using Lantedor.Resources;
using System;

namespace Lantedor.Mobile.Sipelia.Converters
{
    public sealed class ContactTypeToStringConverter : ValueConverter<ContactType, string>
    {
        public override string Convert(ContactType contactType)
        {
            // Unknown enum values show the intercom label, which ConvertBack reads as Intercom, so
            // they do not survive a round trip. The same four keys appear in ConvertBack and must
            // change together.
            return contactType switch
            {
                ContactType.Intercom => ResourcesProvider.GetString("STE_ENTITY_CONTACT_TYPE_INTERCOM"),
                ContactType.RingGroup => ResourcesProvider.GetString("STE_ENTITY_CONTACT_TYPE_RINGGROUP"),
                ContactType.User => ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_USER"),
                ContactType.Workstation => ResourcesProvider.GetString("STE_ENTITY_COTNACT_TYPE_WORKSTATION"),
                _ => ResourcesProvider.GetString("STE_ENTITY_CONTACT_TYPE_INTERCOM")
            };
        }

        /// <summary>
        /// Compares the text with each label in order, so if two keys resolved to the same text the
        /// earlier type would win; unmatched text, null included, gives Intercom.
        /// </summary>
        public override ContactType ConvertBack(string value)
        {
            if (ResourcesProvider.GetString("STE_ENTITY_CONTACT_TYPE_INTERCOM") == value)
                return ContactType.Intercom;

            if (ResourcesProvider.GetString("STE_ENTITY_CONTACT_TYPE_RINGGROUP") == value)
                return ContactType.RingGroup;

            if (ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_USER") == value)
                return ContactType.User;

            if (ResourcesProvider.GetString("STE_ENTITY_COTNACT_TYPE_WORKSTATION") == value)
                return ContactType.Workstation;

            return ContactType.Intercom;
        }
    }
}
