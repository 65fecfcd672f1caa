/*
 * Shows the Advanced settings page as a thin layer over three persistent-settings objects. Most
 * properties read and write those objects directly. Each object's PropertyChanged is relayed under
 * the same name, which is how bindings learn of changes. The relay also pushes certificate-trust
 * and redirection changes to the security center client, unless the matching Enforced flag is set.
 * Commands navigate to the diagnostics, network-test or dev-mode pages, or clear saved preferences
 * and dev-mode settings. The handlers attached in the constructor are detached in Destroy(true).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Resources;

namespace Lantedor.Mobile.Application.Pages.Settings.ViewModels;

internal class AdvancedSettingsPageViewModel : PageViewModelBase
{
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly IGeneralPersistentSettings _generalPersistentSettings;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly ILogonPersistentSettings _logonPersistentSettings;
    private readonly IDevModeService _devModeService;
    private readonly IToastMessageService _toastMessageService;
    private readonly IPreferencesService _preferencesService;
    /// <summary>
    /// These are the option lists offered for the two numeric settings. Both are filled once in the
    /// constructor.
    /// </summary>
    private List<int> _maxCamerasPerPageValues;
    private List<int> _loginHistoryCountValues;

    /// <summary>
    /// The setter raises no notification itself. The view refreshes only when the settings object
    /// reports the change and OnSettingsPropertyChanged relays it.
    /// </summary>
    public bool AllowTrustedRootCertificatesOnly
    {
        get => _logonPersistentSettings.AllowTrustedRootCertificatesOnly;
        set => _logonPersistentSettings.AllowTrustedRootCertificatesOnly = value;
    }

    public bool AllowTrustedRootCertificatesOnlyEnforced
    {
        get => _logonPersistentSettings.AllowTrustedRootCertificatesOnlyEnforced;
        set => _logonPersistentSettings.AllowTrustedRootCertificatesOnlyEnforced = value;
    }

    public bool PreventRedirection
    {
        get => _logonPersistentSettings.PreventRedirection;
        set => _logonPersistentSettings.PreventRedirection = value;
    }

    public bool PreventRedirectionEnforced
    {
        get => _logonPersistentSettings.PreventRedirectionEnforced;
        set => _logonPersistentSettings.PreventRedirectionEnforced = value;
    }

    /// <summary>
    /// This is set once from the Dev environment check and is init-only, so it never raises a
    /// change notification.
    /// </summary>
    public bool IsDevModeVisible { get; private init; }

    public bool MaxCamerasPerPageEnforced
    {
        get => _generalPersistentSettings.MaxCamerasPerPageEnforced;
        set => _generalPersistentSettings.MaxCamerasPerPageEnforced = value;
    }

    /// <summary>
    /// Nothing here limits the value to MaxCamerasPerPageValues; whatever int arrives is written to
    /// the settings object.
    /// </summary>
    public int MaxCamerasPerPage
    {
        get => _generalPersistentSettings.MaxCamerasPerPage;
        set => _generalPersistentSettings.MaxCamerasPerPage = value;
    }

    public List<int> MaxCamerasPerPageValues
    {
        get => _maxCamerasPerPageValues;
        set => SetProperty(ref _maxCamerasPerPageValues, value);
    }

    public int LoginHistoryCount
    {
        get => _applicationPersistentSettings.LoginHistoryCount;
        set => _applicationPersistentSettings.LoginHistoryCount = value;
    }

    public List<int> LoginHistoryCountValues
    {
        get => _loginHistoryCountValues;
        set => SetProperty(ref _loginHistoryCountValues, value);
    }

    public bool AreaViewSkipDrawerForCameras
    {
        get => _generalPersistentSettings.AreaViewSkipDrawerForCameras;
        set => _generalPersistentSettings.AreaViewSkipDrawerForCameras = value;
    }

    public IActionCommand ShowLastDiagnosticsCommand { get; }

    public IActionCommand TestNetworkCommand { get; }

    public IActionCommand ClearSavedSettingsCommand { get; }

    public IActionCommand ShowDevModeCommand { get; }

    public AdvancedSettingsPageViewModel(
        INavigationService navigationService,
        IWorkspaceSecurityCenterClient scClient,
        IGeneralPersistentSettings generalPersistentSettings,
        IApplicationPersistentSettings applicationPersistentSettings,
        ILogonPersistentSettings logonPersistentSettings,
        IDevModeService devModeService,
        IToastMessageService toastMessageService,
        IEnvironmentService environmentService,
        IPreferencesService preferencesService,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _workspaceSecurityCenterClient = scClient;
        _generalPersistentSettings = generalPersistentSettings;
        _applicationPersistentSettings = applicationPersistentSettings;
        _logonPersistentSettings = logonPersistentSettings;

        _devModeService = devModeService;
        _toastMessageService = toastMessageService;

        Title = ResourcesProvider.GetString("Str_Advanced");

        // Enumerable.Range takes a start and a count, so these lists hold 1 through 8 and 1
        // through 50 inclusive.
        MaxCamerasPerPageValues = Enumerable.Range(1, 8).ToList();
        LoginHistoryCountValues = Enumerable.Range(1, 50).ToList();

        ShowLastDiagnosticsCommand = commandBuilder.Build(OnShowLastDiagnosticsCommand);
        TestNetworkCommand = commandBuilder.Build(OnTestNetworkCommand);
        ClearSavedSettingsCommand = commandBuilder.Build(OnClearSavedSettingsCommand);
        ShowDevModeCommand = commandBuilder.Build(OnShowDevModeCommand);

        // While subscribed, each settings object holds a reference to this view model. Destroy
        // removes the same three handlers.
        _generalPersistentSettings.PropertyChanged += OnSettingsPropertyChanged;
        _applicationPersistentSettings.PropertyChanged += OnSettingsPropertyChanged;
        _logonPersistentSettings.PropertyChanged += OnSettingsPropertyChanged;

        IsDevModeVisible = environmentService.IsActive(CoreEnvironment.Dev);
        _preferencesService = preferencesService;
    }

    private void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs args)
    {
        // The name is relayed unchanged. A binding refreshes only when a property here has exactly
        // the same name as the setting that changed.
        RaisePropertyChanged(args.PropertyName);

        // At most one branch runs per event. For example, if AllowTrustedRootCertificatesOnly
        // becomes true while its Enforced flag is false, the client's AcceptOnlyDnsNameServer
        // becomes true. If Enforced is true, the client is left untouched.
        if (args.PropertyName == nameof(AllowTrustedRootCertificatesOnly) &&
            !AllowTrustedRootCertificatesOnlyEnforced)
        {
            _workspaceSecurityCenterClient.AcceptOnlyDnsNameServer = AllowTrustedRootCertificatesOnly;
        }
        else if (args.PropertyName == nameof(PreventRedirection) &&
                 !PreventRedirectionEnforced)
        {
            _workspaceSecurityCenterClient.PreventRedirection = PreventRedirection;
        }
    }

    private void OnShowLastDiagnosticsCommand()
    {
        // The returned task is not awaited, so the action returns while navigation is still
        // running. The other navigation commands work the same way.
        NavigationService.NavigateAsync(Pages.MainDiagnosticsPage.Id);
    }

    private void OnTestNetworkCommand()
    {
        NavigationService.NavigateAsync(Pages.TestNetwork.Id);
    }

    private void OnClearSavedSettingsCommand()
    {
        // Preferences are cleared first, then dev-mode settings. The null-conditional call skips
        // the dev-mode step when no service was injected, and the toast is shown last.
        _preferencesService.Clear();
        _devModeService?.ClearDevModeSettings(true);

        _toastMessageService.DisplayShortToast(ResourcesProvider.GetString("STE_LABEL_SAVED_SETTINGS_CONFIRMATION"));
    }

    private void OnShowDevModeCommand()
    {
        NavigationService.NavigateAsync(Pages.DevMode.Id);
    }

    protected override void Destroy(bool destroying)
    {
        try
        {
            // Handlers are detached only when destroying is true. The finally block makes
            // base.Destroy run even if detaching throws.
            if (destroying)
            {
                _generalPersistentSettings.PropertyChanged -= OnSettingsPropertyChanged;
                _applicationPersistentSettings.PropertyChanged -= OnSettingsPropertyChanged;
                _logonPersistentSettings.PropertyChanged -= OnSettingsPropertyChanged;
            }
        }
        finally
        {
            base.Destroy(destroying);
        }
    }
}
