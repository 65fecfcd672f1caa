namespace Lantedor.Utils;

/// <summary>
/// String comparisons.
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// Whether both strings hold the same text whatever the case (ordinal); two nulls are equal.
    /// </summary>
    public static bool EqualsIgnoreCase(this string value, string other) =>
        string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
}
