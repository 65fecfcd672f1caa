using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Z.Expressions;

namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    /// <summary>
    /// Evaluates configured text expressions against record values, exposing the helper functions
    /// below by their upper-case names inside expressions.
    /// </summary>
    public static class ExpressionHelper
    {
        /// <summary>
        /// Runs once before first use, so the license and the helper functions are set up before
        /// any expression is evaluated.
        /// </summary>
        static ExpressionHelper()
        {
            EvalManager.AddLicense(
                "LICENSE_NAME_PLACEHOLDER",
                "LICENSE_KEY_PLACEHOLDER");

            // Registering on the default context makes IF, MAP, ASNUMBER and the others callable
            // from every expression evaluated with Eval.Execute.
            EvalManager.DefaultContext
                .RegisterStaticMember(typeof(EvalStaticFunctions));
        }

        /// <summary>
        /// Returns true with the evaluated text, or false with fallbackValue when evaluation throws
        /// for any reason; output is always assigned.
        /// </summary>
        public static bool TryEvaluate(string expression, IDictionary<string, object> dictionary, string fallbackValue, out string output)
        {
            try
            {
                try
                {
                    output = Eval.Execute<string>(expression, dictionary);
                }
                catch (NullReferenceException)
                {
                    // A null value in the dictionary can make evaluation throw, so the retry
                    // replaces every null value with an empty string; keys stay the same.
                    var dictionaryCopy = dictionary
                        .ToDictionary(a => a.Key,
                        a => a.Value ?? string.Empty);

                    // A failure here, including another NullReferenceException, falls through to
                    // the outer catch and yields the fallback.
                    output = Eval.Execute<string>(expression, dictionaryCopy);
                }
            }
            catch (Exception)
            {
                output = fallbackValue;
                return false;
            }
            return true;
        }

        #region Z Expressions

        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Using expression name style")]
        private sealed class EvalStaticFunctions
        {
            /// <summary>
            /// Determines if the value is a number.
            /// </summary>
            /// <param name="value">The value.</param>
            /// <returns>Whether the value is a number.</returns>
            private static bool IsNumber(object value)
            {
                // Only the built-in numeric types count; numeric text such as "12" is not a number
                // here.
                return value is sbyte
                        || value is byte
                        || value is short
                        || value is ushort
                        || value is int
                        || value is uint
                        || value is long
                        || value is ulong
                        || value is float
                        || value is double
                        || value is decimal;
            }

            /// <summary>
            /// Gets the valueTrue or valueFalse based on the value of predicate.
            /// </summary>
            /// <param name="predicate">The predicate.</param>
            /// <param name="valueTrue">Returned if <paramref name="predicate"/> is true.</param>
            /// <param name="valueFalse">Returned if <paramref name="predicate"/> is false.</param>
            /// <returns>The value of <paramref name="valueTrue"/> if <paramref name="predicate"/> is true; otherwise, the value of
            /// <paramref name="valueFalse"/></returns>
            public static object IF(bool predicate, object valueTrue, object valueFalse) => predicate ? valueTrue : valueFalse;

            /// <summary>
            /// Computes the boolean argument of <paramref name="a"/> AND <paramref name="b"/>.
            /// </summary>
            /// <param name="a">The <see cref="bool"/> value to AND.</param>
            /// <param name="b">The <see cref="bool"/> value to AND.</param>
            /// <returns>The boolean argument of <paramref name="a"/> AND <paramref name="b"/>.</returns>
            public static bool AND(bool a, bool b) => a && b;

            /// <summary>
            /// Computes the boolean argument of <paramref name="a"/> OR <paramref name="b"/>.
            /// </summary>
            /// <param name="a">The <see cref="bool"/> value to OR.</param>
            /// <param name="b">The <see cref="bool"/> value to OR.</param>
            /// <returns>The boolean argument of <paramref name="a"/> OR <paramref name="b"/>.</returns>
            public static bool OR(bool a, bool b) => a || b;

            /// <summary>
            /// Formats the field as an external parameter reference.
            /// </summary>
            /// <param name="field">The field.</param>
            /// <returns>The string "EXT(field)".</returns>
            public static string EXT(object field) => $"EXT({field})";

            /// <summary>
            /// Tries to convert the object into a number.
            /// </summary>
            /// <param name="field">The object.</param>
            /// <returns>The number value.</returns>
            public static double ASNUMBER(object field)
            {
                // Text is parsed with the current culture, so "1,5" and "1.5" can give different
                // results on different machines; unparsable text throws and the whole expression
                // falls back.
                if (field is string)
                {
                    return double.Parse((string)field);
                }
                else if (IsNumber(field))
                {
                    return Convert.ToDouble(field);
                }
                else
                {
                    // Null and any non-numeric, non-string value become 0 instead of failing.
                    return 0;
                }
            }

            /// <summary>
            /// Maps the object to a string.
            /// </summary>
            /// <param name="field">The object.</param>
            /// <param name="defaultValue">Returned if the object or map is null, and no match was found</param>
            /// <param name="values">The map.</param>
            /// <returns>The <see cref="string"/> value of the item with Key that matches the result of <paramref name="field"/>.ToString(), ignoring case,
            /// or <paramref name="defaultValue"/> if no match is found.</returns>
            public static string MAP(object field, string defaultValue, (string Key, string Value)[] values)
            {
                var value = defaultValue;

                if (field != null && values != null)
                {
                    var strKey = field.ToString();

                    // Comparison ignores case, so a field value of "yes" matches a key "YES"; null
                    // keys never match a non-null field.
                    var matches = values.Where(x => string.Equals(x.Key, strKey, StringComparison.InvariantCultureIgnoreCase)).ToList();

                    // When several keys match, the first in array order wins.
                    if (matches.Any())
                    {
                        value = matches.FirstOrDefault().Value;
                    }
                }

                return value;
            }

            /// <summary>
            /// Maps the object to a string by mapping each index of the matches array to the same index of the values array.
            /// 
            /// The values array must be at least as long as the matches array.
            /// </summary>
            /// <param name="field">The object.</param>
            /// <param name="defaultValue">Returned if the object or an array is null, and no match was found.</param>
            /// <param name="matches">The matches array.</param>
            /// <param name="values">The values array.</param>
            /// <returns>The <see cref="string"/> value of the string from the values array of which the index matches the first index that 
            /// matched the value of <paramref name="field"/>.ToString().</returns>
            public static string MAP(object field, string defaultValue, string[] matches, string[] values)
            {
                var value = defaultValue;

                // If matches is longer than values, no lookup happens at all and defaultValue is
                // returned, even if a match exists within range.
                if (field != null && matches != null && values != null && matches.Length <= values.Length)
                {
                    var str = field.ToString();

                    for (int i = 0; i < matches.Length; i++)
                    {
                        // Only the first matching index is used; for matches ["a","A"] and values
                        // ["x","y"], field "a" gives "x".
                        if (string.Equals(matches[i], str, StringComparison.InvariantCultureIgnoreCase))
                        {
                            value = values[i];
                            break;
                        }
                    }
                }

                return value;
            }
        }
        #endregion
    }
}
