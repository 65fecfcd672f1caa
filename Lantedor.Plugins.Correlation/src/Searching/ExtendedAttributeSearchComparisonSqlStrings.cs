/*
 * Maps each search comparison to the operator text used in a SQL condition, such as
 * GreaterThanOrEqualTo to ">=" and NotIn to "NOT IN". Any value without a case here, including an
 * integer cast to the enum, throws ArgumentOutOfRangeException instead of returning empty text.
 */
using System;

namespace Lantedor.Plugins.Correlation.Searching
{
    /// <summary>
    /// The SQL operator text of each search comparison.
    /// </summary>
    public static class ExtendedAttributeSearchComparisonSqlStrings
    {
        public static string GetSearchStringForType(ExtendedAttributeSearchComparison comparison)
        {
            switch (comparison)
            {
                case ExtendedAttributeSearchComparison.GreaterThan:
                    return ">";
                case ExtendedAttributeSearchComparison.GreaterThanOrEqualTo:
                    return ">=";
                case ExtendedAttributeSearchComparison.LessThan:
                    return "<";
                case ExtendedAttributeSearchComparison.LessThanOrEqualTo:
                    return "<=";
                case ExtendedAttributeSearchComparison.Equal:
                    return "=";
                case ExtendedAttributeSearchComparison.NotEqual:
                    return "<>";
                case ExtendedAttributeSearchComparison.Like:
                    return "LIKE";
                case ExtendedAttributeSearchComparison.In:
                    return "IN";
                case ExtendedAttributeSearchComparison.NotIn:
                    return "NOT IN";
                case ExtendedAttributeSearchComparison.Regex:
                    return "REGEX";
                // The exception carries the offending value, so a comparison added to the enum
                // without a case here fails at the first query built with it.
                default:
                    throw new ArgumentOutOfRangeException(nameof(comparison), comparison, null);
            }
        }
    }
}
