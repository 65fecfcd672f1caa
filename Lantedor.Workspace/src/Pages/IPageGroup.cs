namespace Lantedor.Workspace.Pages;

/// <summary>
/// A menu entry that groups the pages whose parent it is.
/// </summary>
public interface IPageGroup : IPage
{
}
