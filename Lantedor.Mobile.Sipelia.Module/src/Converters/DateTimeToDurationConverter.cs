/*
 * Time elapsed from value to the current UTC time; a future value gives a negative span.
 */
using Lantedor.Mobile.Core.Converter;
using System;

namespace Lantedor.Mobile.Sipelia.Converters
{
    public class DateTimeToDurationConverter : ValueConverter<DateTime, TimeSpan>
    {
        public override TimeSpan Convert(DateTime value)
        {
            return DateTime.UtcNow.Subtract(value);
        }
    }
}
