/*
 * Subclasses parse one value, and the shared helper parses a comma-separated list by running that
 * on each item.
 */
namespace Lantedor.Sdk.Rest.Client.Role.Helpers
{
    using System.Collections.Generic;
    using Lantedor.Sdk.Rest.Client.Helpers;

    /// <summary>
    /// Base class for parsing enumerations that have special enumerations life ordinals.
    /// </summary>
    public abstract class EnumerationParser
    {
        public abstract object ValidateParam(string value);

        public abstract object ValidateListEnumeration(string name, string value);

        protected List<TEnum> ValidateListEnumeration<TEnum>(string name, string value)
            where TEnum : struct
        {
            List<TEnum> counters = new List<TEnum>();
            string replaseValue = value.Replace("'", "");
            // "'A', 'B'" loses its quotes, then splits and trims to A and B, each parsed by
            // ValidateParam and cast to TEnum.
            replaseValue.Split(',').ForEach(p => counters.Add((TEnum)ValidateParam(p.Trim())));

            return counters;
        }
    }
}
