namespace Lantedor.Sdk.Rest.Client.Role.Helpers
{
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;
    using System.Net;

    /// <summary>
    /// Helper to parse enumerations easily.
    /// </summary>
    public static class EnumerationHelper
    {
        /// <summary>
        /// The parse ignores case. Numeric strings are also accepted by Enum.TryParse, even if they
        /// match no defined member.
        /// </summary>
        public static TEnum ParseEnum<TEnum>(string value)
            where TEnum : struct
        {
            TEnum result;
            if (Enum.TryParse(value, true, out result))
            {
                return result;
            }
            RequestHelper.ThrowResponseException(System.Net.HttpStatusCode.BadRequest, $"Invalid enumeration value {value}");
            // This line is never reached, because ThrowResponseException always throws; it is
            // there only to satisfy the compiler's return-path check.
            return default(TEnum);
        }
    }

    /// <summary>
    /// A simple and thin enumeration parser for enum types that have no special parsing behavior.
    /// </summary>
    public class DefaultEnumerationParser<T> : EnumerationParser
        where T : struct
    {
        public override object ValidateListEnumeration(string name, string value) => this.ValidateListEnumeration<T>(name, value);

        public override object ValidateParam(string value) => EnumerationHelper.ParseEnum<T>(value);
    }
}
