using System;
using System.Collections.Generic;

using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Windows.Controls.EntityBrowser;
using Lantedor.Mobile.Windows.Controls.Pages;

namespace Lantedor.Mobile.Maps.Pages
{
    /// <summary>
    ///     Arguments to specify the map navigation options
    /// </summary>
    public sealed class MapBrowserParameters : TaskCompletionNavigationParameters<Guid?>, IEntityBrowserParameters
    {
        #region Properties

        /// <inheritdoc />
        public SelectionModeEnum SelectionMode => SelectionModeEnum.SingleSelection;

        /// <summary>
        /// Always false, so selection stays single, matching SelectionMode.
        /// </summary>
        public bool ShouldStayMultiselect => false;

        /// <inheritdoc />
        public bool ShowOfflineEntities => false;

        /// <inheritdoc />
        public bool IsFlat => false;

        /// <inheritdoc />
        public ISet<string> DefaultEntityTypes => new HashSet<string>() { "Areas"};

        /// <inheritdoc />
        public ISet<string> MultiSelectableEntityTypes => new HashSet<string>();

        /// <inheritdoc />
        public ISet<string> SelectedEntityTypes => new HashSet<string>() { "Areas"};

        /// <inheritdoc />
        public ISet<Guid>? InitialSelection => null;

        /// <summary>
        /// Used for area routing where the entity will be saved only if the area routing is valid.
        /// </summary>
        public string SaveToRootAreaEntityKey => string.Empty;

        /// <summary>
        /// Used for area routing where the entity will save a new root area from the routing routine.
        /// </summary>
        public string StartFromRootAreaEntityKey => string.Empty;

        /// <inheritdoc />
        public Guid InitialRootEntityId { get; set; } = Guid.Empty;

        /// <inheritdoc />
        public bool CanPlaySelection => false;

        /// <inheritdoc />
        public bool CanFavorite => true;

        /// <inheritdoc />
        public bool CanFilter => false;

        /// <inheritdoc />
        public AllowedSelectionEnum AllowedSelection => AllowedSelectionEnum.AllowMap;

        /// <summary>
        /// Represents a set of multiple entities to be excluded from the selection.
        /// </summary>
        public ISet<Guid>? ExcludedEntities { get; set; } = null;

        #endregion
    }
}
