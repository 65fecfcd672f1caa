/*
 * Dual video view model: toggles the local camera, refreshes all call videos from a CallInfo, and
 * reports whether it has been destroyed.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Sipelia.Data.Domain;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels.Interfaces
{
    public interface IDualVideoControlViewModel : IViewModel, IDestructible, INavigatedAware, IInitializeAsync, IConfirmNavigation
    {
        bool IsDestroyed { get; }
        void ShowLocalCamera(bool shouldShow);
        void UpdateAllVideosInCall(CallInfo callInfo);
    }
}
