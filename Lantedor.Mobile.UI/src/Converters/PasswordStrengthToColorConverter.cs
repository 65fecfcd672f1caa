/*
 * Maps a password strength level to a color looked up by key in the running application's resource
 * dictionary. Each named level has its own key, and None and any unlisted value share the
 * "Unknown" key.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Services;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Converters;

public class PasswordStrengthToColorConverter : ValueConverter<PasswordStrengthMeter, Color>
{
    public override Color Convert(PasswordStrengthMeter value)
    {
        // None gets the same color as the discard arm. A resource that is not a Color makes the
        // cast throw.
        if (value == PasswordStrengthMeter.None) return (Color)Microsoft.Maui.Controls.Application.Current.Resources["Unknown"];
        return value switch
        {
            PasswordStrengthMeter.Very_Weak => (Color)Microsoft.Maui.Controls.Application.Current.Resources["VeryWeak"],
            PasswordStrengthMeter.Weak => (Color)Microsoft.Maui.Controls.Application.Current.Resources["Weak"],
            PasswordStrengthMeter.Fair => (Color)Microsoft.Maui.Controls.Application.Current.Resources["Fair"],
            PasswordStrengthMeter.Strong => (Color)Microsoft.Maui.Controls.Application.Current.Resources["Strong"],
            PasswordStrengthMeter.Very_Strong => (Color)Microsoft.Maui.Controls.Application.Current.Resources["VeryStrong"],
            _ => (Color)Microsoft.Maui.Controls.Application.Current.Resources["Unknown"]
        };
    }
}
