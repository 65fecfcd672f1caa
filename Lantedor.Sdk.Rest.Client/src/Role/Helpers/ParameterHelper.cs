namespace Lantedor.Sdk.Rest.Client.Role.Helpers
{
    using System;
    using System.Net;
    using System.Collections.Generic;
    using System.Collections;
    using Lantedor.Sdk.Rest.Client.Helpers;

    using Lantedor.Sdk.Rest.Client.Role.CodeGeneration;

    using Newtonsoft.Json.Linq;

    using System.Text.RegularExpressions;

    /// <summary>
    /// Class used to parse URL parameter parser.
    /// </summary>
    public static class ParameterHelper
    {
        #region Enumeration parser

        /// <summary>
        /// Static container that keeps track of enumeration with specialized parser.
        /// </summary>
        private static List<Type> s_enumerations = new List<Type>();
        /// <summary>
        /// This exposes the live list of registered enum types, so callers can change it without
        /// updating the parser map.
        /// </summary>
        public static List<System.Type> Enumerations { get { return s_enumerations; } }

        /// <summary>
        /// Static table map that keep track of specialized enumeration parser.
        /// </summary>
        private static Dictionary<System.Type, EnumerationParser> s_enumParserMap = new Dictionary<System.Type, EnumerationParser>();

        /// <summary>
        /// Get an enumeration's parser.
        /// </summary>
        /// <param name="enumType">" type of enumeration</param>
        /// <returns>the enumeration parser</returns>
        public static EnumerationParser GetEnumerationParser(Type enumType)
        {
            if (s_enumParserMap.ContainsKey(enumType))
                return s_enumParserMap[enumType];
            else
                return null;
        }

        /// <summary>
        /// Add a specialized enumeration parser.
        /// </summary>
        /// <param name="enumType">The enumeration type</param>
        /// <param name="enumerationParseType">The parser type</param>
        public static void AddEnumerationParser(Type enumType, Type enumerationParseType)
        {
            // Registering the same enum type twice throws in Dictionary.Add, but the type has
            // already been added to s_enumerations by then, so the two collections drift apart.
            // The parser type needs a public parameterless constructor, and one that is not an
            // EnumerationParser maps the enum to null.
            s_enumerations.Add(enumType);
            var parser = Activator.CreateInstance(enumerationParseType) as EnumerationParser;
            s_enumParserMap.Add(enumType, parser);
        }

        #endregion
        
        /// <summary>
        /// Parameter factory, convert the string parameter from url into a defined type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="type">Parameter type</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static object ValidateParam(string name, Type type, string value)
        {
            // simple type
            if (type == typeof(string))
            {
                return (value);
            }

            if (type == typeof(Guid))
            {
                return ValidateGuidParam(name, value);
            }
            if (type == typeof(int))
            {
                return ValidateIntParam(name, value);
            }
            if (type == typeof(double))
            {
                return ValidateDoubleParam(name, value);
            }
            if (type == typeof(uint))
            {
                return ValidateUIntParam(name, value);
            }

            if (type == typeof(Int64))
            {
                return ValidateInt64Param(name, value);
            }
            if (type == typeof(UInt64))
            {
                return ValidateUInt64Param(name, value);
            }

            if (type == typeof(bool))
            {
                return ValidateBoolParam(name, value);
            }
            if (type == typeof(bool?))
            {
                return ValidateNullableBoolParam(name, value);
            }
            if (type == typeof(byte))
            {
                return ValidateByteParam(name, value);
            }
            if (type == typeof(DateTime))
            {
                return ValidateDateTimeParam(name, value);
            }
            if (type == typeof(DateTime?))
            {
                return ValidateNullableDateTimeParam(name, value);
            }
            if (type == typeof(short))
            {
                return ValidateShortParam(name, value);
            }
            if (type == typeof(ushort))
            {
                return ValidateUShortParam(name, value);
            }
            if (type == typeof(int?))
            {
                return ValidateNullableIntParam(name, value);
            }
            else if (type == typeof(System.Net.IPAddress))
            {
                return ValidateIPAddress(name, value);
            }
            if (type == typeof(TimeSpan))
            {
                return ValidateTimeSpanParam(name, value);
            }


            if (type == typeof(List<Guid>))
            {
                List<Guid> list = new List<Guid>();
                string replaceValue = value.Replace("'", "");
                // The list parsers strip every single quote and split on commas without trimming,
                // so "'a', 'b'" gives "a" and " b". Bad items throw FormatException rather than a
                // 400.
                replaceValue.Split(',').ForEach(p => list.Add(new Guid(p)));
                return list;
            }
            if (type == typeof(List<int>))
            {
                List<int> list = new List<int>();
                string replaceValue = value.Replace("'", "");
                replaceValue.Split(',').ForEach(p => list.Add(int.Parse(p)));
                return list;
            }
            if (type == typeof(List<string>))
            {
                List<string> list = new List<string>();
                string replaceValue = value.Replace("'", "");
                replaceValue.Split(',').ForEach(p => list.Add(p));
                return list;
            }

            // Multiple JObject
            if (type == typeof(List<JObject>))
            {
                var list = new List<JObject>();
                // Each match spans one top-level object with its braces balanced, so nested objects stay whole.
                // Example: "[{a:1},{b:2}]" yields two objects.
                var regex = new Regex(@"(\{(?>[^{}]+|\{(?<d>)|\}(?<-d>))*(?(d)(?!))\})");
                var match = regex.Match(value);

                while (match.Success)
                {
                    list.Add(JObject.Parse(match.Value));
                    match = match.NextMatch();
                }
                return list;
            }

            // check for enum
            if (type.IsEnum)
            {
                var enumParser = GetEnumerationParser(type);
                if (enumParser != null)
                {
                    return enumParser.ValidateParam(value);
                }
            }
            else if (type.IsGenericType)
            {
                // Any generic type with two type arguments is treated as a dictionary and
                // deserialized from a JSON object.
                if (type.GetGenericArguments().Length == 2)
                {
                    // Dictionary
                    var on = JObject.Parse(value);
                    return on.ToObject(type);
                }

                // Any remaining generic type is treated as a list. RestParameter items are built
                // one by one from a JSON array; otherwise the first type argument needs a
                // registered enum parser.
                Type argType = type.GetGenericArguments()[0];
                if (argType.IsSubclassOf(typeof(RestParameter)))
                {
                    Type listtype = typeof(List<>);
                    Type classType = listtype.MakeGenericType(argType);
                    IList list = (IList)Activator.CreateInstance(classType);

                    JArray nodes = JArray.Parse(value);
                    foreach (JToken node in nodes)
                    {
                        RestParameter r = (RestParameter)Activator.CreateInstance(argType);
                        r.BuildParam(node);
                        list.Add(r);
                    }
                    return list;
                }

                // list of enum
                var enumParser = GetEnumerationParser(argType);
                if (enumParser != null)
                {
                    return enumParser.ValidateListEnumeration(name, value);
                }
            }
            // RestParameter type
            else if (type.IsSubclassOf(typeof(RestParameter)))
            {
                // The value must be a JSON object; each RestParameter fills itself in from it
                // through BuildParam.
                RestParameter r = (RestParameter)Activator.CreateInstance(type);
                r.BuildParam(JObject.Parse(value));
                return r;
            }

            // Unsupport parameter !
            return (null);

        }

        /// <summary>
        /// Validate a Guid parameter coming from url parameter format to a Guid type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static Guid ValidateGuidParam(string name, string value)
        {
            Guid param = Guid.Empty;
            if (!Guid.TryParse(value, out param))
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not a Guid)");
            }
            return param;
        }

        public static TimeSpan ValidateTimeSpanParam(string name, string value)
        {
            TimeSpan param;
            if (!TimeSpan.TryParse(value, out param))
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not a TimeSpan)");
            }
            return param;
        }

        /// <summary>
        /// Validate a double parameter coming from url parameter format to a double type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static double ValidateDoubleParam(string name, string value)
        {
            Double param = -1;
            // Parsing uses InvariantCulture, so "1,234.5" reads as 1234.5 regardless of the
            // server's locale.
            if (!Double.TryParse(value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out param))
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not a double)");
            }
            return param;
        }

        /// <summary>
        /// Validate a int parameter coming from url parameter format to a int type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static int ValidateIntParam(string name, string value)
        {
            int param = -1;
            // These integer parsers use the current culture's default integer style. Values out of
            // range, such as "2147483648" for int, fail and produce a 400.
            if (!int.TryParse(value, out param))
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not an integer)");
            }
            return param;
        }

        /// <summary>
        /// Validate a uint parameter coming from url parameter format to a uint type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static uint ValidateUIntParam(string name, string value)
        {
            uint param = 0;
            if (!uint.TryParse(value, out param))
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not an uinteger)");
            }
            return param;
        }

        /// <summary>
        /// Validate a Int64 parameter coming from url parameter format to a Int64 type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static Int64 ValidateInt64Param(string name, string value)
        {
            Int64 param = -1;
            if (!Int64.TryParse(value, out param))
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not an integer)");
            }
            return param;
        }

        /// <summary>
        /// Validate a UInt64 parameter coming from url parameter format to a UInt64 type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static UInt64 ValidateUInt64Param(string name, string value)
        {
            UInt64 param = 0;
            if (!UInt64.TryParse(value, out param))
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not an uinteger)");
            }
            return param;
        }

        /// <summary>
        /// Validate a Boolean parameter coming from url parameter format to a Boolean type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static bool ValidateBoolParam(string name, string value)
        {
            Boolean param = false;
            if (!Boolean.TryParse(value, out param))
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not a boolean)");
            }
            return param;
        }

        /// <summary>
        /// Validate a nullable boolean parameter coming from url parameter format to a nullable boolean type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static Boolean? ValidateNullableBoolParam(string name, string value)
        {
            Boolean? param = null;

            if (!String.IsNullOrEmpty(value))
            {
                Boolean outValue = false;
                if (!Boolean.TryParse(value, out outValue))
                {
                    RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not a nullable boolean)");
                }
                param = outValue;
            }


            return param;
        }

        /// <summary>
        /// Validate a Byte parameter coming from url parameter format to a Byte type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static Byte ValidateByteParam(string name, string value)
        {
            Byte param = 0;
            if (!Byte.TryParse(value, out param))
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not a byte)");
            }
            return param;
        }

        /// <summary>
        /// Validate a DateTime parameter coming from url parameter format to a DateTime type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static DateTime ValidateDateTimeParam(string name, string value)
        {
            DateTime param = DateTime.MinValue;
            // Only round-trip "o" strings are accepted, such as "2024-01-02T03:04:05.0000000Z".
            // Input is upper-cased first so that a lowercase 't' or 'z' still matches. Values
            // without an offset are taken as UTC, and the result is adjusted to UTC.
            if (!DateTime.TryParseExact(value.ToUpper(), "o", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out param))
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not a DateTime)");
            }
            return param;
        }

        /// <summary>
        /// Validate a DateTime nullable parameter coming from url parameter format to a DateTime nullable type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static DateTime? ValidateNullableDateTimeParam(string name, string value)
        {
            DateTime? param = null;

            // Null or empty input returns null instead of a 400; any other text must match the "o"
            // format.
            if (!string.IsNullOrEmpty(value))
            {
                DateTime dtValue;
                if (!DateTime.TryParseExact(value.ToUpper(), "o", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out dtValue))
                {
                    RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not a nullable datetime)");
                }
                else
                {
                    param = dtValue;
                }
            }

            return param;
        }

        /// <summary>
        /// Validate a Short parameter coming from url parameter format to a Short type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static Int16 ValidateShortParam(string name, string value)
        {
            Int16 param = 0;
            if (!Int16.TryParse(value, out param))
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not a short)");
            }
            return param;
        }

        /// <summary>
        /// Validate a UInt16 parameter coming from url parameter format to a UInt16 type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static UInt16 ValidateUShortParam(string name, string value)
        {
            UInt16 param = 0;
            if (!UInt16.TryParse(value, out param))
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not a ushort)");
            }
            return param;
        }

        /// <summary>
        /// Validate a nullable integer parameter coming from url parameter format to a nullable integer type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static int? ValidateNullableIntParam(string name, string value)
        {
            int? param = null;

            // An empty or missing value means "not given" and returns null; only text that cannot
            // be parsed becomes a 400.
            if (!String.IsNullOrEmpty(value))
            {
                int intValue = 0;
                if (!Int32.TryParse(value, out intValue))
                {
                    RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not an nullable integer)");
                }
                param = intValue;
            }

            return param;
        }

        /// <summary>
        /// Validate an IPAddress nullable parameter coming from url parameter format to a IPAddress nullable type.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <returns>The converted value</returns>
        public static IPAddress ValidateIPAddress(string name, string value)
        {
            IPAddress param;
            // IPAddress.TryParse also accepts short forms; for example, "10.1" parses as 10.0.0.1.
            if (!IPAddress.TryParse(value, out param))
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Invalid parameter {name} with value {value} (not an IPAddress)");
            }
            return param;
        }
    }
}
