/*
 * Returns true when there is no cardholder image: for a null value, or for a door monitoring event
 * whose CardholderImage is null. Any other value type gives false.
 */
using Lantedor.Mobile.AccessControl.Components.Data;
using Lantedor.Mobile.Core.Converter;

using System;
using System.Globalization;

namespace Lantedor.Mobile.AccessControl.Converters;

/// <summary>
/// Converter from DoorMonitoringAccessEvent to bool.
/// </summary>
public class DoorMonitoringAccessEventToBoolConverter : OneWayValueConverter
{
    /// <inheritdoc />
    public override object Convert(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        if (value == null)
        {
            return true;
        }

        if (value is not DoorMonitoringAccessEvent doorMonitoringAccessEvent)
        {
            return false;
        }

        return doorMonitoringAccessEvent.CardholderImage == null;
    }
}
