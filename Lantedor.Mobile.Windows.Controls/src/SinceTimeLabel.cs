using Lantedor.Mobile.Windows.Controls.Timers;
using Lantedor.Resources;

namespace Lantedor.Mobile.Windows.Controls;

/// <summary>
/// Label showing how long ago <see cref="Time"/> was ("5 minutes ago"), in its largest whole unit,
/// refreshed every second while the label lives. An unset time shows nothing.
/// </summary>
public class SinceTimeLabel : Label
{
    public static readonly BindableProperty TimeProperty =
        BindableProperty.Create(nameof(Time), typeof(DateTime), typeof(SinceTimeLabel), DateTime.MinValue,
            propertyChanged: (bindable, _, _) => ((SinceTimeLabel)bindable).Refresh());

    public SinceTimeLabel()
    {
        // The timer holds the label weakly: a collected label drops out of it.
        GlobalTimer.Register(Refresh, 1);
    }

    public DateTime Time
    {
        get => (DateTime)GetValue(TimeProperty);
        set => SetValue(TimeProperty, value);
    }

    private void Refresh()
    {
        var text = ToSinceText(Time, DateTime.UtcNow);
        if (text != Text)
            Dispatcher?.Dispatch(() => Text = text);
    }

    /// <summary>The time since <paramref name="time"/> (UTC unless marked local) at <paramref name="utcNow"/>.</summary>
    private static string ToSinceText(DateTime time, DateTime utcNow)
    {
        if (time == DateTime.MinValue)
            return string.Empty;
        var delta = utcNow - (time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : time);
        if (delta.Days > 0)
            return string.Format(ResourcesProvider.GetString(delta.Days == 1 ? "STR_DAY_AGO" : "STR_DAYS_AGO"), delta.Days);
        if (delta.Hours > 0)
            return string.Format(ResourcesProvider.GetString(delta.Hours == 1 ? "STR_HOUR_AGO" : "STR_HOURS_AGO"), delta.Hours);
        if (delta.Minutes > 0)
            return string.Format(ResourcesProvider.GetString("STR_MINUTES_AGO"), delta.Minutes);
        return string.Format(ResourcesProvider.GetString("STR_SECONDS_AGO"), Math.Max(delta.Seconds, 0));
    }
}
