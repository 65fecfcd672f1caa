using Lantedor.Workspace.Pages;

namespace Lantedor.Mobile.MissionControl.Services.Api
{
    /// <summary>
    /// Count of the New incidents addressed to the user, shown beside the incidents page in the side
    /// menu.
    /// </summary>
    public interface IIncidentCountApiService : IPageItemCountProvider
    {
    }
}
