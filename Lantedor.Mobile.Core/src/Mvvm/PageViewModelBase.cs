using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;

namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Base of the view models of pages: adds the navigation service, the page's appearing and
    /// disappearing, and whether the page may turn to landscape.
    /// </summary>
    public abstract class PageViewModelBase : ViewModelBase
    {
        protected PageViewModelBase(INavigationService navigationService, ICommandBuilder commandBuilder)
            : base(commandBuilder)
        {
            NavigationService = navigationService;
        }

        /// <summary>
        /// Navigation service of the page.
        /// </summary>
        protected INavigationService NavigationService { get; }

        /// <summary>
        /// True when the page may be shown in landscape; pages are portrait only by default.
        /// </summary>
        public virtual bool SupportsLandscape => false;

        /// <summary>
        /// Called each time the page appears.
        /// </summary>
        public virtual void OnAppearing()
        {
        }

        /// <summary>
        /// Called each time the page disappears.
        /// </summary>
        public virtual void OnDisappearing()
        {
        }
    }
}
