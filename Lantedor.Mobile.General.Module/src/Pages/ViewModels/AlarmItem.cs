using System;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.General.Services;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.General.Pages.ViewModels;

/// <summary>
/// One alarm instance in the alarm list: what its row shows and whether it is selected (shown in
/// the drawer) or picked for acknowledgement.
/// </summary>
public sealed class AlarmItem : Bindable
{
    /// <summary>
    /// Strip color of an alarm without its own color.
    /// </summary>
    internal static readonly Color DefaultColor = Color.FromArgb("#FFF6A01A");

    private bool _isSelected;
    private bool _isMultiSelected;

    public AlarmItem(IAlarmInstance instance, bool canAcknowledge)
    {
        Instance = instance;
        CanAcknowledge = canAcknowledge && AlarmService.IsActive(instance.State);
        Color = ParseColor(instance.Color);
    }

    public IAlarmInstance Instance { get; }

    public int InstanceId => Instance.InstanceId;

    public Guid AlarmId => Instance.AlarmId;

    /// <summary>
    /// Gets the alarm name followed by its instance number, e.g. "Forced door alarm (12)".
    /// </summary>
    public string LongAlarmName => $"{Instance.AlarmName} ({Instance.InstanceId})";

    /// <summary>
    /// Gets the source and the event that triggered the alarm, e.g. "Front door - DoorForcedOpen".
    /// </summary>
    public string SourceEventString =>
        string.IsNullOrEmpty(Instance.SourceName) ? Instance.TriggerEvent
        : string.IsNullOrEmpty(Instance.TriggerEvent) ? Instance.SourceName
        : $"{Instance.SourceName} - {Instance.TriggerEvent}";

    public DateTime TriggerTime => Instance.TriggerTime;

    public string State => Instance.State;

    public Color Color { get; }

    /// <summary>
    /// Gets a value indicating whether the instance still waits for an acknowledgement the user may
    /// give.
    /// </summary>
    public bool CanAcknowledge { get; }

    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }

    public bool IsMultiSelected
    {
        get => _isMultiSelected;
        set => SetProperty(ref _isMultiSelected, value);
    }

    private static Color ParseColor(string color)
    {
        if (!string.IsNullOrEmpty(color) && Color.TryParse(color, out var parsed))
        {
            return parsed;
        }

        return DefaultColor;
    }
}
