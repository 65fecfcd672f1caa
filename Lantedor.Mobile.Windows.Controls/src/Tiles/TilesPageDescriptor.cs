using Lantedor.Client.Enums;
using Lantedor.Resources;
using Lantedor.Workspace.Pages;
using System;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Windows.Controls.Tiles.Views;

namespace Lantedor.Mobile.Windows.Controls.Tiles
{
    /// <summary>
    /// Describes the 'AreaView' page
    /// </summary>
    public sealed class TilesPageDescriptor : PageDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TilesPageDescriptor"/> class.
        /// </summary>
        /// <param name="context">Context unique identifier</param>
        public TilesPageDescriptor(Guid context)
            : base(context)
        {
            // The page icon is set once at construction and is not tied to the context.
            Image = Icons.tileView_32x32;
        }

        /// <inheritdoc/>
        public override string Title => ResourcesProvider.GetString("STR_AREAVIEW", false);

        /// <inheritdoc/>
        public override Guid UniqueId => new Guid(Lantedor.Mobile.Interfaces.Pages.Tiles.Id);

        /// <inheritdoc/>
        public override Type PageType => typeof(TilesPage);

        /// <inheritdoc/>
        public override int Priority => 2; //higher priority than ALL other tile pages.
    }
}
