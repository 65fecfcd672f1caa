/*
 * Navigation parameters for an entity browser filter page: they carry the offline flag and the
 * selected and default entity type sets. A second type is used as the generic result and holds the
 * chosen offline flag and types.
 */
using System.Collections.Generic;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser
{
	public sealed class EntityBrowserFiltersParameters : TaskCompletionNavigationParameters<EntityBrowserFiltersResult>
	{
		public bool ShowOfflineEntities { get; set; }

		public ISet<string> SelectedEntityTypes { get; set; }

		public ISet<string> DefaultEntityTypes { get; set; }
	}

	public sealed class EntityBrowserFiltersResult
	{
		public bool ShowOfflineEntities { get; set; }

		public ISet<string> SelectedEntityTypes { get; set; }
	}
}
