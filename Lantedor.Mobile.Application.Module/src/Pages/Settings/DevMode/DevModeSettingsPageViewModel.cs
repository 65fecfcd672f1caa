using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Lantedor.Mobile.Application.Pages.Settings.DevMode.ViewModels;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.ValueProviderOverriders;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Application.Pages.Settings.DevMode
{
    /// <summary>
    /// This class describes the View model which meant for the UWP's setting page (Simple values to change, mostly for debugging purpose)
    /// Due to its generic nature, It's advised to not use this view model for something else than <see cref="DevModePage"/>.
    /// </summary>
    /// <seealso cref="Lantedor.Mobile.Core.Mvvm.PageViewModelBase" />
    public sealed class DevModeSettingsPageViewModel<TDevModeSettingsSource, TDevModeSettingsOverrider> : PageViewModelBase, IDevModePageViewModel
        where TDevModeSettingsSource : IDevModeSettingsSource
        where TDevModeSettingsOverrider : IValueProviderOverrider
    {
        /// <summary>
        /// The settings source supplies the rows and defaults; the overrider stores whatever the
        /// user changes, so the two are kept separate.
        /// </summary>
        private readonly TDevModeSettingsSource _devModeSettingsSource;
        private readonly TDevModeSettingsOverrider _devModeSettingsOverrider;

        /// <summary>
        /// Gets the reset all to default command.
        /// </summary>
        /// <value>The reset all to default command.</value>
        public ICommand ResetAllToDefaultCommand { get; }

        /// <summary>
        /// Gets the dev setting items.
        /// </summary>
        /// <value>The dev setting items.</value>
        public ObservableRangeCollection<DevSettingItem> DevSettingItems { get; } = new ObservableRangeCollection<DevSettingItem>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DevModeSettingsPageViewModel{TDevModeSettingsSource, TDevModeSettingsOverrider}"/> class.
        /// </summary>
        /// <param name="devModeTitle">The dev mode title.</param>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="devModeSettingsSource">The dev mode settings source.</param>
        /// <param name="devModeSettingsOverrider">The dev mode settings overrider.</param>
        /// <param name="commandBuilder">The command builder.</param>
        public DevModeSettingsPageViewModel(string devModeTitle, INavigationService navigationService, TDevModeSettingsSource devModeSettingsSource, TDevModeSettingsOverrider devModeSettingsOverrider, ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
        {
            _devModeSettingsSource = devModeSettingsSource;
            _devModeSettingsOverrider = devModeSettingsOverrider;

            // Reset runs through the busy-observing command, so the page shows as busy while
            // overrides are cleared.
            ResetAllToDefaultCommand = CreateCommandThatObserveAndChangeIsBusy(ResetData)!;

            Title = devModeTitle;
        }

        /// <summary>
        /// Called by the base page model to initialize asynchronously logic for the view-model associated with the page.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The task representing the asynchronous operation.</returns>
        public override async Task InitializeAsync(NavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);
            // The base initialization runs first, then rows are built once per instance.
            LoadData();
        }

        /// <summary>
        /// Can be override by derived class to implement custom destroying logic.
        /// </summary>
        /// <param name="destroying">if set to <c>true</c> [destroying].</param>
        protected override void Destroy(bool destroying)
        {
            // Items are only disposed on a real destroy; each item's callback holds the overrider,
            // so dropping it stops late edits being written after the page is gone.
            if (destroying)
            {
                foreach (var item in DevSettingItems)
                {
                    item.Dispose();
                }

                DevSettingItems.Clear();
            }

            base.Destroy(destroying);
        }

        /// <summary>
        /// Builds one row per setting, sorted by name, showing the overridden value when one exists
        /// and the default otherwise.
        /// </summary>
        private void LoadData()
        {
            // Hack to prevent having the same items everytime you open the expander.
            if (DevSettingItems.Any())
            {
                // A second initialization on the same instance returns here, so rows are never
                // duplicated; an empty source means rows are rebuilt on every call.
                return;
            }

            // Deduplication depends on how DevSettingItem compares; with reference equality every
            // new item is kept.
            var devSettingItems = new HashSet<DevSettingItem>();

            foreach (var settingFromSource in _devModeSettingsSource.GetSettings().OrderBy(settingFromSource => settingFromSource.Name))
            {
                var value = _devModeSettingsOverrider.TryGetOverridenValue(settingFromSource.ValueType, settingFromSource.Name, out var overridenValue)
                    ? overridenValue
                    : settingFromSource.DefaultValueAsObject;

                // Each row's callback captures its own setting, so an edit is written back under
                // that setting's type and name.
                devSettingItems.Add(new DevSettingItem(settingFromSource, value, newSettingValue =>
                {
                    _devModeSettingsOverrider.OverrideValueFor(settingFromSource.ValueType, settingFromSource.Name, newSettingValue);
                }));
            }

            // Added in one range call so the view gets a single change notification instead of one
            // per row.
            DevSettingItems.AddRange(devSettingItems);
        }

        /// <summary>
        /// Clears stored overrides first, then shows the defaults; the rows are reset without going
        /// through Value, so the overrider is not called again.
        /// </summary>
        private void ResetData()
        {
            _devModeSettingsOverrider.ClearOverridenValues();

            foreach (var devSettingItem in DevSettingItems)
            {
                devSettingItem.RestoreDefaultValue();
            }
        }

        #region Implementation of IDevModePageViewModel
        /// <summary>
        /// Explicit implementation maps the interface title onto the base Title, so both always
        /// hold the same text.
        /// </summary>
        string IDevModePageViewModel.Title { get => Title; set => Title = value; }
        #endregion
    }
}
