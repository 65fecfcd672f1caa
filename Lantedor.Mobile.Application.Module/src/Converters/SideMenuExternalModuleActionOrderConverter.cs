/*
 * Gives side-menu external module actions a sort key from their Id. Three known identifiers get 0,
 * 1 and 2, in that order, and every other item sorts after them.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.UI.ExternalModuleActions;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Converters;

public sealed class SideMenuExternalModuleActionOrderConverter : ValueConverter<IExternalModuleActionItem, int>
{
    private const string Livestream = "f93eba14-3917-4f48-8fb8-e4f05b58b55c";
    private const string HotActions = "6968e3d7-34ab-47d7-a3c5-1f4bb0721ad9";
    private const string ThreatLevel = "afd77721-343d-4843-a31e-65e060b39676";

    public override int Convert(IExternalModuleActionItem externalModuleActionItem)
    {
        // A null item or null Id yields null, which matches no constant and so gets int.MaxValue.
        return externalModuleActionItem?.Id?.ToString() switch
        {
            Livestream => 0,
            HotActions => 1,
            ThreatLevel => 2,
            _ => int.MaxValue,
        };
    }
}
