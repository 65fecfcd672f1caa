using Lantedor.Mobile.Core.Converter;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.General.Pages.Views;

/// <summary>
/// Highlights a selected item with the accent color of the theme; others stay transparent.
/// </summary>
public sealed class IsSelectedToColorConverter : ValueConverter<bool, Color>
{
    public override Color Convert(bool value)
    {
        if (!value)
        {
            return Colors.Transparent;
        }

        return Application.Current?.Resources.TryGetValue("Accent", out var accent) == true && accent is Color color ? color : Colors.DodgerBlue;
    }
}
