namespace Lantedor.Mobile.Core.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds each of <paramref name="items"/> to <paramref name="collection"/>, in order; an
        /// observable collection raises one change per item.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
