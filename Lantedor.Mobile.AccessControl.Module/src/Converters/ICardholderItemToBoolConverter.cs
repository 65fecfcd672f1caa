/*
 * Returns true only for a VisitorItem. A CardholderItem, any other value or null gives false.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Data;

using System;
using System.Globalization;

namespace Lantedor.Mobile.AccessControl.Converters;

/// <summary>
/// Converter from ICardholderItem to bool, true for visitors.
/// </summary>
public sealed class ICardholderItemToBoolConverter : OneWayValueConverter
{
    /// <inheritdoc />
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value switch
        {
            CardholderItem => false,
            VisitorItem => true,
            _ => false,
        };
    }
}
