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
            var iconFromEntityItem = entityItem switch
            {
                CredentialItem credentialitem => credentialitem.CredentialType switch
                {
                    "CardRequest" => Client.Enums.Icons.CardholderCardRequest,
                    "Keypad" => Client.Enums.Icons.CardholderPIN,
                    "LicensePlate" => Client.Enums.Icons.CardholderLicensePlateReader,
                    "UndecodedWiegand" => Client.Enums.Icons.CardholderUndecodedWiegand,
                    _ => 0
                },
                CardholderGroupItem => Client.Enums.Icons.CardholderGroupList,
                CardholderItem => Client.Enums.Icons.CardholderList,
                AccessRuleItem => Client.Enums.Icons.Schedule,
                _ => 0,
            };

            return iconFromEntityItem.GetIcon();
        }
    }
}
