/*
 * Settings that configure an entity browser: selection mode and allowed selection, switches for
 * offline entities, flat display, favorites, filtering and playing a selection, sets of entity
 * types, the initial selection and root entity, and root area keys.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.Windows.Controls.Pages
{
    using Lantedor.Mobile.Windows.Controls.EntityBrowser;

    public interface IEntityBrowserParameters
    {
        SelectionModeEnum SelectionMode { get; }

        bool ShouldStayMultiselect { get; }

        bool ShowOfflineEntities { get; }

        bool IsFlat { get; }

        bool CanPlaySelection { get; }

        bool CanFavorite { get; }

        bool CanFilter { get; }

        AllowedSelectionEnum AllowedSelection { get; }

        ISet<string> DefaultEntityTypes { get; }

        ISet<string> MultiSelectableEntityTypes { get; }

        ISet<string> SelectedEntityTypes { get; }

        ISet<Guid> InitialSelection { get; }

        Guid InitialRootEntityId { get; }

        public string SaveToRootAreaEntityKey { get; }

        public string StartFromRootAreaEntityKey { get; }

        /// <summary>
        /// ExcludedEntities is the only member with a setter, so the exclusion set can be replaced
        /// after the parameters are created.
        /// </summary>
        ISet<Guid> ExcludedEntities { get; set; }
    }
}
