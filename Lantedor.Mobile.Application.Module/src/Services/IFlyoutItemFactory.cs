/*
 * Creates flyout tree nodes from pages and provides the tree's root node.
 */
using Lantedor.Mobile.Application.Pages.Flyout.Data;
using Lantedor.Workspace.Pages;

namespace Lantedor.Mobile.Application.Services;

public interface IFlyoutItemFactory
{
    IFlyoutNodeItem GetFlyoutNodeItemFromPage(IPage page);

    IFlyoutNodeItem GetRootNodeItem();
}
