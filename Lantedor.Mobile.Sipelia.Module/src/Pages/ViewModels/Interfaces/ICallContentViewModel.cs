/*
 * View model for call content that adds a hang-up command to the navigation and lifecycle
 * contracts.
 */
using System.Windows.Input;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels.Interfaces
{
    public interface ICallContentViewModel : IViewModel, IDestructible, INavigatedAware, IInitializeAsync, IConfirmNavigation
    {
        ICommand HangUpCommand { get; }
    }
}
