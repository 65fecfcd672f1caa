/*
 * Parses a color string, such as a hex code, into a solid brush, and falls back to a red brush
 * whenever the string cannot be converted.
 */
using System.Diagnostics.CodeAnalysis;
using Lantedor.Mobile.Core.Converter;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Converters;

namespace Lantedor.Mobile.AlprImageManager.Converters
{
    /// <summary>
    /// Converts a hexa <see cref="string" /> representation of a color into a <see cref="SolidColorBrush" /> instance.
    /// </summary>
    [SuppressMessage("Major Code Smell", "S2325:Methods and properties that don't access instance data should be static", Justification = "Class inherits from Xamarin.Forms.Xaml.DynamicResource")]
    public sealed class StringToBrushConverter : ValueConverter<string?, Brush?>
    {
        /// <inheritdoc />
        public override SolidColorBrush Convert(string? value)
        {
            try
            {
                var colorTypeConverter = new ColorTypeConverter();
                // Any exception from parsing is caught below, so the binding still receives a
                // brush.
                var color = (Color)colorTypeConverter.ConvertFromInvariantString(value!)!;
                return new SolidColorBrush(color);
            }
            catch
            {
                // Red marks a string that could not be parsed, so "#00FF00" yields a green brush
                // while an unparseable string yields red.
                return Brush.Red;
            }
        }
    }
}
