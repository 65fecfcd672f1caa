/*
 * Maps a contact type to an icon glyph string: intercom, user, workstation and ring group each get
 * their own icon, and any other type falls back to the intercom icon.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.UI;

namespace Lantedor.Mobile.Sipelia.Converters
{
    public class ContactTypeToGlyphConverter : ValueConverter<ContactType, string>
    {
        public override string Convert(ContactType value)
        {
            var contactType = value;

            var icon = contactType switch
            {
                ContactType.Intercom => Icons.ContactIntercom,
                ContactType.User => Icons.User,
                ContactType.Workstation => Icons.ContactWorkstation,
                ContactType.RingGroup => Icons.UsersSales,
                _ => Icons.ContactIntercom
            };

            return icon.GetIcon(true);
        }


    }
}
