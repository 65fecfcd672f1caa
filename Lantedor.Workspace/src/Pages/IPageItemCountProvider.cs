namespace Lantedor.Workspace.Pages;

/// <summary>
/// Counts the items of a page, for the badge of its menu entry.
/// </summary>
public interface IPageItemCountProvider
{
    event EventHandler<ItemCountChangedArgs> ItemCountChanged;
}
