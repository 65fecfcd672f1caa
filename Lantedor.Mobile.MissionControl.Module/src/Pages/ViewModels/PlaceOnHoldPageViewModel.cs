/*
 * Lets the user choose an amount and a unit to put an incident on hold, converts the choice to
 * seconds and sends a hold command for the incident id received on navigation. The hold command
 * stays disabled until Value is positive. After the send the page navigates back; Cancel navigates
 * back without sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.MissionControl.Services.Api;
using Lantedor.Workspace.Data;
using Lantedor.Mobile.MissionControl.Pages.Views;
using Lantedor.Mobile.MissionControl.Models.Commands;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels
{
    public sealed class PlaceOnHoldPageViewModel : PageViewModelBase
    {
        private readonly IMCIncidentApiService _incidentApiService;
        private Guid _incidentId;
        private DurationUnit _selectedTimeUnit;
        private int _value;

        public DurationUnit SelectedTimeUnit { get => _selectedTimeUnit; set => SetProperty(ref _selectedTimeUnit, value); }
        public int Value { get => _value; set => SetProperty(ref _value, value); }
        public IActionCommand PlaceOnHoldCommand { get; }
        public IAsyncCommand CancelCommand { get; }
        public List<DurationUnit> TimeUnits { get; } = new() { DurationUnit.Minute, DurationUnit.Hour, DurationUnit.Day };
        /// <summary>
        /// Choices for Value run from 1 to 999 inclusive, because Range takes a start and a count.
        /// </summary>
        public List<int> PossibleValues { get; } = Enumerable.Range(1, 999).ToList();

        public PlaceOnHoldPageViewModel(INavigationService navigationService, IMCIncidentApiService incidentApiService, ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
        {
            _incidentApiService = incidentApiService;

            CancelCommand = commandBuilder.Build(async () =>
            {
                await navigationService.GoBackAsync();
            });

            // Can-execute is re-evaluated whenever Value changes; the work runs fire-and-forget,
            // so the command returns before the send and the navigation finish.
            PlaceOnHoldCommand = commandBuilder.ThatObservesProperty(() => Value)
                .Build(() => ExecutePlaceOnHoldCommand().FireAndForget(), () => Value > 0);
        }

        public override async Task OnNavigatedTo(NavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);

            // Other parameter types leave the previous incident id in place.
            if (parameters is not PlaceOnHoldParameters param)
                return;

            _incidentId = param.IncidentId;
        }

        private async Task ExecutePlaceOnHoldCommand()
        {
            // TimeSpan converts the amount by unit; for example, 2 hours gives 7200 and 999 days
            // gives 86,313,600, which fits in an int. A unit outside the three cases leaves 0.
            int delayInSeconds = 0;

            switch (SelectedTimeUnit)
            {
                case DurationUnit.Minute:
                    delayInSeconds = (int)TimeSpan.FromMinutes(Value).TotalSeconds;
                    break;
                case DurationUnit.Hour:
                    delayInSeconds = (int)TimeSpan.FromHours(Value).TotalSeconds;
                    break;
                case DurationUnit.Day:
                    delayInSeconds = (int)TimeSpan.FromDays(Value).TotalSeconds;
                    break;
                default:
                    break;
            }

            // Navigation back happens only after the send completes; if the send throws,
            // GoBackAsync is not reached.
            await _incidentApiService.SendIncidentCommand(new PlaceOnHoldCommand(_incidentId, delayInSeconds));

            await NavigationService.GoBackAsync();
        }
    }
}
