/*
 * Contract for a source of incident items. Callers initialize it, then fetch pages into the
 * observable Incidents collection. Events report additions, removals by id, and location updates.
 */
using Lantedor.Mobile.MissionControl.Data;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.Pages
{
    public interface IIncidentProvider : IDisposable
    {
        event EventHandler<IncidentItem>? IncidentAdded;

        /// <summary>
        /// Removal passes only the incident id, not the item.
        /// </summary>
        event EventHandler<Guid> IncidentRemoved;
       
        event EventHandler<IncidentItem>? IncidentLocationUpdated;

        Task InitializeAsync(bool singleMode = false);

        /// <summary>
        /// Page size defaults to 25; AllIncidentsLoaded tells callers when further fetches are
        /// unnecessary.
        /// </summary>
        Task FetchFirstAsync(int n = 25);

        Task FetchNextAsync(int n = 25);

        Task<IList<IncidentItem>> GetAllAsync();
        Task<IncidentItem?> GetAsync(Guid incident);

        bool AllIncidentsLoaded { get; }

        Mobile.Windows.Controls.Data.ObservableRangeCollection<IncidentItem> Incidents { get; }

        IncidentFilterData? UserFilter { get; set; }
    }
}
