/*
 * Chooses an icon glyph for a list item. The item's runtime type selects an Icons value,
 * credential items are further split by their CredentialType string, and GetIcon turns the chosen
 * value into the glyph text.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.Windows.Controls.Data;

namespace Lantedor.Mobile.AccessControl.Converters
{
    /// <summary>
    /// Maps a list item to its icon glyph; unknown items and unknown credential types use icon
    /// value 0.
    /// </summary>
    public sealed class AccessControlItemToIconConverter : ValueConverter<IEntityItem, string>
    {
        public override string Convert(IEntityItem entityItem)
        {
            // The first matching arm wins. The discard arm also catches a null item. A credential
            // whose type string matches none of the four names, for example "Card", gets the same
            // 0 value as an unrecognised item.
            Lantedor.Client.Enums.Icons iconFromEntityItem = entityItem switch
            {
                CredentialItem credentialitem => credentialitem.CredentialType switch
                {
                    "CardRequest" => Lantedor.Client.Enums.Icons.CardholderCardRequest,
                    "Keypad" => Lantedor.Client.Enums.Icons.CardholderPIN,
                    "LicensePlate" => Lantedor.Client.Enums.Icons.CardholderLicensePlateReader,
                    "UndecodedWiegand" => Lantedor.Client.Enums.Icons.CardholderUndecodedWiegand,
                    _ => 0
                },
                CardholderGroupItem => Lantedor.Client.Enums.Icons.CardholderGroupList,
                CardholderItem => Lantedor.Client.Enums.Icons.CardholderList,
                AccessRuleItem => Lantedor.Client.Enums.Icons.Schedule,
                _ => 0,
            };

            return iconFromEntityItem.GetIcon();
        }
    }
}
