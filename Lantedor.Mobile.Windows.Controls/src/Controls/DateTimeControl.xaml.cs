/*
 * Lets the user pick a date and a time through two pickers and keeps one combined SelectedDate in
 * step with a date part (DateHolder) and a time part (TimeHolder). A change to either part
 * rebuilds SelectedDate, and a change to SelectedDate from outside splits it back into the two
 * parts. The _innerUpdate flag stops these two directions from feeding each other. Choosing a date
 * moves focus on to the time picker, and a tap on the control focuses the date picker.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Controls;

public sealed partial class DateTimeControl : IDestructible
{
    public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(
        nameof(MaximumDate),
        typeof(DateTime),
        typeof(DateTimeControl),
        DateTime.MaxValue);
    public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(
        nameof(MinimumDate),
        typeof(DateTime),
        typeof(DateTimeControl),
        DateTime.MinValue);
    /// <summary>
    /// Its default of DateTime.MinValue matches the defaults of DateHolder and TimeHolder, so the
    /// three start out consistent.
    /// </summary>
    public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(
        nameof(SelectedDate),
        typeof(DateTime),
        typeof(DateTimeControl),
        DateTime.MinValue,
        propertyChanged: OnPropertySelectedDateChanged);
    public static readonly BindableProperty DateHolderProperty = BindableProperty.Create(
        nameof(DateHolder),
        typeof(DateTime),
        typeof(DateTimeControl),
        DateTime.MinValue,
        propertyChanged: OnPropertyDateHolderChanged);
    public static readonly BindableProperty RightFontSizeProperty = BindableProperty.Create(
        nameof(RightFontSize),
        typeof(double),
        typeof(DateTimeControl),
        14d);
    public static readonly BindableProperty TextProperty = BindableProperty.Create(
        nameof(Text),
        typeof(string),
        typeof(DateTimeControl),
        null);
    public static readonly BindableProperty TimeHolderProperty = BindableProperty.Create(
        nameof(TimeHolder),
        typeof(TimeSpan),
        typeof(DateTimeControl),
        TimeSpan.Zero,
        propertyChanged: OnPropertyTimeHolderChanged);
    private readonly IThreadService _threadService;
    private readonly ILogger _logger;

    /// <summary>
    /// Set while one direction of the sync is writing properties, so the property-changed callbacks
    /// it triggers return early instead of writing back.
    /// </summary>
    private bool _innerUpdate;
    public bool IsDestroyed { get; private set; }

    public DateTime MaximumDate
    {
        get => (DateTime)GetValue(MaximumDateProperty);
        set => SetValue(MaximumDateProperty, value);
    }

    public DateTime MinimumDate
    {
        get => (DateTime)GetValue(MinimumDateProperty);
        set => SetValue(MinimumDateProperty, value);
    }

    public DateTime SelectedDate
    {
        get => (DateTime)GetValue(SelectedDateProperty);
        set => SetValue(SelectedDateProperty, value);
    }

    public DateTime DateHolder
    {
        get => (DateTime)GetValue(DateHolderProperty);
        set => SetValue(DateHolderProperty, value);
    }

    public double RightFontSize
    {
        get => (double)GetValue(RightFontSizeProperty);
        set => SetValue(RightFontSizeProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public TimeSpan TimeHolder
    {
        get => (TimeSpan)GetValue(TimeHolderProperty);
        set => SetValue(TimeHolderProperty, value);
    }

    public DateTimeControl()
    {
        InitializeComponent();

        _threadService = InstanceResolver.Resolve<IThreadService>();
        _logger = InstanceResolver.Resolve<ILogger<DateTimeControl>>();

        // Unsubscribed in Destroy.
        _datePicker.DateSet += OnDateSet;
    }

    public void Unfocus()
    {
        _datePicker.Unfocus();
        _timePicker.Unfocus();
    }

    private void OnDateSet(object sender, EventArgs e)
    {
        // The focus change is posted to the main thread and not awaited. A failure is only logged.
        _threadService.InvokeOnMainThreadAsync(() => _timePicker.Focus()).OnException(exception =>
                _logger.LogError(exception, "Exception while focusing on time picker"))
            .FireAndForget();
    }

    /// <summary>
    /// Joins the date part and the time part into SelectedDate. For example, DateHolder 2020-03-05
    /// with TimeHolder 14:30:15 gives 2020-03-05 14:30:15. The seconds in the time part are kept,
    /// but its milliseconds and any whole days are dropped.
    /// </summary>
    private void Update()
    {
        if (_innerUpdate)
        {
            return;
        }

        // Without this flag, setting SelectedDate would run OnSelectedDateChanged, which would
        // rewrite the two parts from the value just built.
        _innerUpdate = true;
        SelectedDate = new DateTime(
            DateHolder.Year,
            DateHolder.Month,
            DateHolder.Day,
            TimeHolder.Hours,
            TimeHolder.Minutes,
            TimeHolder.Seconds);
        _innerUpdate = false;
    }

    private static void OnPropertyDateHolderChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        (bindable as DateTimeControl)?.OnDateHolderChanged();
    }

    private static void OnPropertyTimeHolderChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        (bindable as DateTimeControl)?.OnTimeHolderChanged();
    }

    private static void OnPropertySelectedDateChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        (bindable as DateTimeControl)?.OnSelectedDateChanged();
    }

    private void OnSelectedDateChanged()
    {
        if (_innerUpdate)
        {
            return;
        }

        // Setting DateHolder and TimeHolder below fires their callbacks. Any Update those
        // callbacks reach returns at once because of this flag.
        _innerUpdate = true;
        DateHolder = new DateTime(SelectedDate.Year, SelectedDate.Month, SelectedDate.Day);
        TimeHolder = new TimeSpan(SelectedDate.Hour, SelectedDate.Minute, SelectedDate.Second);

        _innerUpdate = false;
    }

    private void OnDateHolderChanged()
    {
        Update();
    }

    /// <summary>
    /// Clamps the time before accepting it. For example, if MinimumDate is 10:00 on the same day
    /// and the user picks 09:00, TimeHolder is reset to 10:00. That reset fires this handler again,
    /// and the second pass then reaches Update. Only the time of day is taken from the limit, not
    /// its date.
    /// </summary>
    private void OnTimeHolderChanged()
    {
        var newSelectedDate = new DateTime(
            DateHolder.Year,
            DateHolder.Month,
            DateHolder.Day,
            TimeHolder.Hours,
            TimeHolder.Minutes,
            TimeHolder.Seconds);
        if (newSelectedDate < MinimumDate)
        {
            TimeHolder = new TimeSpan(MinimumDate.Hour, MinimumDate.Minute, MinimumDate.Second);
        }
        else if (newSelectedDate > MaximumDate)
        {
            TimeHolder = new TimeSpan(MaximumDate.Hour, MaximumDate.Minute, MaximumDate.Second);
        }
        else
        {
            Update();
        }
    }

    private void OnTapped(object sender, TappedEventArgs e)
    {
        // Focusing goes through the extended date picker's own FocusOn helper, posted to the main
        // thread. Errors are logged, and the task is not awaited.
        _threadService.InvokeOnMainThreadAsync(() => UI.Components.ExtendedDatePicker.FocusOn(_datePicker)).OnException(exception =>
                _logger.LogError(exception, "Exception while focusing on date picker"))
            .FireAndForget();
    }

    public void Destroy()
    {
        _datePicker.DateSet -= OnDateSet;
        // Callers can check IsDestroyed to tell that the control's DateSet handler has been
        // detached.
        IsDestroyed = true;
    }
}
