/*
 * Lists the custom field type names as constants equal to their identifiers, gathered in Values in
 * declaration order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class CustomFieldType
    {
        /// <summary>
        /// Within this class, Boolean, DateTime and Decimal name these constants, so added code
        /// here must qualify the System types of the same names.
        /// </summary>
        public const string Boolean = "Boolean";

        public const string Date = "Date";

        public const string DateTime = "DateTime";

        public const string Decimal = "Decimal";

        public const string Entity = "Entity";

        public const string Image = "Image";

        public const string Numeric = "Numeric";

        public const string Text = "Text";

        public static List<string> Values { get; private set; } = new List<string> { Boolean, Date, DateTime, Decimal, Entity, Image, Numeric, Text };
    }
}
