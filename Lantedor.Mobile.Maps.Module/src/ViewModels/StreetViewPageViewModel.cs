/*
 * Holds the geographic location shown by the street view page and raises a change notification
 * through SetProperty when it is set. InitializeAsync runs the base initialization first, then
 * copies the location from the navigation parameters.
 */
using System.Threading.Tasks;

using Lantedor.Client;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Maps.Pages;

namespace Lantedor.Mobile.Maps.ViewModels
{
    public sealed class StreetViewPageViewModel : PageViewModelBase
    {
        private GeoCoordinate _location;
        public GeoCoordinate Location { get => _location;
            set => SetProperty(ref _location, value); }

        /// <inheritdoc />
        public StreetViewPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder)
            : base(navigationService, commandBuilder)
        {

        }

        public override async Task InitializeAsync(NavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);
            // Any other parameter type leaves Location at its current value.
            if (parameters is StreetViewParameters pageParameters)
            {
                Location = pageParameters.Location;
            }
        }
    }
}
