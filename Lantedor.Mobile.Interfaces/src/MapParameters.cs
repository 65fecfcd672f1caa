/*
 * Navigation parameters for opening a map. They pick the map and view area, the entity to zoom to
 * and the provider types to filter by. They also carry flags for location picking, forced preview
 * and observing view changes.
 */
using Lantedor.Client;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Interfaces;

public sealed class MapParameters : NavigationParameters
{
	public Guid ZoomedEntity { set; get; }

	public ISet<Type> MapObjectProviderTypeFilter { set; get; }

	public Guid MapId { set; get; }

	public IBounds ViewArea { set; get; }

	public bool ObserveViewChanges { set; get; }

	public bool LocationPickerMode { set; get; }

	public bool ForcePreviewMode { set; get; }
}
