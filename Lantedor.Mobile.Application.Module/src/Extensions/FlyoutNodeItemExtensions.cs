using System;
using System.Linq;
using Lantedor.Mobile.Application.Pages.Flyout.Data;

namespace Lantedor.Mobile.Application.Extensions
{
    /// <summary>
    /// Extension for <see cref="IFlyoutNodeItem"/>
    /// </summary>
    public static class FlyoutNodeItemExtensions
    {
        /// <summary>
        /// Find recursively an item by its Id
        /// </summary>
        /// <param name="topNode">Top node to search from</param>
        /// <param name="nodeIdToFind">Node unique id to find</param>
        /// <returns>Node found, or null</returns>
        public static IFlyoutNodeItem Find(this IFlyoutNodeItem topNode, Guid nodeIdToFind)
        {
            // A leaf is never checked against the id itself; only child items are compared.
            if (topNode.IsLeaf)
            {
                return null;
            }

            var childNodes = topNode.ChildItems;
            // The direct children are checked first, so a shallower match wins over a deeper one
            // found earlier in order.
            var foundChildNode = childNodes.FirstOrDefault(childNode => childNode.Id == nodeIdToFind);

            if (foundChildNode != null)
            {
                return foundChildNode;
            }

            foreach (var node in childNodes)
            {
                // Depth-first into each child in order; the first match in that order is returned.
                foundChildNode = node.Find(nodeIdToFind); // RECURSIVITY HERE

                if (foundChildNode != null)
                {
                    return foundChildNode;
                }
            }

            return null;
        }
    }
}
