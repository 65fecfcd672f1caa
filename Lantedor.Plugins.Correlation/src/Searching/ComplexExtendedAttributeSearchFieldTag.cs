/*
 * Internal tag enum with a single member, Categorical, valued zero.
 */
namespace Lantedor.Plugins.Correlation.Searching
{
    internal enum ComplexExtendedAttributeSearchFieldTag
    {
        Categorical = 0
    }
}
