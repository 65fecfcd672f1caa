/*
 * Builds flyout menu nodes. It creates either an empty root node or a node copied from a main-menu
 * page's title, id, parent, priority and image, marked as a group when the page is a page group.
 */
using Lantedor.Mobile.Application.Pages.Flyout.Data;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces;
using Lantedor.Workspace.Pages;
using Microsoft.Maui.Graphics;
using CommunityToolkit.Diagnostics;

namespace Lantedor.Mobile.Application.Services;

internal sealed class FlyoutItemFactory : IFlyoutItemFactory
{
	public IFlyoutNodeItem GetRootNodeItem()
	{
		return new FlyoutNodeItem();
	}

    public IFlyoutNodeItem GetFlyoutNodeItemFromPage(IPage page)
	{
        Guard.IsNotNull(page, nameof(page));

		// Pages from any other context are rejected with an ArgumentException, just as a null page
		// is rejected by the guard above.
		if (page.Context != PageContexts.MainMenu)
		{
			ThrowHelper.ThrowArgumentException("Error creating FlyoutItem from page. PageContext must be MainMenu");
		}

        var item =
			new FlyoutNodeItem
			{
				Title = page.Title,
				Id = page.UniqueId,
				ParentId = page.Parent,
				Priority = page.Priority,
				Icon = page.Image,
				IsGroup = page is IPageGroup
			};

		// The item-count provider is resolved from the page's declared service type only when one
		// is set; otherwise the node has none.
		if (page.PageItemCountProviderServiceType != null)
		{
			item.SetPageItemCountProvider(InstanceResolver.Resolve<IPageItemCountProvider>(page.PageItemCountProviderServiceType));
		}

		return item;
	}
}
