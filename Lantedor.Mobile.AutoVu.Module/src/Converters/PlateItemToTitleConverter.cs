/*
 * Builds a plate title from a PlateResultItem: the plate text, followed by the plate state in
 * parentheses when that state is present and not just whitespace. For example, "ABC123" with state
 * "QC" gives "ABC123 (QC)". Any other value keeps the placeholder title.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.AutoVu.Pages;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.AutoVu.Converters
{
    public sealed class PlateItemToTitleConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string title = "Unkown";

            if (value is PlateResultItem plateResultItem)
            {
                title = plateResultItem.Plate;
                if(!string.IsNullOrWhiteSpace(plateResultItem.PlateState))
                {
                    title += $" ({plateResultItem.PlateState})";
                }
            }

            return title;
        }
    }
}
