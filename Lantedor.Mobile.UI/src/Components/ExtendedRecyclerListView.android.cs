/*
 * Android ListView subclass that fixes caching to RecycleElementAndDataTemplate through the
 * protected base constructor.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Components;

public class ExtendedRecyclerListView : ExtendedListView
{
    public ExtendedRecyclerListView()
        : base(ListViewCachingStrategy.RecycleElementAndDataTemplate)
    {
    }
}
