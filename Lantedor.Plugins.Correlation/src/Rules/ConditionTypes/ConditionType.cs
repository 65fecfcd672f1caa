/*
 * Condition kinds And, Or, Not and Each, with fixed values 0 to 3.
 */
using System.Collections.Concurrent;

namespace Lantedor.Plugins.Correlation.Rules.ConditionTypes
{
    public enum ConditionType
    {
        And = 0,
        Or = 1,
        Not = 2,
        Each = 3
    }
}
