/*
 * Shared base for view models shown inside the call page. It must be initialised with
 * CallInfoParameters, which set CallInfo, and every change of CallInfo recomputes OtherSide from
 * the call's other party. Subclasses get the call service, a hang-up command and NavigateBackAsync
 * to leave the call screen.
 */
using System.Windows.Input;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Data.Models;
using Lantedor.Mobile.Sipelia.Pages.ViewModels.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Calls;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels
{
    public abstract class CallContentViewModel : ViewModelBase, ICallContentViewModel
    {
        private readonly INavigateOutOfCallService   _goBackFromCallService;
        private          CallInfo?                           _callInfo;
        private          ContactModel?                       _otherSide;

        protected ICallService CallService { get; private set; }
        public CallInfo? CallInfo
        {
            get => _callInfo;
            // The callback rebuilds OtherSide only when CallInfo actually changes, passing null
            // data when the new CallInfo is null.
            set => SetProperty(ref _callInfo, value, () => OtherSide = ContactModel.FromData(_callInfo?.OtherSide));
        }

        public ContactModel? OtherSide
        {
            get => _otherSide;
            set => SetProperty(ref _otherSide, value);
        }

        public ICommand HangUpCommand { get; private init; }

        public CallContentViewModel(
            ICallService callService,
            INavigateOutOfCallService   goBackFromCallService,
            ICommandBuilder             commandBuilder)
            : base(commandBuilder)
        {
            CallService = callService;
            _goBackFromCallService     = goBackFromCallService;
            HangUpCommand  = CreateCommandThatObserveAndChangeIsBusy(OnCommandHangUpExecuteAsync);
        }

        public override async Task InitializeAsync(NavigationParameters? parameters)
        {
            await base.InitializeAsync(parameters);

            // Any other parameter type, including null, is rejected, so CallInfo is only ever set
            // from a CallInfoParameters.
            if (parameters is not CallInfoParameters callInfoParameters)
            {
                throw new ArgumentException($"Expecting valid callContent parameter but received {parameters}");
            }

            CallInfo = callInfoParameters.CallInfo;
        }

        protected Task<INavigationResult> NavigateBackAsync()
            => _goBackFromCallService.NavigateOutOfCallAsync();
        /// <summary>
        /// Assumes InitializeAsync has already set CallInfo; the id is taken from it without a null
        /// check.
        /// </summary>
        private Task OnCommandHangUpExecuteAsync()
            => CallService.HangUpAsync(CallInfo!.Id);
    }
}
