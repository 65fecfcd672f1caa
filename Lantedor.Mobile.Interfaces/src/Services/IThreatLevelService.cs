/*
 * Change-notifying threat level contract that exposes the levels, the nullable selected level and
 * a refreshing flag. It has events for refresh-state changes, refresh completion and selection
 * changes, and both refreshing and activating a level by Guid return a bool.
 */
using Lantedor.Mobile.Interfaces.Data;
using System.ComponentModel;

namespace Lantedor.Mobile.Interfaces.Services;

public interface IThreatLevelService : INotifyPropertyChanged
{
    event EventHandler? IsRefreshingChanged;
    event EventHandler? Refreshed;
    event EventHandler? SelectedThreatLevelChanged;

    bool IsRefreshing { get; }

    ThreatLevelModel? SelectedThreatLevel { get; }

    IEnumerable<ThreatLevelModel> ThreatLevels { get; }

    Task<bool> RefreshAsync();

    Task<bool> SetActiveThreatLevelAsync(Guid threatLevelId);
}
