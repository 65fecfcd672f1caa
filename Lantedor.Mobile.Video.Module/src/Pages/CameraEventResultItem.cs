/*
 * Represents one camera event row in a results list. It holds fixed event data, a preformatted
 * timestamp and two bindable states: a thumbnail that code in the same assembly sets later, and a
 * selection flag. Its info command passes the row itself to a command supplied by the owner, so
 * one shared handler can tell which event was tapped.
 */
using System;
using System.Windows.Input;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Windows.Controls.Services;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Video.Pages;

[System.Diagnostics.DebuggerDisplay("{Timestamp.ToString} - {CameraName}")]
public sealed class CameraEventResultItem : Bindable
{
    public static readonly BindableProperty ThumbnailProperty = BindableProperty.Create(nameof(Thumbnail),
        typeof(ImageSource), typeof(CameraEventResultItem), null, BindingMode.OneWay);

    private readonly ICommand _infoCommand;
    private ImageSource _thumbnail;

    private bool _isSelected;

    public CameraEventResultItem(Guid cameraId, string cameraName, DateTime timestamp, string? timezone,
        string? message, string? eventType, string origin, ICommand infoCommand,
        ITimeFormatService timeFormatService, ICommandBuilder commandBuilder)
    {
        _infoCommand = infoCommand;

        CameraId = cameraId;
        CameraName = cameraName;
        Timestamp = timestamp;
        Timezone = timezone;
        Message = message;
        EventType = eventType;
        // Formatted once from the timestamp alone and never recomputed; the timezone is only
        // stored here.
        TimestampString = timeFormatService.ToTimeString(timestamp, true, false, false);
        Origin = origin;

        InfoCommand = commandBuilder.Build(ExecuteInfoCommand);
    }

    public Guid CameraId { get; }

    public string CameraName { get; }

    public string Message { get; }

    public ImageSource Thumbnail
    {
        get => _thumbnail;
        internal set => SetProperty(ref _thumbnail, value);
    }

    public DateTime Timestamp { get; }

    public string Timezone { get; }

    public string TimestampString { get; }

    public string EventType { get; }

    public string Origin { get; }

    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }

    public IActionCommand InfoCommand { get; }

    private void ExecuteInfoCommand()
    {
        // Sends this item as the command parameter so the shared command receives the tapped row.
        _infoCommand.Execute(this);
    }
}
