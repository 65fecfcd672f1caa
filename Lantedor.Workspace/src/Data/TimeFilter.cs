using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Workspace.Data;

/// <summary>
/// The period a report or a list covers: a <see cref="TimeRange"/> when <see cref="IsTimeRange"/>
/// is set, otherwise the last <see cref="SelectedDurationValue"/> <see cref="SelectedDurationUnit"/>s.
/// Dates are UTC.
/// </summary>
public sealed class TimeFilter : Bindable, IEquatable<TimeFilter>
{
    private int _selectedDurationValue = 1;
    private TimeRange _selectedTimeRange = TimeRange.Last24Hours;
    private DurationUnit _selectedDurationUnit = DurationUnit.Hour;
    private bool _isTimeRange = true;
    private DateTime _customStartDate;
    private DateTime _customEndDate;
    private DateTime _minimumDate = DateTime.MinValue;
    private DateTime _maximumDate = DateTime.MaxValue;

    /// <summary>
    /// A filter on the past 24 hours; the custom period is the past day.
    /// </summary>
    public TimeFilter()
    {
        _customEndDate = DateTime.UtcNow;
        _customStartDate = _customEndDate.AddDays(-1);
    }

    /// <summary>
    /// A copy of another filter.
    /// </summary>
    public TimeFilter(TimeFilter other)
        : this()
    {
        Copy(other);
    }

    /// <summary>Gets or sets the number of units of the duration.</summary>
    public int SelectedDurationValue { get => _selectedDurationValue; set => SetProperty(ref _selectedDurationValue, value); }

    /// <summary>Gets or sets the range used when <see cref="IsTimeRange"/> is set.</summary>
    public TimeRange SelectedTimeRange { get => _selectedTimeRange; set => SetProperty(ref _selectedTimeRange, value); }

    /// <summary>Gets or sets the unit of the duration.</summary>
    public DurationUnit SelectedDurationUnit { get => _selectedDurationUnit; set => SetProperty(ref _selectedDurationUnit, value); }

    /// <summary>Gets or sets whether the range is used rather than the duration.</summary>
    public bool IsTimeRange { get => _isTimeRange; set => SetProperty(ref _isTimeRange, value); }

    /// <summary>Gets or sets the start of the custom period.</summary>
    public DateTime CustomStartDate { get => _customStartDate; set => SetProperty(ref _customStartDate, value); }

    /// <summary>Gets or sets the end of the custom period.</summary>
    public DateTime CustomEndDate { get => _customEndDate; set => SetProperty(ref _customEndDate, value); }

    /// <summary>Gets or sets the earliest date the user may pick.</summary>
    public DateTime MinimumDate { get => _minimumDate; set => SetProperty(ref _minimumDate, value); }

    /// <summary>Gets or sets the latest date the user may pick.</summary>
    public DateTime MaximumDate { get => _maximumDate; set => SetProperty(ref _maximumDate, value); }

    /// <summary>
    /// Takes every value of another filter; nothing changes when it is null.
    /// </summary>
    public void Copy(TimeFilter other)
    {
        if (other == null)
        {
            return;
        }

        SelectedDurationValue = other.SelectedDurationValue;
        SelectedTimeRange = other.SelectedTimeRange;
        SelectedDurationUnit = other.SelectedDurationUnit;
        IsTimeRange = other.IsTimeRange;
        CustomStartDate = other.CustomStartDate;
        CustomEndDate = other.CustomEndDate;
        MinimumDate = other.MinimumDate;
        MaximumDate = other.MaximumDate;
    }

    /// <summary>
    /// Gets the start of the period (UTC).
    /// </summary>
    public DateTime ComputeStartDate()
    {
        var now = DateTime.UtcNow;
        if (!IsTimeRange)
        {
            return SelectedDurationUnit switch
            {
                DurationUnit.Minute => now.AddMinutes(-SelectedDurationValue),
                DurationUnit.Hour => now.AddHours(-SelectedDurationValue),
                _ => now.AddDays(-SelectedDurationValue),
            };
        }

        return SelectedTimeRange switch
        {
            TimeRange.LastHour => now.AddHours(-1),
            TimeRange.Last24Hours => now.AddHours(-24),
            TimeRange.Last48Hours => now.AddHours(-48),
            TimeRange.Last7Days => now.AddDays(-7),
            TimeRange.Last14Days => now.AddDays(-14),
            TimeRange.Last30Days => now.AddDays(-30),
            _ => CustomStartDate.ToUniversalTime(),
        };
    }

    /// <summary>
    /// Gets the end of the period (UTC): now, or the end of the custom period.
    /// </summary>
    public DateTime ComputeEndDate()
    {
        return IsTimeRange && SelectedTimeRange == TimeRange.Custom ? CustomEndDate.ToUniversalTime() : DateTime.UtcNow;
    }

    /// <inheritdoc />
    public bool Equals(TimeFilter other)
    {
        if (other is null)
        {
            return false;
        }

        if (IsTimeRange != other.IsTimeRange)
        {
            return false;
        }

        if (!IsTimeRange)
        {
            return SelectedDurationValue == other.SelectedDurationValue && SelectedDurationUnit == other.SelectedDurationUnit;
        }

        return SelectedTimeRange == other.SelectedTimeRange &&
               (SelectedTimeRange != TimeRange.Custom ||
                (CustomStartDate == other.CustomStartDate && CustomEndDate == other.CustomEndDate));
    }

    /// <inheritdoc />
    public override bool Equals(object obj) => Equals(obj as TimeFilter);

    /// <inheritdoc />
    public override int GetHashCode() => HashCode.Combine(IsTimeRange, SelectedTimeRange, SelectedDurationValue, SelectedDurationUnit);
}
