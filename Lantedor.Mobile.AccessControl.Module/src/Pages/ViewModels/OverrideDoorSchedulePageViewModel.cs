/*
 * Drives a page that adds, edits or removes a timed locked/unlocked override on one door.
 * InitializeAsync takes the door from the navigation parameters and resets the form to a locked
 * window of five minutes from now. It then loads any existing override and, if one is found,
 * copies it into the form on the main thread and enables removal. The commands toggle the locked
 * state and switch between a relative duration and explicit dates. Save and Remove change the
 * door, send it with UpdateAsync, and go back only on an OK response. Both depend on
 * InitializeAsync having set the door first.
 */
using System.Net;
using CommunityToolkit.Diagnostics;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Extensions;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;

using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AccessControl.Pages.ViewModels
{
    public sealed class OverrideDoorSchedulePageViewModel : PageViewModelBase
    {
        private readonly IToastMessageService _toastService;
        private readonly IWorkspaceSecurityCenterClient _scClient;
        private readonly ILogger _logger;
        private readonly IThreadService _threadService;

        /// <summary>
        /// Set only in InitializeAsync, and only when the parameters are
        /// OverrideDoorScheduleParameters; while it is null, Save and Remove log and return without
        /// contacting the server.
        /// </summary>
        private IDoorEntity _door;
        private bool _canRemoveOverride;
        private List<DurationUnit> _durationUnits;
        private List<int> _durationValues;
        private DateTime _endDate;
        private bool _isLocked;
        private bool _isStartingNow;
        private DurationUnit _selectedDurationUnit;
        private int _selectedDurationValue;
        private DateTime _minimumDate;
        /// <summary>
        /// Leaves the date pickers unbounded until InitializeAsync caps this at 1000 days from the
        /// moment of navigation.
        /// </summary>
        private DateTime _maximumDate = DateTime.MaxValue;
        private DateTime _startDate;

        public bool CanRemoveOverride
        {
            get => _canRemoveOverride;
            set => SetProperty(ref _canRemoveOverride, value);
        }
        public List<DurationUnit> DurationUnits
        {
            get => _durationUnits;
            set => SetProperty(ref _durationUnits, value);
        }
        public List<int> DurationValues
        {
            get => _durationValues;
            set => SetProperty(ref _durationValues, value);
        }
        public DateTime EndDate
        {
            get => _endDate;
            set => SetProperty(ref _endDate, value);
        }
        public bool IsLocked
        {
            get => _isLocked;
            set => SetProperty(ref _isLocked, value);
        }
        public bool IsStartingNow
        {
            get => _isStartingNow;
            set => SetProperty(ref _isStartingNow, value);
        }
        public DateTime MaximumDate
        {
            get => _maximumDate;
            set => SetProperty(ref _maximumDate, value);
        }
        public DurationUnit SelectedDurationUnit
        {
            get => _selectedDurationUnit;
            set => SetProperty(ref _selectedDurationUnit, value);
        }
        public int SelectedDurationValue
        {
            get => _selectedDurationValue;
            set => SetProperty(ref _selectedDurationValue, value);
        }
        public DateTime MinimumDate
        {
            get => _minimumDate;
            set => SetProperty(ref _minimumDate, value);
        }
        public DateTime StartDate
        {
            get => _startDate;
            // The SetProperty result is ignored, so OnStartDateChanged runs on every assignment,
            // even with an unchanged value, and keeps EndDate from falling before StartDate.
            set
            {
                SetProperty(ref _startDate, value);
                OnStartDateChanged();
            }
        }

        public IActionCommand RemoveOverrideCommand { get; }
        public IActionCommand SetLockedStateCommand { get; }
        public IActionCommand SetUnlockedStateCommand { get; }
        public IActionCommand StartingNowCommand { get; }
        public IActionCommand SpecificDurationCommand { get; }
        public IActionCommand SaveCommand { get; }


        public OverrideDoorSchedulePageViewModel(
            INavigationService navigationService,
            IToastMessageService toastService,
            IWorkspaceSecurityCenterClient scClient,
            IThreadService threadService,
            ILogger logger,
            ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
        {
            _scClient = scClient;
            _toastService = toastService;
            _logger = logger;
            _threadService = threadService;

            // Values 1 to 99 feed the duration picker, so a relative override lasts at most 99
            // hours.
            _durationValues = Enumerable.Range(1, 99).ToList();
            DurationValues = _durationValues;
            // Every DurationUnit member is offered, but GetRelativeDuration maps only Hours and
            // Minutes; any other unit gives a zero duration.
            DurationUnits = new List<DurationUnit>((DurationUnit[])Enum.GetValues(typeof(DurationUnit)));
            SelectedDurationValue = DurationValues.First();
            SelectedDurationUnit = DurationUnit.Minutes;

            SetLockedStateCommand = commandBuilder.Build(ExecuteSetLockedStateCommand);
            SetUnlockedStateCommand = commandBuilder.Build(ExecuteSetUnlockedStateCommand);
            StartingNowCommand = commandBuilder.Build(ExecuteStartingNowCommand);
            SpecificDurationCommand = commandBuilder.Build(ExecuteSpecificDurationCommand);
            SaveCommand = commandBuilder.Build(ExecuteSaveCommand);
            RemoveOverrideCommand = commandBuilder.Build(ExecuteRemoveOverrideCommand);
        }

        /// <summary>
        /// Only a strictly earlier EndDate is moved, to five minutes after the start: with
        /// StartDate 10:00 and EndDate 09:58, EndDate becomes 10:05. Equal times are left as they
        /// are.
        /// </summary>
        private void OnStartDateChanged()
        {
            if (EndDate < StartDate)
            {
                EndDate = StartDate.AddMinutes(5);
            }
        }

        public override async Task InitializeAsync(NavigationParameters? parameters)
        {
            try
            {
                await base.InitializeAsync(parameters);

                // With any other parameter type (or null) the form keeps its constructor defaults
                // and _door stays unset.
                if (parameters is OverrideDoorScheduleParameters pageParameters)
                {
                    _door = pageParameters.Door;
                    IsLocked = true;
                    IsStartingNow = false;
                    StartDate = DateTime.Now;
                    MinimumDate = DateTime.Now;
                    SelectedDurationUnit = DurationUnit.Minutes;
                    SelectedDurationValue = 5;
                    EndDate = StartDate + TimeSpan.FromMinutes(5);
                    MaximumDate = DateTime.Now + TimeSpan.FromDays(1000);

                    IAutoUnlockOverride? unlock = null;
                    if (_door != null)
                    {
                        // A failed lookup is logged and treated as no existing override, so the
                        // page stays usable with removal disabled.
                        try
                        {
                            unlock = await _door.GetAutoUnlockOverrideAsync();
                        }
                        catch (Exception e)
                        {
                            _logger.LogError(e, "Unable to retrieve AutoUnlockOverride for door {doorName} ({doorId})", _door.Name, _door.Id);
                        }
                    }

                    CanRemoveOverride = unlock != null;

                    if (CanRemoveOverride)
                    {
                        // The result is not awaited, so InitializeAsync can return before the
                        // existing override appears in the form.
                        _threadService.InvokeOnMainThreadAsync(() =>
                        {
                            IsLocked = !unlock!.IsUnlocking;
                            // EndDate is set before StartDate. OnStartDateChanged then compares
                            // the stored start against the stored end rather than against the
                            // five-minute default. The stored times are UTC and are shown in local
                            // time.
                            EndDate = unlock.End.ToLocalTime();
                            // The chained assignment sets MinimumDate first and then StartDate, so
                            // the picker cannot go earlier than the existing override's start.
                            StartDate = MinimumDate = unlock.Start.ToLocalTime();
                        }).FireAndForget();
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "An error has occurred while navigating to override door schedule");
            }
        }

        private void ExecuteSpecificDurationCommand()
        {
            IsStartingNow = false;
        }

        private void ExecuteStartingNowCommand()
        {
            IsStartingNow = true;
        }

        private void ExecuteSetUnlockedStateCommand()
        {
            IsLocked = false;
        }

        private void ExecuteSetLockedStateCommand()
        {
            IsLocked = true;
        }

        /// <summary>
        /// An async void command handler: everything after the null check sits in try/catch, so
        /// failures end in a log entry and a toast, not an unobserved exception.
        /// </summary>
        private async void ExecuteSaveCommand()
        {
            if (_door == null)
            {
                _logger.LogInformation("Cannot save override. Door is null");
                return;
            }

            try
            {
                bool isUnlocked = !IsLocked;

                DateTime startTime;
                DateTime endTime;

                // In relative mode the window starts at the moment of saving. For example, 2 Hours
                // at 14:00 gives 14:00 to 16:00 local, and the date pickers are ignored. Otherwise
                // the picked StartDate and EndDate are used unchanged.
                if (IsStartingNow)
                {
                    startTime = DateTime.Now;
                    endTime = startTime + GetRelativeDuration();
                }
                else
                {
                    startTime = StartDate;
                    endTime = EndDate;
                }

                // Times are converted to UTC, the counterpart of the ToLocalTime calls used when
                // InitializeAsync reads an override back.
                var autoUnlockOverride = new DoorEntity.AutoUnlockOverride()
                {
                    IsUnlocking = isUnlocked,
                    Start = startTime.ToUniversalTime(),
                    End = endTime.ToUniversalTime()
                };

                // Servers reporting a version below Globals.SecurityCenterVersion510 get
                // SetAutoUnlockOverrideAsync and others get AddAutoUnlockOverrideAsync. Either way
                // the change reaches the server through the UpdateAsync call that follows.
                if (_scClient.SecurityCenterVersion < Lantedor.Mobile.Client.Globals.SecurityCenterVersion510)
                {
                    await _door.SetAutoUnlockOverrideAsync(autoUnlockOverride);
                }
                else
                {
                    await _door.AddAutoUnlockOverrideAsync(autoUnlockOverride);
                }

                var response = await _scClient.UpdateAsync(_door);

                // The page closes only on an OK response. On any other response, or a null one,
                // the page stays open and an error toast is shown.
                if (response == null || response.StatusCode != HttpStatusCode.OK)
                {
                    _logger.LogInformation("Door update not accepted while saving schedule on door {doorName} ({doorId}), status {status}", _door.Name, _door.Id, response?.StatusCode);
                    _toastService.DisplayLongToast(ResourcesProvider.GetString("STR_ERROR_APPLY_CHANGES"));
                    return;
                }

                // The success log comes after navigation, so it is written only once GoBackAsync
                // completes. An exception thrown by GoBackAsync is handled by the catch below.
                await NavigationService.GoBackAsync(null, true);

                // The logged times are the local values, not the UTC ones sent in the override.
                var state = isUnlocked ? "Unlocked" : "Locked";
                _logger.LogInformation("Set door unlock override schedule. Door {doorName} ({doorId}) set to {state} from {startTime} to {endTime}", _door.Name, _door.Id, state, startTime, endTime);
            }
            catch (Exception e)
            {
                _logger.LogInformation(e, "Error while saving schedule on door {doorName} ({doorId})", _door?.Name, _door?.Id);
                _toastService.DisplayLongToast(ResourcesProvider.GetString("STR_ERROR_APPLY_CHANGES"));
            }
        }

        /// <summary>
        /// Converts the picker pair into a span, for example 45 with Minutes gives 00:45:00 and 3
        /// with Hours gives 03:00:00.
        /// </summary>
        private TimeSpan GetRelativeDuration()
        {
            switch (SelectedDurationUnit)
            {
                case DurationUnit.Hours:
                    return TimeSpan.FromHours(SelectedDurationValue);
                case DurationUnit.Minutes:
                    return TimeSpan.FromMinutes(SelectedDurationValue);
                default:
                    return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Follows the same pattern as Save: change the door locally, push it with UpdateAsync, go
        /// back only on OK, otherwise show the error toast.
        /// </summary>
        private async void ExecuteRemoveOverrideCommand()
        {
            if (_door == null)
            {
                _logger.LogInformation("Cannot remove override. Door is null");
                return;
            }

            try
            {
                // The deletion is sent to the server only by the UpdateAsync call below.
                await _door.DeleteAutoUnlockOverrideAsync();

                var response = await _scClient.UpdateAsync(_door);
                if (response != null && response.StatusCode == HttpStatusCode.OK)
                {
                    await NavigationService.GoBackAsync(null, true);
                }
                else
                {
                    _toastService.DisplayLongToast(ResourcesProvider.GetString("STR_ERROR_APPLY_CHANGES"));
                }
            }
            catch (Exception e)
            {
                _logger.LogInformation(e, "Error while removing schedule on door {doorName} ({doorId})", _door?.Name, _door?.Id);
                _toastService.DisplayLongToast(ResourcesProvider.GetString("STR_ERROR_APPLY_CHANGES"));
            }
        }
    }
}
