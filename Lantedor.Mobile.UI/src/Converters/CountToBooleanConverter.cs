using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters
{
    /// <summary>
    /// Turns a count into a visibility flag by comparing it with HigherThan.
    /// </summary>
    public sealed class CountToBooleanConverter : OneWayValueConverter
    {
        /// <summary>
        /// This value will be compared against. For example we want to show FAB button if our collection has more than zero items.
        /// Set 0 here.
        /// </summary>
        public int HigherThan { get; set; } = 0;

        public bool IsInverted { get; set; } = false;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value switch
        {
            int count => IsInverted ? count <= HigherThan : count > HigherThan,
            uint count => IsInverted ? count <= HigherThan : count > HigherThan,
            _ => false
        };
    }
}
