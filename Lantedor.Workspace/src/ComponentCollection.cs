using System.Collections.ObjectModel;
using Lantedor.Workspace.Components;

namespace Lantedor.Workspace;

/// <summary>
/// The components of the loaded modules; they are handed out by the interface they implement.
/// </summary>
public sealed class ComponentCollection : ObservableCollection<IComponent>
{
    /// <summary>
    /// Gets the components that are <typeparamref name="T"/>, by ascending priority.
    /// </summary>
    public IReadOnlyCollection<T> Get<T>()
    {
        lock (Items)
        {
            return Items.OfType<T>().OrderBy(component => ((IComponent)component).Priority).ToList();
        }
    }

    protected override void InsertItem(int index, IComponent item)
    {
        lock (Items)
        {
            base.InsertItem(index, item);
        }
    }

    protected override void RemoveItem(int index)
    {
        lock (Items)
        {
            base.RemoveItem(index);
        }
    }

    protected override void ClearItems()
    {
        lock (Items)
        {
            base.ClearItems();
        }
    }
}
