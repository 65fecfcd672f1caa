namespace Lantedor.Mobile.Core.Extensions
{
    /// <summary>
    /// Helpers over sequences.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Calls <paramref name="action"/> for each item, in order; stops early when
        /// <paramref name="cancellationToken"/> is cancelled.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action, CancellationToken cancellationToken = default)
        {
            foreach (var item in items)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                action(item);
            }
        }

        /// <summary>
        /// The items and, depth first, the items below each of them given by <paramref name="children"/>.
        /// </summary>
        public static IEnumerable<T> SelectRecursive<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> children)
        {
            if (items == null)
            {
                yield break;
            }

            foreach (var item in items)
            {
                yield return item;
                foreach (var child in children(item).SelectRecursive(children))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Copies the items into a read-only list.
        /// </summary>
        public static IReadOnlyList<T> ToReadOnlyList<T>(this IEnumerable<T> items) => items.ToList().AsReadOnly();
    }
}
