using System.Collections.Generic;
using Android.Content;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Handlers.Items;
using Microsoft.Maui.Controls.Platform;
using AndroidX.RecyclerView.Widget;

namespace Lantedor.Mobile.UI.Handlers;

/// <summary>
/// Custom Android handler for CollectionView that allows getting the RecyclerView.
/// </summary>
public sealed class CollectionViewHandler : Microsoft.Maui.Controls.Handlers.Items.CollectionViewHandler
{
    /// <summary>
    /// Mapper for the CollectionViewHandler that maps properties to platform-specific actions
    /// </summary>
    private static readonly PropertyMapper<CollectionView, CollectionViewHandler> PropertyMapper = new(Mapper)
    {
        [nameof(CollectionView.ItemSizingStrategy)] = MapItemSizingStrategy
    };

    /// <summary>
    /// Initializes a new instance of the <see cref="CollectionViewHandler"/> class.
    /// </summary>
    public CollectionViewHandler() : base(PropertyMapper)
    {
    }

    /// <summary>
    /// Map the ItemSizingStrategy property to the platform handler.
    /// </summary>
    /// <param name="handler">The CollectionViewHandler instance.</param>
    /// <param name="view">The CollectionView instance.</param>
    public static void MapItemSizingStrategy(CollectionViewHandler handler, CollectionView view)
    {
        // Force ItemSizingStrategy to MeasureAllItems to fix "IsVisible does not work on Android #18997"
        // https://github.com/dotnet/maui/issues/18997
        view.ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems;
    }

    /// <summary>
    /// Replaces the stock adapter so recycled view pool sizes can be raised per view type.
    /// </summary>
    protected override ReorderableItemsViewAdapter<ReorderableItemsView, IGroupableItemsViewSource>
        CreateAdapter() =>
        new CollectionViewAdapter(VirtualView);

    private sealed class CollectionViewAdapter : ReorderableItemsViewAdapter<ReorderableItemsView, IGroupableItemsViewSource>
    {
        /// <summary>
        /// Pool size per view type, versus RecyclerView's default of 5; more views are kept for
        /// reuse at the cost of memory.
        /// </summary>
        private const int MaxRecycledViews = 50;
        private RecyclerView? _recyclerView;
        /// <summary>
        /// Records view types whose pool limit has already been set, so SetMaxRecycledViews runs
        /// once per type.
        /// </summary>
        private readonly HashSet<int> _viewTypes = [];

        public CollectionViewAdapter(ReorderableItemsView view) : base(view)
        {
        }

        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            // Kept so GetItemViewType can reach the pool; types first seen while detached are
            // still recorded and never get the larger pool.
            _recyclerView = recyclerView;
            base.OnAttachedToRecyclerView(recyclerView);
        }

        public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
        {
            _recyclerView = null;
            base.OnDetachedFromRecyclerView(recyclerView);
        }

        public override int GetItemViewType(int position)
        {
            var viewType = base.GetItemViewType(position);

            // Reserved types, skip increasing the max
            switch (viewType)
            {
                // These two view types keep their default pool size.
                case 44:
                case 43:
                    break;
                default:
                    // Add returns false for a type already seen, which skips repeat pool updates
                    // on every bind.
                    if (_viewTypes.Add(viewType))
                    {
                        _recyclerView?.GetRecycledViewPool().SetMaxRecycledViews(viewType, MaxRecycledViews);
                    }
                    break;
            }

            return viewType;
        }
    }
}
