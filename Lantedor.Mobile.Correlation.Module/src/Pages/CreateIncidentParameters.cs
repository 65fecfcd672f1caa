using Lantedor.Client;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Correlation.Pages;

/// <summary>
/// Where the incident the page creates takes place, and the entities it refers to.
/// </summary>
public sealed class CreateIncidentParameters : NavigationParameters
{
    public GeoCoordinate Location { get; set; }

    public IList<Guid> References { get; set; }
}
