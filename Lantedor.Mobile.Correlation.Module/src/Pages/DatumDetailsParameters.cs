using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Correlation.Pages;

/// <summary>
/// What the datum details page shows: the datum, and the datums listed under it. Without sub
/// models, the page looks for the data related to the datum itself.
/// </summary>
public sealed class DatumDetailsParameters : NavigationParameters
{
    public IDatumViewModel MainModel { get; set; }

    public IList<IDatumViewModel> SubModels { get; set; }

    public string Title { get; set; }
}
