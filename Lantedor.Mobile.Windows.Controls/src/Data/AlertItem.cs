/*
 * Holds one alert for display, with a fixed title, description, time, priority, location, tint and
 * thumbnail, plus a bindable distance. The constructor may replace the title, description and
 * location with values from a custom event payload. Refresh later recomputes the distance from a
 * current position and notifies bindings.
 */
using Lantedor.Client;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Workspace.Common;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Windows.Controls.Data;

public sealed class AlertItem : Bindable
{
    private Distance? _distance;

    public object Source { get; }
    public string Title { get; }
    public string Description { get; }
    public GeoCoordinate Location { get; }
    public DateTime Timestamp { get; }
    public int Priority { get; }

    public string? PriorityText { get; set; }
    public Distance? Distance
    {
        get => _distance;
        set => SetProperty(ref _distance, value);
    }

    public Color TintColor { get; }
    public ImageSource? Thumbnail { get; }

    public AlertItem(object source, string title, string description, DateTime timestamp, int priority, GeoCoordinate location, Color? tintColor = null, ImageSource? thumbnail = null)
    {
        Source = source;
        Title = title;
        Description = description;
        Timestamp = timestamp;
        Priority = priority;
        // Only priorities from 1 to int.MaxValue - 1 get text, so 0, negatives and int.MaxValue
        // leave PriorityText null.
        if (priority is > 0 and < int.MaxValue)
        {
            PriorityText = priority.ToString();
        }

        Location = location;
        TintColor = tintColor ?? Colors.Aqua;
        Thumbnail = thumbnail;

        // When a custom payload event's message deserializes, the payload's description becomes
        // the title and its address becomes the description.
        if (source is CustomPayloadEvent payloadEvent && CustomEventPayload.TryDeserialize(payloadEvent.Message, out var eventPayload))
        {
            Title = eventPayload.Description;
            Description = eventPayload.Address;
            // A zero in either coordinate counts as unset, so the location passed in is kept.
            if (eventPayload.Latitude != 0 && eventPayload.Longitude != 0)
            {
                Location = new GeoCoordinate(eventPayload.Latitude, eventPayload.Longitude);
            }
        }
    }

    internal void Refresh(GeoCoordinate currentLocation)
    {
        Distance? distance = null;
        if (Location is { IsNull: false } && currentLocation is not null)
        {
            distance = GeoTools.GetDistance(currentLocation, Location);
        }

        Distance = distance;
        // Timestamp never changes, but raising it lets bindings that depend on it re-read it on
        // each refresh.
        RaisePropertyChanged(nameof(Timestamp));
    }
}
