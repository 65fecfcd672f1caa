/*
 * Turns an int count into badge text: it caps the count at a limit taken from the converter
 * parameter, can swap zero for a localized "none" string, and wraps the result in FormatString.
 * Both settings are bindable properties, and ConvertBack always returns null.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;

namespace Lantedor.Mobile.UI.Converters
{
    /// <summary>
    /// Derives from BindableObject so FormatString and ShowNoneWhenZero can be bound, not only set
    /// once.
    /// </summary>
    public class ItemCountToStringConverter : BindableObject, IValueConverter
    {
        /// <summary>
        /// The null default makes Convert return the bare count text unformatted.
        /// </summary>
        public static BindableProperty FormatStringProperty = BindableProperty.Create(
            "FormatString",
            typeof(string),
            typeof(ItemCountToStringConverter),
            defaultBindingMode: BindingMode.OneWay,
            defaultValue: null);

        public static BindableProperty ShowNoneWhenZeroProperty = BindableProperty.Create(
            "ShowNoneWhenZero",
            typeof(bool),
            typeof(ItemCountToStringConverter),
            defaultBindingMode: BindingMode.OneWay,
            defaultValue: false);

        public string FormatString
        {
            get => (string)GetValue(FormatStringProperty);
            set => SetValue(FormatStringProperty, value);
        }

        public bool ShowNoneWhenZero
        {
            get => (bool)GetValue(ShowNoneWhenZeroProperty);
            set => SetValue(ShowNoneWhenZeroProperty, value);
        }

        /// <summary>
        /// Formats a badge count, capped by the parameter when it is an int (default 99).
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int max = 99;
            string returnedValue = string.Empty;

            // A parameter written as plain text in XAML arrives as a string, not an int, so the
            // cap stays 99.
            if (parameter is int maxParameter)
                max = maxParameter;

            if (value is int count)
            {
                if (count == 0 && ShowNoneWhenZero)
                {
                    // This returns before FormatString is applied, so the none text is never
                    // wrapped.
                    return ResourcesProvider.GetString("STR_NONE", false);
                }

                // Counts over the cap show as, for example, "99+" for 150.
                returnedValue = (count > max ? $"{max}+" : count.ToString());
            }
            
            // Non-int values produce an empty string that is still put through FormatString.
            if (string.IsNullOrEmpty(FormatString))
                return returnedValue;

            // For example, "{0} new" with a count of 150 and the default cap gives "99+ new".
            return string.Format(FormatString, returnedValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
