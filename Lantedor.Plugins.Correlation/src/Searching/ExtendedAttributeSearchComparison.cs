/*
 * Comparison operators for extended-attribute searches, each with an explicit value from 0 through
 * 9.
 */
namespace Lantedor.Plugins.Correlation.Searching
{
    public enum ExtendedAttributeSearchComparison
    {
        GreaterThan = 0,
        GreaterThanOrEqualTo = 1,
        LessThan = 2,
        LessThanOrEqualTo = 3,
        Equal = 4,
        NotEqual = 5,
        Like = 6,
        In = 7,
        NotIn = 8,
        Regex = 9
    }
}
