/*
 * Turns a text-changed event's arguments into the new text, so a binding receives the string
 * instead of the event object.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Converters;

public sealed class TextChangedEventArgsConverter : OneWayValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null or any other type throws rather than passing a value through.
        if (value is not TextChangedEventArgs text)
        {
            throw new ArgumentException("Expected value to be of type TextChangedEventArgs", nameof(value));
        }
        return text.NewTextValue;
    }

}
