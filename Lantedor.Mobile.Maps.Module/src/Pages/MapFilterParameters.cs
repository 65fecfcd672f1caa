using System.Collections.Generic;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Maps.Pages;

/// <summary>
/// Opens the map filter with the entity types the map can show and the filter in force; the page
/// completes with the new filter, or null when cancelled.
/// </summary>
public sealed class MapFilterParameters : TaskCompletionNavigationParameters<EntityFilterData>
{
    public ISet<string> SupportedEntityTypes { get; set; }

    public EntityFilterData InitialEntityFilter { get; set; }
}
