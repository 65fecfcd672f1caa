using Lantedor.Mobile.Core.Navigation;
using System;

namespace Lantedor.Mobile.Windows.Controls.Tiles
{
    /// <summary>
    /// Parameters required to display a tile page (like Areaview). Navigation parameters are static in the sense that they cannot be updated once set.
    /// </summary>
    public sealed class TilesParameters : NavigationParameters
    {
        /// <summary>
        /// Gets or sets the tiles Id.
        /// </summary>
        /// <value>
        /// The root area Id.
        /// </value>
        public Guid RootEntityId { get; set; }

        /// <summary>
        /// Gets or sets the root entity name.
        /// </summary>
        /// <value>
        /// The root entity name.
        /// </value>
        public string RootEntityName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether thumbnails should be displayed instead of tiles.
        /// </summary>
        public bool IsThumbnailMode { get; set; }
    }
}
