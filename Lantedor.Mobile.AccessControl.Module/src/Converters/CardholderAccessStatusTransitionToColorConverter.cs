/*
 * Picks the theme color for a cardholder's status-transition control: an Active status gets the
 * color keyed for deactivation, and every other value, null included, gets the color keyed for
 * activation.
 */
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Services;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.AccessControl.Converters
{
    public sealed class CardholderAccessStatusTransitionToColorConverter : ValueConverter<string, Color>
    {
        public override Color Convert(string value) => value switch
        {
            nameof(AccessStatus.Active) => ThemeService.GetColor("AccessStatusTransitionDeactivate"),
            _ => ThemeService.GetColor("AccessStatusTransitionActivate"),
        };
    }
}
