using System;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.General.Pages;

/// <summary>
/// Opens the alarm list on one alarm instance (from a notification), or on the instances of one
/// alarm.
/// </summary>
public sealed class AlarmReportParameters : NavigationParameters
{
    /// <summary>
    /// Gets or sets the instance to select; 0 selects none.
    /// </summary>
    public int InstanceId { get; set; }

    /// <summary>
    /// Gets or sets the alarm whose instances alone are listed; empty lists every alarm.
    /// </summary>
    public Guid AlarmId { get; set; }

    /// <summary>
    /// Gets or sets the name of that alarm, shown in the header.
    /// </summary>
    public string AlarmName { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the page was opened directly (from a notification),
    /// so it shows a done button that closes it.
    /// </summary>
    public bool DirectNavigation { get; set; }
}

/// <summary>
/// Opens the filter page on the current filter; the page gives back the filter chosen, or null when
/// it is cancelled.
/// </summary>
public sealed class AlarmReportFilterParameters : TaskCompletionNavigationParameters<AlarmFilter>
{
    public AlarmReportFilterParameters(AlarmFilter initialValue)
    {
        InitialValue = initialValue;
    }

    public AlarmFilter InitialValue { get; }
}

/// <summary>
/// The alarms to list (none means every alarm) and whether only active instances are listed.
/// </summary>
public sealed class AlarmFilter
{
    public List<Guid> SelectedAlarms { get; set; } = new();

    public bool ShowActiveOnly { get; set; }

    public AlarmFilter Clone() => new() { SelectedAlarms = new List<Guid>(SelectedAlarms), ShowActiveOnly = ShowActiveOnly };

    public bool IsSameAs(AlarmFilter other) =>
        other != null && ShowActiveOnly == other.ShowActiveOnly && SelectedAlarms.ToHashSet().SetEquals(other.SelectedAlarms);
}
