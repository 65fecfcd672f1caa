/*
 * Scales a double by the float SizeRatio, so 10 with ratio 1.5 gives 15.
 */
using System;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class MultiplierConverter : ValueConverter<double, double>
    {
        public float SizeRatio { get; set; } = 1f;

        public override double Convert(double value)
        {
            return (double)((double)value * SizeRatio);
        }
    }
}
