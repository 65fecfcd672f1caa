/*
 * A view model for a page that edits a time filter. It keeps one private TimeFilter, exposes its
 * fields as bindable properties, and passes the filter's own PropertyChanged events on to the
 * view. InitializeAsync subscribes to those events and loads the starting filter and the allowed
 * time ranges from the navigation parameters. Leaving the page unsubscribes, coming back by back
 * navigation subscribes again, and Destroy unsubscribes. The commands switch between time range
 * mode and specific duration mode, or open a picker limited to the allowed ranges. Result builds a
 * new TimeFilter from the current one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Resources;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Windows.Controls.Controls.ViewModels;

public class TimeFilterSelectionViewModel : ViewModelBase
{
    private readonly IValueSelectionService _valueSelectionService;

    private TimeFilter _timeFilter = new();

    /// <summary>
    /// This is assigned only when the initialization parameters implement
    /// ITimeFilterSelectionParameters, and the time range picker reads it.
    /// </summary>
    private ISet<TimeRange> _availableTimeRanges = default!;

    public List<DurationUnit> DurationUnits { get; } = ((DurationUnit[]) Enum.GetValues(typeof(DurationUnit))).ToList();
    /// <summary>
    /// Range(1, 999) yields 999 numbers starting at 1, so the choices run from 1 to 999 inclusive.
    /// </summary>
    public List<int> DurationValues { get; } = Enumerable.Range(1, 999).ToList();

    /// <summary>
    /// Returns the current time filter in the user interface.
    /// Use this property only to get the result
    /// </summary>
    public TimeFilter Result => new(_timeFilter);
    /// <summary>
    /// These setters write straight into the filter and raise nothing themselves. The view is only
    /// notified through the relay in OnTimeFilterPropertyChanged.
    /// </summary>
    public int SelectedDurationValue { get => _timeFilter.SelectedDurationValue; set => _timeFilter.SelectedDurationValue = value; }
    public TimeRange SelectedTimeRange { get => _timeFilter.SelectedTimeRange; set => _timeFilter.SelectedTimeRange = value; }
    public DurationUnit SelectedDurationUnit { get => _timeFilter.SelectedDurationUnit; set => _timeFilter.SelectedDurationUnit = value; }
    public bool IsTimeRange { get => _timeFilter.IsTimeRange; set => _timeFilter.IsTimeRange = value; }
    public DateTime CustomEndDate { get => _timeFilter.CustomEndDate; set => _timeFilter.CustomEndDate = value; }
    public DateTime CustomStartDate { get => _timeFilter.CustomStartDate; set => _timeFilter.CustomStartDate = value; }
    public DateTime MinimumDate { get => _timeFilter.MinimumDate; set => _timeFilter.MinimumDate = value; }
    public DateTime MaximumDate { get => _timeFilter.MaximumDate; set => _timeFilter.MaximumDate = value; }

    public IActionCommand TimeRangeCommand { get; }
    public IActionCommand SpecificDurationCommand { get; }
    public IAsyncCommand SelectTimeRangeCommand { get; }

    public TimeFilterSelectionViewModel(IValueSelectionService valueSelectionService, ICommandBuilder commandBuilder) : base(commandBuilder)
    {
        _valueSelectionService = valueSelectionService;
        TimeRangeCommand = commandBuilder.Build(ExecuteTimeRangeCommand);
        SpecificDurationCommand = commandBuilder.Build(ExecuteSpecificDurationCommand);
        SelectTimeRangeCommand = CreateCommand(ExecuteSelectTimeRangeCommandAsync);
    }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
        // The handler is attached before the copy below, so any change notifications the copy
        // raises reach the view.
        _timeFilter.PropertyChanged += OnTimeFilterPropertyChanged;

        if (parameters is ITimeFilterSelectionParameters typesPageParameters)
        {
            _timeFilter.Copy(typesPageParameters.TimeFilterInitialValue);
            // Converting to a set drops duplicate ranges before they are offered in the picker.
            _availableTimeRanges = typesPageParameters.TimeFilterAvailableTimeRanges.ToHashSet();
        }
    }

    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        // OnNavigatedFrom detaches the handler, so returning to this page must attach it again.
        if (parameters.IsNavigatingBack)
        {
            _timeFilter.PropertyChanged += OnTimeFilterPropertyChanged;
        }
    }

    public override async Task OnNavigatedFrom()
    {
        await base.OnNavigatedFrom();
        _timeFilter.PropertyChanged -= OnTimeFilterPropertyChanged;
    }

    public void ResetToDefaultValues()
    {
        // Copying a fresh default filter into the existing instance keeps the event subscription
        // on the same object instead of replacing it.
        _timeFilter.Copy(new TimeFilter());
    }

    protected override void Destroy(bool destroying)
    {
        base.Destroy(destroying);

        if (destroying)
        {
            _timeFilter.PropertyChanged -= OnTimeFilterPropertyChanged;
        }
    }

    private void OnTimeFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // The name is forwarded unchanged, so it only updates bindings when the filter's property
        // names match this view model's property names.
        RaisePropertyChanged(e.PropertyName);
    }

    private async Task ExecuteSelectTimeRangeCommandAsync()
    {
        // The picker lists only the allowed ranges, shows each one through the converter and
        // starts on the current selection. The callback stores the chosen range in the filter.
        await _valueSelectionService
            .Title(ResourcesProvider.GetString("STR_DURATION", false))
            .WithValueSelectionFactory<TimeRange>(
                builder => builder.UseDisplayNameConverter(new TimeRangeToStringConverter())
                    .SelectFrom(_availableTimeRanges)
                    .WithInitialSelection(SelectedTimeRange))
            .RunWithResult(
                newTimeRange =>
                {
                    SelectedTimeRange = newTimeRange;
                });
    }

    private void ExecuteSpecificDurationCommand()
    {
        IsTimeRange = false;
    }

    private void ExecuteTimeRangeCommand()
    {
        IsTimeRange = true;
    }
}
