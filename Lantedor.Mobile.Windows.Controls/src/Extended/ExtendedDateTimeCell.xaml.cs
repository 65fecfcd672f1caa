/*
 * Edits one date-time value through a date picker and a time picker. SelectedDate is split into
 * DateHolder (the date) and TimeHolder (the time of day), and a change to either holder is
 * recombined into SelectedDate. The _innerUpdate flag keeps each direction from writing back into
 * the other. A time that puts the combined value outside MinimumDate or MaximumDate is replaced by
 * that bound's time of day. A tap focuses the date picker, and once that picker loses focus the
 * time picker is focused on the main thread; Destroy detaches this hand-off.
 */
using System;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI.Components;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Extended;

public partial class ExtendedDateTimeCell : ContentView, IDestructible
{
    private readonly IThreadService _threadService;

    private readonly ILogger _logger;

    /// <summary>
    /// The MaxValue default here and the MinValue default on MinimumDate mean no range limit
    /// applies until these properties are bound.
    /// </summary>
    public static BindableProperty MaximumDateProperty =
        BindableProperty.Create(
            "MaximumDate",
            typeof(DateTime),
            typeof(ExtendedDateTimeCell),
            DateTime.MaxValue,
            BindingMode.OneWay,
            null,
            null,
            null,
            null,
            null);

    public static BindableProperty MinimumDateProperty = BindableProperty.Create(
        "MinimumDate",
        typeof(DateTime),
        typeof(ExtendedDateTimeCell),
        DateTime.MinValue,
        BindingMode.OneWay,
        null,
        null,
        null,
        null,
        null);

    public static BindableProperty SelectedDateProperty = BindableProperty.Create(
        "SelectedDate",
        typeof(DateTime),
        typeof(ExtendedDateTimeCell),
        DateTime.MinValue,
        BindingMode.OneWay,
        null,
        OnPropertySelectedDateChanged,
        null,
        null,
        null);

    public static BindableProperty DateHolderProperty = BindableProperty.Create(
        "DateHolder",
        typeof(DateTime),
        typeof(ExtendedDateTimeCell),
        DateTime.MinValue,
        BindingMode.OneWay,
        null,
        OnPropertyDateHolderChanged,
        null,
        null,
        null);

    public static BindableProperty RightFontSizeProperty = BindableProperty.Create(
        "RightFontSize",
        typeof(double),
        typeof(ExtendedDateTimeCell),
        14.0,
        BindingMode.OneWay,
        null,
        null,
        null,
        null,
        null);

    public static BindableProperty TextProperty = BindableProperty.Create(
        "Text",
        typeof(string),
        typeof(ExtendedDateTimeCell),
        null,
        BindingMode.OneWay,
        null,
        null,
        null,
        null,
        null);

    public static BindableProperty TimeHolderProperty = BindableProperty.Create(
        "TimeHolder",
        typeof(TimeSpan),
        typeof(ExtendedDateTimeCell),
        TimeSpan.Zero,
        BindingMode.OneWay,
        null,
        OnPropertyTimeHolderChanged,
        null,
        null,
        null);

    /// <summary>
    /// Set while one direction is writing, so the change callbacks it triggers return early.
    /// Without it, Update setting SelectedDate would re-enter OnSelectedDateChanged and rewrite
    /// both holders.
    /// </summary>
    private bool _innerUpdate;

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

    public bool IsDestroyed { get; private set; }

    public ExtendedDateTimeCell()
    {
        InitializeComponent();
        // Dependencies come from the container through InstanceResolver, not from constructor
        // parameters.
        _threadService = InstanceResolver.Resolve<IThreadService>();
        _logger = InstanceResolver.Resolve<ILogger<ExtendedDateTimeCell>>();
    }

    public void Unfocus()
    {
        _datePicker.Unfocus();
        _timePicker.Unfocus();
    }

    public void Destroy()
    {
        // Only the unfocus hand-off attached in OnTapped is removed; IsDestroyed just records that
        // this ran.
        _datePicker.Unfocused -= OnDatePickerUnfocused;
        IsDestroyed = true;
    }

    private void Update()
    {
        if (_innerUpdate)
        {
            return;
        }

        _innerUpdate = true;
        // Takes the date part of DateHolder and only Hours, Minutes and Seconds of TimeHolder.
        // Days and milliseconds are dropped, so a TimeHolder of 1.02:00:00 yields 02:00 on
        // DateHolder's day.
        SelectedDate = new DateTime(
            DateHolder.Year,
            DateHolder.Month,
            DateHolder.Day,
            TimeHolder.Hours,
            TimeHolder.Minutes,
            TimeHolder.Seconds);
        _innerUpdate = false;
    }

    private void OnDatePickerUnfocused(object sender, FocusEventArgs e)
    {
        // The handler detaches itself, so the hand-off to the time picker happens once per tap;
        // OnTapped attaches it again.
        _datePicker.Unfocused -= OnDatePickerUnfocused;

        // Focus is queued on the main thread and not awaited; a failure is only logged.
        _threadService.InvokeOnMainThreadAsync(() => _timePicker.Focus())
            .OnException(exception =>
            {
                _logger.LogError(exception, "Exception while focusing on time picker");
            })
            .FireAndForget();
    }

    private static void OnPropertyDateHolderChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        (bindable as ExtendedDateTimeCell)?.OnDateHolderChanged();
    }

    private static void OnPropertyTimeHolderChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        (bindable as ExtendedDateTimeCell)?.OnTimeHolderChanged();
    }

    private static void OnPropertySelectedDateChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        (bindable as ExtendedDateTimeCell)?.OnSelectedDateChanged();
    }

    private void OnSelectedDateChanged()
    {
        if (_innerUpdate)
        {
            return;
        }

        _innerUpdate = true;
        // Drops the time part so DateHolder carries only the day, and drops milliseconds from
        // TimeHolder.
        DateHolder = new DateTime(SelectedDate.Year, SelectedDate.Month, SelectedDate.Day);
        TimeHolder = new TimeSpan(SelectedDate.Hour, SelectedDate.Minute, SelectedDate.Second);
        _innerUpdate = false;
    }

    private void OnDateHolderChanged()
    {
        Update();
    }

    private void OnTimeHolderChanged()
    {
        // Clamping runs even during an inner update, because this callback does not check
        // _innerUpdate; only Update does.
        var holder = new DateTime(
            DateHolder.Year,
            DateHolder.Month,
            DateHolder.Day,
            TimeHolder.Hours,
            TimeHolder.Minutes,
            TimeHolder.Seconds);

        // Example: with MinimumDate at 09:30 on DateHolder's day, picking 08:00 sets TimeHolder to
        // 09:30. That raises this callback again, the value is now in range, and Update writes
        // SelectedDate. If the new TimeHolder equals the old one, no callback follows and Update
        // is not called.
        if (holder < MinimumDate)
        {
            TimeHolder = new TimeSpan(MinimumDate.Hour, MinimumDate.Minute, MinimumDate.Second);
        }
        else if (holder > MaximumDate)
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
        // Like the unfocus handler, this focuses on the main thread without awaiting and logs any
        // failure.
        _threadService.InvokeOnMainThreadAsync(()=> _datePicker.Focus())
            .OnException(exception =>
            {
                _logger.LogError(exception, "Exception while focusing on date picker");
            })
            .FireAndForget();

        // Attaching the handler after queuing the focus lets the date picker's next Unfocused
        // event pass focus to the time picker.
        _datePicker.Unfocused += OnDatePickerUnfocused;
    }
}
