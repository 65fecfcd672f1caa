/*
 * Orders flyout items by ascending Priority, then by Title using culture-aware, case-insensitive
 * comparison.
 */
using System;
using System.Collections.Generic;
using Lantedor.Mobile.Application.Pages.Flyout.Data;

namespace Lantedor.Mobile.Application.Pages.Flyout.Comparer;

/// <summary>Compare by Priority then by Title</summary>
internal sealed class FlyoutItemComparerByPriorityThenByTitle :
    IComparer<IFlyoutNodeItem>
{
    /// <inheritdoc/>
    public int Compare(IFlyoutNodeItem firstItem,
                       IFlyoutNodeItem secondItem)
    {
        // A matching Id is checked first, so two items with the same Id always compare equal,
        // whatever their priority or title.
        if (firstItem.Id == secondItem.Id)
        {
            return 0;
        }

        int result = firstItem.Priority.CompareTo(secondItem.Priority);
        if (result == 0)
        {
            // For example, at equal priority "alpha" sorts before "Beta", while "Alpha" and
            // "alpha" compare as 0.
            result = string.Compare(firstItem.Title, secondItem.Title,
                StringComparison.CurrentCultureIgnoreCase);
        }

        return result;
    }
}
