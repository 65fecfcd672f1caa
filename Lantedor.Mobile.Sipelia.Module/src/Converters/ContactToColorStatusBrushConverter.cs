/*
 * Turns a contact into a status brush: the base class gives the status text, an
 * EnumToStringConverter matching description attributes maps that text back to a ContactStatus,
 * and a named theme color is wrapped in a new SolidColorBrush on every call.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Data.Models;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Services;
using Microsoft.Maui.Controls;
using System;
using System.Globalization;

namespace Lantedor.Mobile.Sipelia.Converters
{
    public sealed class ContactToColorStatusBrushConverter : ContactToTextStatusConverter
    {
        private EnumToStringConverter _enumToStringConvert = new EnumToStringConverter { ConvertBackUsingDescriptionAttribute = true };

        public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo? culture)
        {
            var textStatus = base.Convert(value, targetType, parameter, culture);

            // The base text and this ConvertBack must agree; any result other than the four
            // statuses falls to the offline color.
            var enumStatus = _enumToStringConvert.ConvertBack(textStatus, typeof(ContactStatus), null, null);

            var colorStatus = enumStatus switch
            {
                ContactStatus.Available => ThemeService.GetColor("StatusAvailable"),
                ContactStatus.Away => ThemeService.GetColor("StatusAway"),
                ContactStatus.Busy => ThemeService.GetColor("StatusBusy"),
                ContactStatus.Offline => ThemeService.GetColor("StatusOffline"),
                _ => ThemeService.GetColor("StatusOffline"),
            };

            return new SolidColorBrush(colorStatus);
        }
    }
}
