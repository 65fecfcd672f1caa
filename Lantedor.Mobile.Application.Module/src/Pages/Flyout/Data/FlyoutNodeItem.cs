/*
 * Represents one bindable node of the flyout tree, with its children kept in Priority-then-Title
 * order. Add and Remove update a SortedSet that uses the shared comparer, set or clear the child's
 * ParentNode, and publish a fresh list copy as ChildItems. ItemCount follows the ItemCountChanged
 * event of whichever provider SetPageItemCountProvider attached. Dispose disposes the current
 * children, then detaches that provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Application.Pages.Flyout.Comparer;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Workspace.Pages;

namespace Lantedor.Mobile.Application.Pages.Flyout.Data;

internal sealed class FlyoutNodeItem : Bindable, IFlyoutNodeItem
{
    public readonly static FlyoutItemComparerByPriorityThenByTitle comparer = new FlyoutItemComparerByPriorityThenByTitle();
    private Lantedor.Workspace.Pages.IPageItemCountProvider _pageItemCountProvider;
    private int _itemCount;
    private bool _isSelected;
    private bool _isExpanded = true;
    /// <summary>
    /// A comparer result of 0 counts as a duplicate, so an item with an existing Id, or with an
    /// equal Priority and Title, is not added.
    /// </summary>
    private readonly SortedSet<IFlyoutNodeItem> _sortedItems = new SortedSet<IFlyoutNodeItem>(comparer);
    private IReadOnlyCollection<IFlyoutNodeItem> _childItems = new List<IFlyoutNodeItem>();

    public string Title { get; init; } = string.Empty;

    public Guid Id { get; init; }

    public Guid ParentId { get; init; }

    public IFlyoutNodeItem ParentNode { get; set; }

    public Icons Icon { get; init; }

    public int Priority { get; init; }

    public bool IsLeaf => !ChildItems.Any();

    /// <summary>
    /// A parent whose Id is an empty Guid also counts as no parent.
    /// </summary>
    public bool IsRoot => ParentNode == null || ParentNode.Id == Guid.Empty;

    public bool IsGroup { get; init; }

    public int ItemCount
    {
        get => _itemCount;
        set => SetProperty(ref _itemCount, value);
    }

    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }

    public bool IsExpanded
    {
        get => _isExpanded;
        set => SetProperty(ref _isExpanded, value);
    }

    public IReadOnlyCollection<IFlyoutNodeItem> ChildItems
    {
        get => _childItems;
        private set => SetProperty(ref _childItems, value);
    }

    public bool Add(IFlyoutNodeItem item)
    {
        if (_sortedItems.Add(item))
        {
            item.ParentNode = this;
            // Assigning a new list copy on each change keeps ChildItems separate from the live
            // set.
            ChildItems = _sortedItems.ToList();
            return true;
        }
        return false;
    }

    public bool Remove(IFlyoutNodeItem item)
    {
        if (_sortedItems.Remove(item))
        {
            item.ParentNode = null;
            ChildItems = _sortedItems.ToList();
            return true;
        }
        return false;
    }

    private void OnItemCountChanged(object sender,
        ItemCountChangedArgs args)
    {
        ItemCount = args.ItemCount;
    }

    public void Dispose()
    {
        if (_childItems != null)
        {
            foreach (IFlyoutNodeItem item in _childItems)
            {
                item.Dispose();
            }
        }

        SetPageItemCountProvider(null);
    }

    internal void SetPageItemCountProvider(IPageItemCountProvider pageItemCountProvider)
    {
        // The old handler is removed first, so replacing the provider never leaves two
        // subscriptions, and passing null only detaches.
        if (_pageItemCountProvider != null)
        {
            _pageItemCountProvider.ItemCountChanged -= OnItemCountChanged;
        }

        _pageItemCountProvider = pageItemCountProvider;
        if (_pageItemCountProvider != null)
        {
            _pageItemCountProvider.ItemCountChanged += OnItemCountChanged;
        }
    }
}
