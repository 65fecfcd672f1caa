using System.Collections.Generic;

using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;

namespace Lantedor.Mobile.Application.Pages.Settings.DevMode.ViewModels
{
    /// <summary>
    /// Holds the list of dev mode pages shown on the main dev mode screen.
    /// </summary>
    internal sealed class DevModeMainPageViewModel : PageViewModelBase
    {
        private IEnumerable<IDevModePageViewModel> _devModePageViewModels;

        /// <summary>
        /// Gets the dev mode page view models.
        /// </summary>
        /// <value>The dev mode page view models.</value>
        public IEnumerable<IDevModePageViewModel> DevModePageViewModels
        {
            get => _devModePageViewModels;
            // Raises change notification so a replaced list is picked up by the view.
            set => SetProperty(ref _devModePageViewModels, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevModeMainPageViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="devModePageViewModels">The dev mode page view models.</param>
        /// <param name="commandBuilder">The command builder.</param>
        public DevModeMainPageViewModel(
            INavigationService navigationService,
            IEnumerable<IDevModePageViewModel> devModePageViewModels, ICommandBuilder commandBuilder)
            : base(navigationService, commandBuilder)
        {
            // Fixed title, set here rather than passed in like the child pages.
            Title = "Dev Mode";

            // Assigned to the field directly, so no change notification is raised during
            // construction.
            _devModePageViewModels = devModePageViewModels;
        }
    }
}
