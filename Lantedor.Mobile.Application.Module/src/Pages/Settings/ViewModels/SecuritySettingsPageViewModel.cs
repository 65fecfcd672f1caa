using System.ComponentModel;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Services.Biometrics;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.Settings.ViewModels;

/// <summary>
/// Automatic sign-in, biometrics and the automatic lock delay. A setting locked by policy
/// (its Enforced flag) is shown but cannot be changed.
/// </summary>
public sealed class SecuritySettingsPageViewModel : PageViewModelBase
{
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly IBiometricsPersistentSettings _biometricsPersistentSettings;
    private readonly IBiometricsEnforcementService _biometricsEnforcementService;
    private readonly ILogger _logger;
    private bool _enableUseBiometricsButton = true;

    public SecuritySettingsPageViewModel(
        INavigationService navigationService,
        IApplicationPersistentSettings applicationPersistentSettings,
        IBiometricsPersistentSettings biometricsPersistentSettings,
        IBiometricsEnforcementService biometricsEnforcementService,
        IEnvironmentService environmentService,
        ILogger<SecuritySettingsPageViewModel> logger,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _applicationPersistentSettings = applicationPersistentSettings;
        _biometricsPersistentSettings = biometricsPersistentSettings;
        _biometricsEnforcementService = biometricsEnforcementService;
        _logger = logger;
        Title = ResourcesProvider.GetString("STE_LABEL_SECURITY");

        // Automatic sign-in belongs to the Lantedor Mobile specific options, hidden with Horizon.
        IsAutoSignInAvailable = environmentService.IsHorizonEnvironmentActive() is false;
        BiometricsAvailable = biometricsEnforcementService.IsAvailable();

        _applicationPersistentSettings.PropertyChanged += OnSettingsChanged;
        _biometricsPersistentSettings.PropertyChanged += OnSettingsChanged;
    }

    public bool IsAutoSignInAvailable { get; }

    public bool BiometricsAvailable { get; }

    public bool IsAutoSignIn
    {
        get => _applicationPersistentSettings.IsAutoSignIn;
        set => _applicationPersistentSettings.IsAutoSignIn = value;
    }

    public bool IsAutoSignInEnforced => _applicationPersistentSettings.IsAutoSignInEnforced;

    /// <summary>
    /// Turning biometrics on first asks the user to authenticate; the setting is stored only when
    /// that succeeds. Turning it off is stored at once.
    /// </summary>
    public bool UseBiometrics
    {
        get => _biometricsPersistentSettings.UseBiometrics;
        set
        {
            if (value == _biometricsPersistentSettings.UseBiometrics)
            {
                return;
            }

            if (value is false)
            {
                _biometricsPersistentSettings.UseBiometrics = false;
                RaisePropertyChanged();
                return;
            }

            EnableBiometricsAsync().FireAndForget();
        }
    }

    public bool UseBiometricsEnforced => _biometricsPersistentSettings.UseBiometricsEnforced;

    /// <summary>
    /// False while the authentication prompt that turns biometrics on is shown.
    /// </summary>
    public bool EnableUseBiometricsButton
    {
        get => _enableUseBiometricsButton;
        private set => SetProperty(ref _enableUseBiometricsButton, value);
    }

    /// <summary>
    /// The delays the user can pick for the automatic lock, from immediately to one hour.
    /// </summary>
    public IList<TimeSpan> AutomaticLockValues { get; } = new List<TimeSpan>
    {
        TimeSpan.Zero,
        TimeSpan.FromSeconds(30),
        TimeSpan.FromMinutes(1),
        TimeSpan.FromMinutes(5),
        TimeSpan.FromMinutes(15),
        TimeSpan.FromMinutes(30),
        TimeSpan.FromHours(1),
    };

    public TimeSpan AutomaticLock
    {
        get => _biometricsPersistentSettings.AutomaticLock;
        set => _biometricsPersistentSettings.AutomaticLock = value;
    }

    public bool AutomaticLockEnforced => _biometricsPersistentSettings.AutomaticLockEnforced;

    /// <inheritdoc />
    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            _applicationPersistentSettings.PropertyChanged -= OnSettingsChanged;
            _biometricsPersistentSettings.PropertyChanged -= OnSettingsChanged;
        }

        base.Destroy(destroying);
    }

    private async Task EnableBiometricsAsync()
    {
        EnableUseBiometricsButton = false;
        try
        {
            var result = await _biometricsEnforcementService.AuthenticateAsync();
            if (result.Authenticated)
            {
                _biometricsPersistentSettings.UseBiometrics = true;
            }
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "An error has occurred while enabling biometrics");
        }
        finally
        {
            EnableUseBiometricsButton = true;
            // The switch shows the stored value again, on if authenticated, off otherwise.
            RaisePropertyChanged(nameof(UseBiometrics));
        }
    }

    /// <summary>
    /// A stored value or a policy lock changed elsewhere; the page shows it.
    /// </summary>
    private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
    {
        RaisePropertyChanged(nameof(IsAutoSignIn));
        RaisePropertyChanged(nameof(IsAutoSignInEnforced));
        RaisePropertyChanged(nameof(UseBiometrics));
        RaisePropertyChanged(nameof(UseBiometricsEnforced));
        RaisePropertyChanged(nameof(AutomaticLock));
        RaisePropertyChanged(nameof(AutomaticLockEnforced));
    }
}
