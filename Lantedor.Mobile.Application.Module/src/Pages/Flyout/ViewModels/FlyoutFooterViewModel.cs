/*
 * Backs the flyout footer: a settings entry, a what's-new entry with a badge flag, and a set of
 * side-menu actions contributed by external modules. Both commands close the flyout before
 * starting their work. The badge flag is seeded from the awareness service and then follows its
 * change event. External actions arrive in batches through an event and are merged into a new set.
 * Destroy detaches from the action service and disposes it.
 */
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Application.Pages.Settings;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using NavigationType = Lantedor.Mobile.Core.Services.NavigationType;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.UI.ExternalModuleActions;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Lantedor.Mobile.Application.Pages.Flyout.ViewModels
{
	public sealed class FlyoutFooterViewModel : ViewModelBase
	{
		#region Fields

		private readonly INavigationService _navigationService;
		private readonly IExternalModuleActionService<SideMenuContext> _externalModuleActionService;
		private readonly IFlyoutPresenter _flyoutPresenter;
		private readonly INewFeatureAwarenessService _newFeatureAwarenessService;
		private bool _whatsNewBadgeAvailable;

		#endregion

		#region Properties

		public ICommand ShowSettingsCommandAsync { get; }

		public ICommand ShowNewFeaturesCommand { get; }

		/// <summary>
		/// The set is replaced, never mutated, so each merge assigns a new instance through
		/// SetProperty.
		/// </summary>
		public ISet<IExternalModuleActionItem> ExternalModuleActions
		{
			get => _externalModuleActions;
			set => SetProperty(ref _externalModuleActions, value);
		}

		public bool WhatsNewBadgeAvailable
		{
			get => _whatsNewBadgeAvailable;
			set => SetProperty(ref _whatsNewBadgeAvailable, value);
		}

		/// <summary>
		/// Starts empty so the first merge copies an empty set.
		/// </summary>
		private ISet<IExternalModuleActionItem> _externalModuleActions = new HashSet<IExternalModuleActionItem>();

		#endregion

		#region Constructor

		public FlyoutFooterViewModel(INavigationService navigationService,
			IExternalModuleActionService<SideMenuContext> externalModuleActionService,
			IFlyoutPresenter flyoutPresenter,
			INewFeatureAwarenessService newFeatureAwarenessService,
			ICommandBuilder commandBuilder) : base(commandBuilder)
		{
			_navigationService = navigationService;
			_externalModuleActionService = externalModuleActionService;
			_externalModuleActionService.ExternalModuleActionsInitOrAdded += OnExternalModuleActionsInitOrAdded;

			_flyoutPresenter = flyoutPresenter;
			_newFeatureAwarenessService = newFeatureAwarenessService;
			// The flag is read before the handler is attached, so the footer shows the current
			// state from the start.
			WhatsNewBadgeAvailable = _newFeatureAwarenessService.IsWhatsNewBadgeAvailable;
			_newFeatureAwarenessService.WhatsNewBadgeAvailabilityChanged += OnWhatsNewBadgeAvailabilityChanged;

			ShowSettingsCommandAsync = CreateCommandThatObserveAndChangeIsBusy(OnCommandShowSettingsExecuteAsync);
			ShowNewFeaturesCommand = CreateCommandThatObserveAndChangeIsBusy(OnShowNewFeaturesCommandExecuteAsync);
		}

		#endregion

		#region Methods

		private Task OnCommandShowSettingsExecuteAsync()
		{
			// Close flyout
			_flyoutPresenter.IsPresented = false;
			return _navigationService.NavigateAsync(Pages.GeneralSettings.Id, new GeneralSettingsParameters(), true, true, NavigationType.Relative);
		}

		private Task OnShowNewFeaturesCommandExecuteAsync()
		{
			// Close flyout
			_flyoutPresenter.IsPresented = false;
			return _newFeatureAwarenessService.ShowNewFeaturesAsync();
		}

		private void OnExternalModuleActionsInitOrAdded(object sender, IEnumerable<IExternalModuleAction<SideMenuContext>> newExternalModuleActions)
		{
			// An empty batch returns early, creating no new set and raising no property change.
			if (!newExternalModuleActions.Any())
			{
				return;
			}

			// We mask the implementation detail of the external modules service to the UI layer
			IEnumerable<IExternalModuleActionItem> addedItems = newExternalModuleActions.ConvertToExternalModuleActionItems(() => new SideMenuContext());
			// Existing and added items are copied into a new HashSet, so equal items collapse. For
			// example, 2 existing items plus 3 added, one equal to an existing item, give 4.
			ISet<IExternalModuleActionItem> newItems = new HashSet<IExternalModuleActionItem>(ExternalModuleActions);
			foreach (IExternalModuleActionItem action in addedItems)
			{
				newItems.Add(action);
			}

			ExternalModuleActions = newItems;
		}

		private void OnWhatsNewBadgeAvailabilityChanged(object sender, bool areNewFeaturesAvailable)
		{
			// Keeps the bound flag in step with the service after construction.
			WhatsNewBadgeAvailable = areNewFeaturesAvailable;
		}

		protected override void Destroy(bool destroying)
		{
			// The service is disposed here as well as detached, so this view model ends its
			// lifetime.
			if (_externalModuleActionService is not null)
			{
				_externalModuleActionService.ExternalModuleActionsInitOrAdded -= OnExternalModuleActionsInitOrAdded;
				_externalModuleActionService.Dispose();
			}
			base.Destroy(destroying);
		}

		#endregion
	}
}
