/*
 * Mirrors a bound collection of extra toolbar items into the attached page's ToolbarItems,
 * swapping them whenever the bound collection object is replaced.
 */
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Windows.Controls.Behaviors;

public sealed class ToolbarItemsBehavior : BehaviorBase<ContentPage>
{
    public static readonly BindableProperty AdditionalToolbarItemsProperty =
        BindableProperty.Create(nameof(AdditionalToolbarItems),
                                typeof(IList<ToolbarItem>),
                                typeof(ToolbarItemsBehavior),
                                propertyChanged: ToolbarItemsPropertyChanged,
                                defaultBindingMode: BindingMode.OneWay);

    public IEnumerable<ToolbarItem> AdditionalToolbarItems
    {
        get => (IList<ToolbarItem>)GetValue(AdditionalToolbarItemsProperty);
        set => SetValue(AdditionalToolbarItemsProperty, value);
    }

    private static void ToolbarItemsPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        (bindable as ToolbarItemsBehavior)?.OnToolbarItemsChanged(oldvalue, newvalue);
    }

    /// <summary>
    /// Removal runs first, so an item in both the old and new collections ends up on the page once;
    /// page items outside the old collection stay. Changes inside the same collection object are
    /// not tracked, because only a new value raises this.
    /// </summary>
    private void OnToolbarItemsChanged(object oldvalue, object newvalue)
    {
        if (oldvalue is IEnumerable<ToolbarItem> oldToolbarItems)
        {
            foreach (var toolbarItem in oldToolbarItems)
            {
                AssociatedObject.ToolbarItems.Remove(toolbarItem);
            }
        }

        if (newvalue is IEnumerable<ToolbarItem> toolbarItems)
        {
            foreach (var toolbarItem in toolbarItems)
            {
                AssociatedObject.ToolbarItems.Add(toolbarItem);
            }
        }
    }
}
