using System;
using Lantedor.Client.Enums;
using Lantedor.Resources;
using Lantedor.Workspace.Pages;

namespace Lantedor.Mobile.General.Pages.Favorites;

/// <summary>
/// The favorites of the user, at the top of the main menu.
/// </summary>
public sealed class FavoritesPageDescriptor : PageDescriptor
{
    public static readonly Guid Id = new("{5F1C7A2E-9B34-4D8E-A6C0-2E7B9D41F3A6}");

    public FavoritesPageDescriptor(Guid context) : base(context)
    {
        Image = Icons.FavoriteFull;
    }

    public override string Title => ResourcesProvider.GetString("STE_LABEL_FAVORITES");

    public override Guid UniqueId => Id;

    /// <summary>
    /// First of the main menu.
    /// </summary>
    public override int Priority => 0;

    public override Type PageType => typeof(FavoritesPage);
}
