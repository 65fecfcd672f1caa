/*
 * Carries the new item count a page's count provider raises.
 */
namespace Lantedor.Workspace.Pages;

public sealed class ItemCountChangedArgs : EventArgs
{
    public ItemCountChangedArgs(int itemCount)
    {
        ItemCount = itemCount;
    }

    public int ItemCount { get; }
}
