namespace Lantedor.Mobile.AlprImageManager.Pages;

using Lantedor.Client.Enums;
using Lantedor.Mobile.AlprImageManager.Pages.Views;
using Lantedor.Resources;
using Lantedor.Workspace.Pages;

/// <summary>
/// Page descriptor for the page.
/// </summary>
public sealed class AlprImageManagerPageDescriptor : PageDescriptor
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AlprImageManagerPageDescriptor"/> class.
    /// </summary>
    /// <param name="context">Context Parameter.</param>
    public AlprImageManagerPageDescriptor(Guid context)
        : base(context)
    {
        // The icon is set once in the constructor, while the title is looked up on every read.
        this.Image = Icons.AlprImageManager;
    }

    /// <summary>
    /// Gets the title of the page.
    /// </summary>
    public override string Title
    {
        // The title is read from resources each time, so it follows the current language.
        get => ResourcesProvider.GetString("STR_SIDEMENU_AIM_ALPRIMAGEMANAGER");
    }

    /// <inheritdoc />
    public override Guid UniqueId
    {
        // The GUID is parsed from the shared page ID string on each read, so that string must stay
        // a valid GUID or this getter throws.
        get => new Guid(Pages.AlprImageManager.Id);
    }

    /// <inheritdoc />
    public override Type PageType
    {
        get => typeof(ImageCapturePage);
    }

    /// <inheritdoc />
    public override int Priority
    {
        get => 1;
    }
}
