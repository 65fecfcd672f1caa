/*
 * Keeps the cardholder list's display options: viewing mode, access status filter and sort order.
 * At construction it seeds them from persistent settings for each feature flag that is on, and
 * from the class defaults for each flag that is off. ModifyOptions places a newly built options
 * page in a drawer, hands its view model an instance built from CurrentOptions, and then listens
 * to PropertyChanged on the view model's DisplayOptionsData. Each real change replaces
 * CurrentOptions, has disabled features forced back to defaults, is written to persistent settings
 * and is passed to the callback from the latest ModifyOptions call. Dispose detaches the listener
 * from the last page shown.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using CommunityToolkit.Diagnostics;
using Lantedor.Client;
using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Mobile.AccessControl.PersistentSettings;
using Lantedor.Mobile.AccessControl.Pages.AccessControl;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Windows.Controls;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.AccessControl.Services
{
    internal sealed class AccessControlDisplayOptionsService : IAccessControlDisplayOptionsService, IDisposable
    {
        internal const CollectionViewingMode DefaultCollectionViewingMode = CollectionViewingMode.List;
        /// <summary>
        /// Shows every access status; each use wraps it in a new CardholderAccessStatusFilter
        /// instead of handing out this shared instance.
        /// </summary>
        internal static CardholderAccessStatusFilter DefaultCardholderAccessStatusFilter { get; } = new CardholderAccessStatusFilter(true, true, true);
        internal const CardholderSortingOptions DefaultCardholderSortingOptions = CardholderSortingOptions.FirstNameAscending;

        private readonly IAccessControlPersistentSettings _accessControlPersistentSettings;
        /// <summary>
        /// The three flags are read once in the constructor, so a flag that changes later has no
        /// effect on this instance.
        /// </summary>
        private readonly bool _isTilesViewFeatureEnabled;
        private readonly bool _isFilterFeatureEnabled;
        private readonly bool _isSortFeatureEnabled;

        /// <summary>
        /// Replaced on each ModifyOptions call, so only the most recent caller is notified of
        /// changes.
        /// </summary>
        private Action<DisplayOptionsData> _onDisplayOptionsDataChangedCallback;
        internal IViewModel _pageViewModel;

        public DisplayOptionsData CurrentOptions { get; set; }

        /// <summary>
        /// Factory for the options view, defaulting to GenerateView. A replacement view's
        /// BindingContext must still be a CardholderDisplayOptionsPageViewModel, or the cast in
        /// ModifyOptions throws.
        /// </summary>
        internal Func<View> PageCreator { get; set; } = GenerateView;

        public AccessControlDisplayOptionsService(IFeatureFlagService featureFlagService, IAccessControlPersistentSettings accessControlPersistentSettings)
        {
            _accessControlPersistentSettings = accessControlPersistentSettings;

            _isTilesViewFeatureEnabled = featureFlagService.IsFlagEnabled(FeatureFlags.CardholdersTileView);
            _isFilterFeatureEnabled = featureFlagService.IsFlagEnabled(FeatureFlags.CardholdersFilter);
            _isSortFeatureEnabled = featureFlagService.IsFlagEnabled(FeatureFlags.CardholdersSort);

            CurrentOptions = CreateInitialDisplayOptions();
        }

        public async Task ModifyOptions(Action<DisplayOptionsData> onDisplayOptionsDataChangedCallback, IDrawerViewModel drawerToDisplayOptions)
        {
            // Guard.IsTrue throws when the tile-view flag is off, so this method works only with
            // that feature enabled.
            Guard.IsTrue(_isTilesViewFeatureEnabled);

            // Detaches from the page of an earlier call before _pageViewModel is overwritten;
            // otherwise the old page could still push changes here.
            UnsubscribeFromEvents();

            _onDisplayOptionsDataChangedCallback = onDisplayOptionsDataChangedCallback;

            View displayOptionsWidget = PageCreator.Invoke();
            drawerToDisplayOptions.SetContentDirectly(displayOptionsWidget);
            _pageViewModel = (CardholderDisplayOptionsPageViewModel)displayOptionsWidget.BindingContext;

            // The page receives a new DisplayOptionsData built from CurrentOptions rather than
            // CurrentOptions itself, so edits reach this service only through the PropertyChanged
            // handler.
            await _pageViewModel.InitializeAsync(new DisplayOptionsParameters(new DisplayOptionsData(CurrentOptions)));

            // Subscribing after initialization attaches to the data object the view model holds
            // once it is set up, and changes raised during initialization are not handled.
            SubscribeToEvents();
        }

        private static View GenerateView()
        {
            return new CardholderDisplayOptionsPage();
        }

        private void SubscribeToEvents()
        {
            if (_pageViewModel is CardholderDisplayOptionsPageViewModel displayOptionsPageViewModel)
            {
                displayOptionsPageViewModel.DisplayOptionsData.PropertyChanged += OnDisplayOptionsChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            if (_pageViewModel is CardholderDisplayOptionsPageViewModel displayOptionsPageViewModel)
            {
                displayOptionsPageViewModel.DisplayOptionsData.PropertyChanged -= OnDisplayOptionsChanged;
            }
        }

        private void OnDisplayOptionsChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is not DisplayOptionsData newOptions)
            {
                return;
            }

            // Skips notifications that leave the options equal to CurrentOptions, so they neither
            // save nor call back.
            if (CurrentOptions.Equals(newOptions))
            {
                return;
            }

            // Stores a separate instance built from the page's object, not the page's object
            // itself.
            CurrentOptions = new DisplayOptionsData(newOptions);
            // Disabled features are reset to defaults before saving, so a page edit to them is
            // never persisted or reported.
            if (!_isFilterFeatureEnabled)
            {
                CurrentOptions.CardholderAccessStatusFilter = new CardholderAccessStatusFilter(DefaultCardholderAccessStatusFilter);
            }
            if (!_isSortFeatureEnabled)
            {
                CurrentOptions.CardholderSortingOptions = CardholderSortingOptions.FirstNameAscending;
            }

            SaveToPersistentSettings(CurrentOptions);

            _onDisplayOptionsDataChangedCallback?.Invoke(CurrentOptions);
        }

        private DisplayOptionsData CreateInitialDisplayOptions() => new DisplayOptionsData(
            _isTilesViewFeatureEnabled
                ? _accessControlPersistentSettings.AccessControlPageViewingMode
                : DefaultCollectionViewingMode,
            _isFilterFeatureEnabled
                ? new CardholderAccessStatusFilter(
                    _accessControlPersistentSettings.AccessControlPageAccessStatusShowActive,
                    _accessControlPersistentSettings.AccessControlPageAccessStatusShowInactive,
                    _accessControlPersistentSettings.AccessControlPageAccessStatusShowExpired)
                : new CardholderAccessStatusFilter(DefaultCardholderAccessStatusFilter),
            _isSortFeatureEnabled
                ? _accessControlPersistentSettings.AccessControlPageSortingOptions
                : DefaultCardholderSortingOptions);

        /// <summary>
        /// Writes all five settings on every change, including the viewing mode. With the filter
        /// flag off, the three status flags are saved as all true.
        /// </summary>
        private void SaveToPersistentSettings(DisplayOptionsData dataToSave)
        {
            _accessControlPersistentSettings.AccessControlPageViewingMode = dataToSave.CollectionViewingMode;

            _accessControlPersistentSettings.AccessControlPageAccessStatusShowActive = dataToSave.CardholderAccessStatusFilter.ShowActive;
            _accessControlPersistentSettings.AccessControlPageAccessStatusShowInactive = dataToSave.CardholderAccessStatusFilter.ShowInactive;
            _accessControlPersistentSettings.AccessControlPageAccessStatusShowExpired = dataToSave.CardholderAccessStatusFilter.ShowExpired;

            _accessControlPersistentSettings.AccessControlPageSortingOptions = dataToSave.CardholderSortingOptions;
        }

        public void Dispose()
        {
            // Must run before _pageViewModel is cleared, because UnsubscribeFromEvents finds the
            // view model through that field.
            UnsubscribeFromEvents();
            _pageViewModel = null;
        }
    }
}
