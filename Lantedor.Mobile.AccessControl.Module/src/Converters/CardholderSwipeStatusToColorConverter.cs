/*
 * Gives a cardholder's access-status color, faded in by an elapsed duration. It scans the bound
 * values: an ICardholderItem supplies the status and picks the visitor or cardholder status
 * converter, and a double supplies the duration. A later value of either kind overwrites an
 * earlier one.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Services;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Lantedor.Mobile.AccessControl.Converters;

/// <summary>
/// Converter from cardholder swipe status to color.
/// </summary>
public sealed class CardholderSwipeStatusToColorConverter : IMultiValueConverter
{
    /// <summary>
    /// The opacity starts at 0.2 for a duration of 0 and rises by 0.3 per unit.
    /// </summary>
    private const double TransitionMinimumOpacity = 0.2;
    private const double TransitionMaximumOpacity = 0.5;
    private const double FullOpacity = 1.0;

    /// <inheritdoc />
    [SuppressMessage("Microsoft.Style", "IDE0008:Use explicit type instead of 'var'", Justification = "Too long for a foreach.")]
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        var accessStatus = string.Empty;
        // These defaults give the offline color when no cardholder item is among the values.
        var isOffline = true;
        var duration = 0.0;
        ValueConverter<string, Color> valueConverter = null;

        foreach (object value in values)
        {
            if (value is ICardholderItem item)
            {
                accessStatus = item.AccessStatus;
                // A federated item counts as offline, so it gets the StatusOffline color whatever
                // its status.
                isOffline = item.IsFederated;
                valueConverter = item switch
                {
                    VisitorItem => new VisitorAccessStatusTransitionToColorConverter(),
                    CardholderItem => new CardholderAccessStatusTransitionToColorConverter(),
                    _ => null,
                };
            }
            else if (value is double)
            {
                _ = double.TryParse(value.ToString(), out duration);
            }
        }

        // This also covers ICardholderItem types other than visitor or cardholder, which have no
        // status converter.
        if (isOffline || valueConverter == null)
        {
            return ThemeService.GetColor("StatusOffline");
        }

        // For a duration of 0.4, the opacity is 0.2 + 0.12 = 0.32. For a duration of 1.0 or more,
        // the opacity jumps to full.
        var opacity = duration >= 1.0 ? FullOpacity : TransitionMinimumOpacity + 0.3 * duration;
        var originalColor = valueConverter.Convert(accessStatus);

        return Color.FromRgba(originalColor.Red, originalColor.Green, originalColor.Blue, opacity);
    }

    /// <inheritdoc />
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
