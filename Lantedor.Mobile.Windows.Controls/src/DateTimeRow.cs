using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Windows.Controls;

/// <summary>
/// A titled row holding a date and time the user picks; shown with a date and a time picker by
/// <see cref="TableViewExtensions.RowsProperty"/>.
/// </summary>
public class DateTimeRow : Bindable, IValueSectionRow<DateTime>
{
    private DateTime _value;

    public DateTimeRow(string title, DateTime value)
    {
        Title = title;
        _value = value;
    }

    /// <inheritdoc />
    public string Title { get; }

    /// <summary>
    /// The picked date and time; every change raises <see cref="Modified"/>.
    /// </summary>
    public DateTime Value
    {
        get => _value;
        set
        {
            if (SetProperty(ref _value, value))
            {
                RaisePropertyChanged(nameof(Date));
                RaisePropertyChanged(nameof(Time));
                Modified?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    object IValueSectionRow.Value
    {
        get => Value;
        set => Value = value is DateTime dateTime ? dateTime : DateTime.Parse(value?.ToString() ?? string.Empty);
    }

    /// <summary>
    /// The date part of <see cref="Value"/>, for the date picker; the time of day is kept.
    /// </summary>
    public DateTime Date
    {
        get => Value.Date;
        set => Value = value.Date + Value.TimeOfDay;
    }

    /// <summary>
    /// The time of day of <see cref="Value"/>, for the time picker; the date is kept.
    /// </summary>
    public TimeSpan Time
    {
        get => Value.TimeOfDay;
        set => Value = Value.Date + value;
    }

    /// <inheritdoc />
    public event EventHandler Modified;
}
