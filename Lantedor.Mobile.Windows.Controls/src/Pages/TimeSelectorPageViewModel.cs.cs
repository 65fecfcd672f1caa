namespace Lantedor.Mobile.Windows.Controls.Pages;

using System.Windows.Input;

using Microsoft.Extensions.Logging;

using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Windows.Controls.Services;

/// <summary>
/// Represents the view model for the view that you can used to
/// select a date time value.
/// </summary>
internal sealed class TimeSelectorPageViewModel : PageViewModelBase
{
    private readonly ILogger _logger;

    private TaskCompletionSource<DateTime?>? _taskCompletionSource;

    private DateTime _minimumDate;
    private DateTime _maximumDate;
    private DateTime _initialDate;
    private DateTime _selectedDate;
    private TimeSpan _selectedTime;
    private string _timeFormat;

    /// <summary>
    /// Gets the minimum time that can be selected.
    /// </summary>
    public DateTime MinimumDate
    {
        get => _minimumDate;
        private set => SetProperty(ref _minimumDate, value);
    }

    /// <summary>
    /// Gets the maximum time that can be selected.
    /// </summary>
    public DateTime MaximumDate
    {
        get => _maximumDate;
        private set => SetProperty(ref _maximumDate, value);
    }

    /// <summary>
    /// Gets the initial selected date.
    /// </summary>
    public DateTime InitialDate
    {
        get => _initialDate;
        private set => SetProperty(ref _initialDate, value);
    }

    /// <summary>
    /// Gets the selected date.
    /// </summary>
    public DateTime SelectedDate
    {
        get => _selectedDate;
        set => SetProperty(ref _selectedDate, value);
    }

    /// <summary>
    /// Gets the selected time.
    /// </summary>
    public TimeSpan SelectedTime
    {
        get => _selectedTime;
        set => SetProperty(ref _selectedTime, value);
    }

    /// <summary>
    /// Gets the format to display time value.
    /// </summary>
    public string TimeFormat
    {
        get => _timeFormat;
        private set => SetProperty(ref _timeFormat, value);
    }

    /// <summary>
    /// Gets the time selection command.
    /// </summary>
    public ICommand TimeSelectedCommand { get; }

    /// <summary>
    /// Gets the selection canceled command.
    /// </summary>
    public ICommand SelectionCanceledCommand { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="TimeSelectorPageViewModel"/> class.
    /// </summary>
    /// <param name="navigationService">The service used to manage page navigation.</param>
    /// <param name="timeFormatService">The service used to get the time format.</param>
    /// <param name="logger">The logger used to log message and exceptions.</param>
    /// <param name="commandBuilder">The service used to built mvvm commands.</param>
    public TimeSelectorPageViewModel(INavigationService navigationService, ITimeFormatService timeFormatService, ILogger<TimeSelectorPageViewModel> logger, ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _logger = logger;
        TimeFormat = timeFormatService.GetNativeTimeFormat();
        SelectedTime = DateTime.Now.TimeOfDay;
        SelectedDate = DateTime.Now.Date;
        MinimumDate = DateTime.MinValue;
        MaximumDate = DateTime.MaxValue;

        // Observing both parts lets the bounds check in OnCommandTimeSelectedCanExecute be
        // re-evaluated when either part changes.
        commandBuilder.ThatObservesProperty(() => SelectedDate)
                      .ThatObservesProperty(() => SelectedTime);

        TimeSelectedCommand = CreateCommand(commandBuilder, OnCommandTimeSelectedExecute, OnCommandTimeSelectedCanExecute);
        SelectionCanceledCommand = CreateCommand(OnCommandCancelExecute, OnCommandCancelCanExecute);
    }

    private bool OnCommandCancelCanExecute()
    {
        return !IsBusy;
    }

    /// <inheritdoc/>
    public override bool OnAndroidBackButtonPressed()
    {
        // With no pending selection the press is not handled here. Otherwise it completes with
        // null, just like cancel.
        if (_taskCompletionSource is null)
        {
            return false;
        }

        // TrySetResult does nothing if the task has already completed, so repeated presses do not
        // throw.
        _taskCompletionSource.TrySetResult(null);
        return true;
    }

    /// <inheritdoc />
    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        // Any other parameter type keeps the constructor defaults, which are the current time and
        // no bounds.
        if (parameters is TimeSelectorParameters pageParameters)
        {
            _taskCompletionSource = pageParameters.TaskCompletion;
            Title = pageParameters.Title;

            DateTime initialLocalTime = ToValidLocalTime(pageParameters.InitialTime);
            // Only the date part of SelectedDate is used when building the result. The time of day
            // is carried separately in SelectedTime.
            SelectedDate = initialLocalTime;
            SelectedTime = initialLocalTime.TimeOfDay;

            // A null bound keeps the unbounded default. A MinValue bound is also replaced by now
            // through ToValidLocalTime.
            if (pageParameters.MinimumDate is not null)
            {
                MinimumDate = ToValidLocalTime(pageParameters.MinimumDate.Value);
            }

            if (pageParameters.MaximumTime is not null)
            {
                MaximumDate = ToValidLocalTime(pageParameters.MaximumTime.Value);
            }
        }
    }

    private void OnCommandTimeSelectedExecute()
    {
        try
        {
            IsBusy = true;

            DateTime selectedTime = GetSelectedDateTime();
            // An unspecified kind is treated as local time here, so the result is the local
            // selection converted to UTC.
            DateTime utcDateTime = selectedTime.ToUniversalTime();
            // This requires OnNavigatedTo to have received TimeSelectorParameters. Otherwise the
            // exception is caught and logged below.
            _taskCompletionSource!.TrySetResult(utcDateTime);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, $"Exception occured while executing {nameof(TimeSelectedCommand)}");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private bool OnCommandTimeSelectedCanExecute()
    {
        var selectedDateTime = GetSelectedDateTime();
        // Both bounds are exclusive, so a selection equal to MinimumDate or MaximumDate keeps the
        // confirm command disabled.
        bool isBetween = MinimumDate < selectedDateTime && selectedDateTime < MaximumDate;

        return !IsBusy && isBetween;
    }

    private void OnCommandCancelExecute()
    {
        try
        {
            IsBusy = true;

            _taskCompletionSource!.TrySetResult(null);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, $"Exception occured while executing {nameof(SelectionCanceledCommand)}");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private DateTime GetSelectedDateTime()
    {
        DateTime selectedDate = SelectedDate;
        TimeSpan selectedTime = SelectedTime;

        // Seconds and smaller parts are dropped, so 14:37:52 becomes 14:37:00. The result has an
        // unspecified kind.
        return new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, selectedTime.Hours, selectedTime.Minutes, 0);
    }

    private DateTime ToValidLocalTime(DateTime time)
    {
        // An unset InitialTime (MinValue) falls back to now. ToLocalTime treats an unspecified
        // kind as UTC, so callers should pass UTC or local values.
        DateTime selectedTime = time == DateTime.MinValue ? DateTime.Now : time;
        return selectedTime.ToLocalTime();
    }
}
