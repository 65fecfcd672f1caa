/*
 * Describes a disposable node of the flyout menu tree. A node links to its parent through ParentId
 * and ParentNode and holds child items. Add and Remove change the children, each reporting success
 * as a bool.
 */
using System;
using System.Collections.Generic;
using Lantedor.Client.Enums;

namespace Lantedor.Mobile.Application.Pages.Flyout.Data;

public interface IFlyoutNodeItem : IDisposable
{
    string Title { get; }

    Icons Icon { get; }

    int Priority { get; }

    Guid Id { get; }

    Guid ParentId { get; }

    IFlyoutNodeItem ParentNode { get; set; }

    bool IsSelected { get; set; }

    bool IsExpanded { get; set; }

    bool IsLeaf { get; }

    /// <summary>
    /// Gets a value that indicates whether the item is root.
    /// </summary>
    bool IsRoot { get; }

    bool IsGroup { get; }

    int ItemCount { get; }

    IReadOnlyCollection<IFlyoutNodeItem> ChildItems { get; }

    bool Add(IFlyoutNodeItem item);

    bool Remove(IFlyoutNodeItem item);
}
