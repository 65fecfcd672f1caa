namespace Lantedor.Mobile.Core.Extensions
{
    /// <summary>
    /// Searches of the element tree.
    /// </summary>
    public static class ElementExtensions
    {
        /// <summary>
        /// Gives every descendant of <paramref name="element"/> of type <typeparamref name="T"/>,
        /// depth first, without <paramref name="element"/> itself.
        /// </summary>
        public static List<T> FindElementChildren<T>(this Element element) where T : Element
        {
            var found = new List<T>();
            AddChildren(element, found);
            return found;
        }

        private static void AddChildren<T>(Element element, List<T> found) where T : Element
        {
            if (element is not IVisualTreeElement treeElement)
            {
                return;
            }

            foreach (var child in treeElement.GetVisualChildren().OfType<Element>())
            {
                if (child is T match)
                {
                    found.Add(match);
                }

                AddChildren(child, found);
            }
        }
    }
}
