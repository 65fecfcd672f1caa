/*
 * Halves a double and truncates toward zero, so 7.8 becomes 3.
 */
using Lantedor.Mobile.Core.Converter;
using System;

namespace Lantedor.Mobile.UI.Converters
{
    public class HalfValueConverter : ValueConverter<double, int>
    {
        public override int Convert(double value)
        {
            return (int)(value / 2);
        }
    }
}
