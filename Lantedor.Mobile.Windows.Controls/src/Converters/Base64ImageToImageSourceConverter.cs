/*
 * Turns a non-blank base64 string into an ImageSource that decodes the bytes inside its stream
 * factory. Decoding therefore runs each time the image opens the stream, and malformed base64
 * fails at that point rather than in Convert; null or blank input yields null.
 */
using Lantedor.Mobile.Core.Converter;
using System;
using System.Globalization;
using System.IO;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class Base64ImageToImageSourceConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string pictureValue && !string.IsNullOrWhiteSpace(pictureValue))
            {
                return ImageSource.FromStream(() => GetImageStream(pictureValue));
            }

            return null;
        }

        private MemoryStream GetImageStream(string imageData)
        {
            var bytes = System.Convert.FromBase64String(imageData);
            return new MemoryStream(bytes);
        }
    }
}
