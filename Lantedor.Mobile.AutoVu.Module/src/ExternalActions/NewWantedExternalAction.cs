/*
 * Provides the hot action that opens the new wanted page. Its visibility requires both the license
 * plate management role feature and a specific user privilege. It is recomputed whenever role
 * features or identity claims change, and the handlers are detached when the action is disposed.
 * The display text is localized and the action stays enabled, so only IsVisible varies.
 */
using System.Threading.Tasks;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interface.Configuration;
using static Lantedor.Mobile.Interfaces.Pages;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Resources;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;

namespace Lantedor.Mobile.AutoVu.ExternalActions
{
    internal sealed class NewWantedExternalAction: ExternalModuleActionBase<HotActionsContext>
    {
        private readonly INavigationService _navigationService;
        private readonly IRoleFeatureService _roleFeatureService;
        private readonly IUserIdentityClaimsService _userIdentityClaimsService;

        public NewWantedExternalAction(
            INavigationService navigationService,
            IRoleFeatureService roleFeatureService,
            IUserIdentityClaimsService userIdentityClaimsService,
            ICommandBuilder commandBuilder)
            : base(commandBuilder)
        {
            _navigationService = navigationService;
            _roleFeatureService = roleFeatureService;
            _userIdentityClaimsService = userIdentityClaimsService;

            _roleFeatureService.RoleFeaturesChanged += OnFeatureAvailabilityChanged;
            _userIdentityClaimsService.ClaimsChanged += OnFeatureAvailabilityChanged;

            // Sets IsVisible once at construction; after that, the change events keep it up to
            // date.
            OnFeatureAvailabilityChanged(this, null);

            DisplayText = ResourcesProvider.GetString("STR_ADD_NEW_WANTED");
            IsEnable = true;
        }

        private void OnFeatureAvailabilityChanged(object sender, System.EventArgs e)
        {
            // Both conditions must hold, so losing either the feature or the privilege hides the
            // action.
            IsVisible = _roleFeatureService.IsEnabled(KnownFeatures.LicensePlateManagementId) &&
                        _userIdentityClaimsService.HasPrivilege("{ae37ad50-b1a9-11e2-9e96-0800200c9a66}");
        }

        protected override async Task ExecuteAsync(HotActionsContext context)
        {
            // Navigates by page id only; the hot actions context is not used.
            await _navigationService.NavigateAsync(NewWanted.Id);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Unsubscribing drops the services' references to this action, so it stops
                // reacting after disposal. base.Dispose runs in either case.
                _roleFeatureService.RoleFeaturesChanged -= OnFeatureAvailabilityChanged;
                _userIdentityClaimsService.ClaimsChanged -= OnFeatureAvailabilityChanged;
            }

            base.Dispose(isDisposing);
        }
    }
}
