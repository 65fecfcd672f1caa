namespace Lantedor.Mobile.Sipelia.Extensions;

public static class ListExtensions
{
    /// <summary>
    /// Finds the first item that matches; false, with the default value, when none does.
    /// </summary>
    public static bool TryFind<T>(this IList<T> items, out T item, Func<T, bool> match)
    {
        foreach (var candidate in items)
        {
            if (match(candidate))
            {
                item = candidate;
                return true;
            }
        }

        item = default;
        return false;
    }
}
