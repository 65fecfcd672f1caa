using System.ComponentModel;
using Lantedor.Mobile.Application.Converters;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Application.Services.Biometrics;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Resources;
using Lantedor.Workspace;
using Lantedor.Workspace.Pages;
using Microsoft.Extensions.Logging;
using EnumExtensions = Lantedor.Client.Extensions.EnumExtensions;

namespace Lantedor.Mobile.Application.Pages.Settings.ViewModels;

/// <summary>
/// View model class for general settings page.
/// </summary>
public class GeneralSettingsPageViewModel : PageViewModelBase
{
    private readonly IShareLocationService _shareLocationService;
    private readonly INotificationService _notificationService;
    private readonly IPageDialogService _pageDialogService;
    private readonly IValueSelectionService _valueSelectionService;
    private readonly IGeneralPersistentSettings _generalPersistentSettings;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly IBrowserService _browserService;
    private readonly IUnsupportedOSVersionService _unsupportedOSVersionService;
    private readonly ICultureService _cultureService;
    private readonly AppLifeCycleEvent _appLifeCycleEvent;
    private readonly List<HomePage> _homePages;
    private readonly INewFeatureAwarenessService _newFeatureAwarenessService;
    private readonly ILogger _logger;

    internal const string HelpURI = "https://downloads.vendor.example/products/Mobile/5.3.0.0/EN.Getting%20Started%20Guide.pdf";

    /// <summary>
    /// Names raised again whenever any general persistent setting changes. Each entry must match a
    /// property name on this class, which nameof guarantees, so bindings refresh both a value and
    /// its enforced lock.
    /// </summary>
    internal static ISet<string> GeneralSettingsToUpdate = new HashSet<string>()
    {
        nameof(AllowCellularDataEnforced),
        nameof(AllowCellularData),
        nameof(IsLantedorImprovementProgramEnforced),
        nameof(IsLantedorImprovementProgram),
        nameof(DistanceUnitEnforced),
        nameof(DistanceUnit),
    };

    /// <summary>
    /// Names raised again whenever any application persistent setting changes. A new
    /// application-backed property has to be added here, or its binding goes stale.
    /// </summary>
    internal static ISet<string> ApplicationSettingsToUpdate = new HashSet<string>()
    {
        nameof(HomePageEnforced),
        nameof(HomePage),
        nameof(CultureEnforced),
        nameof(Culture),
        nameof(ShareLocationToSecurityCenterEnabledEnforced),
        nameof(ShareLocationToSecurityCenterEnabled),
    };

    private bool _offline;
    private bool _notificationsEnabled;
    private bool _isWhatsNewCellVisible;
    private bool _isUnsupportedVersionBannerVisible;
    private string _unsupportedOsVersionMessage;

    /// <summary>
    /// Command that will take the user to the about page
    /// </summary>
    public IActionCommand ShowAboutCommand { get; }

    /// <summary>
    /// Command that will take the user to the notification settings page
    /// </summary>
    public IActionCommand ShowNotificationSettingsCommand { get; }

    /// <summary>
    /// Command that will take the user to the advanced settings page
    /// </summary>
    public IActionCommand ShowAdvancedSettingsCommand { get; }

    /// <summary>
    /// Command that will take the user to the security settings page
    /// </summary>
    public IActionCommand ShowSecuritySettingsCommand { get; }

    /// <summary>
    /// Command that will close the settings page
    /// </summary>
    public IActionCommand DoneCommand { get; }

    /// <summary>
    /// Command that will change the app language
    /// </summary>
    public IActionCommand SelectLanguageCommand { get; }

    /// <summary>
    /// Command that will change the distance unit
    /// </summary>
    public IActionCommand SelectDistanceUnitCommand { get; }

    /// <summary>
    /// Command that will change the home page
    /// </summary>
    public IActionCommand SelectHomePageCommand { get; }

    /// <summary>
    /// Command that will open the user feedback page.
    /// </summary>
    public IActionCommand SendFeedbackCommand { get; }

    /// <summary>
    /// Command that will navigate to the help page.
    /// </summary>
    public IActionCommand HelpCommand { get; }

    /// <summary>
    /// Command that will navigate to the support page.
    /// </summary>
    public IActionCommand SupportCommand { get; }

    /// <summary>
    /// Command that will take the user to the Lantedor improvement program settings page
    /// </summary>
    public IActionCommand ImprovementProgramCommand { get; }

    /// <summary>
    /// Command that displays the What's new page.
    /// </summary>
    public IAsyncCommand ShowWhatsNewSettingsCommand { get; }

    /// <summary>
    /// Command that shows the unsupported version popup.
    /// </summary>
    public IAsyncCommand ShowUnsupportedVersionPopupCommand { get; }

    /// <summary>
    /// Indicates whether culture can be changed or not
    /// </summary>
    public bool CultureEnforced
    {
        get => _applicationPersistentSettings.CultureEnforced;
        set => _applicationPersistentSettings.CultureEnforced = value;
    }

    /// <summary>
    /// Gets or sets current culture for language
    /// </summary>
    public Language Culture
    {
        get => _applicationPersistentSettings.Culture;
        set => _applicationPersistentSettings.Culture = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance can use mobile plan.
    /// </summary>
    public bool AllowCellularData
    {
        get => _generalPersistentSettings.AllowCellularData;
        set => _generalPersistentSettings.AllowCellularData = value;
    }

    /// <summary>
    /// Indicates whether mobile plan can be changed or not
    /// </summary>
    public bool AllowCellularDataEnforced
    {
        get => _generalPersistentSettings.AllowCellularDataEnforced;
        set => _generalPersistentSettings.AllowCellularDataEnforced = value;
    }

    /// <summary>
    /// Indicates whether distance unit can be changed or not
    /// </summary>
    public bool DistanceUnitEnforced
    {
        get => _generalPersistentSettings.DistanceUnitEnforced;
        set => _generalPersistentSettings.DistanceUnitEnforced = value;
    }

    /// <summary>
    /// Selected distance unit
    /// </summary>
    public DistanceUnits DistanceUnit
    {
        get => _generalPersistentSettings.DistanceUnit;
        set => _generalPersistentSettings.DistanceUnit = value;
    }

    /// <summary>
    /// Selected home page among the available home pages from workspace
    /// </summary>
    public HomePage HomePage
    {
        // Returns null when the stored id matches no entry in _homePages, for example after the
        // available pages change; callers such as the home page picker use ?. for that reason.
        get => _homePages?.FirstOrDefault(i => i.Id == _applicationPersistentSettings.HomePage);
        set
        {
            // While offline the setter ignores the assignment, so the stored home page stays
            // unchanged even if a binding pushes a new value.
            if (Offline is false)
            {
                // An empty id falls back to the tiles page id, so the stored value is never
                // Guid.Empty. A null value throws here; the picker can produce null when no title
                // matches, and the exception is caught and logged by the command handler.
                _applicationPersistentSettings.HomePage = value.Id != Guid.Empty
                    ? value.Id
                    : new Guid(Interfaces.Pages.Tiles.Id);
            }
        }
    }

    /// <summary>
    /// Indicates whether we can change the home page.
    /// </summary>
    public bool HomePageEnforced
    {
        get => _applicationPersistentSettings.HomePageEnforced;
        set => _applicationPersistentSettings.HomePageEnforced = value;
    }

    /// <summary>
    /// Gets or Sets the Lantedor Improvement Program option
    /// </summary>
    public bool IsLantedorImprovementProgram
    {
        get => _applicationPersistentSettings.IsLantedorImprovementProgram;
        set => _applicationPersistentSettings.IsLantedorImprovementProgram = value;
    }

    /// <summary>
    /// Gets or Sets the Lantedor Improvement Program policy enforcement option
    /// </summary>
    public bool IsLantedorImprovementProgramEnforced
    {
        get => _applicationPersistentSettings.IsLantedorImprovementProgramEnforced;
        set => _applicationPersistentSettings.IsLantedorImprovementProgramEnforced = value;
    }

    /// <summary>
    /// Is the device offline mode
    /// </summary>
    public bool Offline
    {
        get => _offline;
        set => SetProperty(ref _offline, value);
    }

    /// <summary>
    /// Indicates whether the share of the location with Security Center can be changed or not.
    /// </summary>
    public bool ShareLocationToSecurityCenterEnabledEnforced
    {
        get => _applicationPersistentSettings.ShareLocationToSecurityCenterEnabledEnforced;
        set => _applicationPersistentSettings.ShareLocationToSecurityCenterEnabledEnforced = value;
    }

    /// <summary>
    /// Gets or sets whether the share of the location with Security Center is enabled.
    /// </summary>
    public bool ShareLocationToSecurityCenterEnabled
    {
        get => _applicationPersistentSettings.ShareLocationToSecurityCenterEnabled;
        set => _applicationPersistentSettings.ShareLocationToSecurityCenterEnabled = value;
    }

    /// <summary>
    /// Will request to enable or disable notifications when setting the value.
    /// But the value will be updated only after the result from the request.
    /// </summary>
    public bool NotificationsEnabled
    {
        get => _notificationsEnabled;
        set
        {
            // The field is set first so the toggle moves at once. The continuation below then
            // overwrites it with the state the service actually reports, so a refused or failed
            // request makes the toggle snap back.
            SetProperty(ref _notificationsEnabled, value);

            // The request is only sent when the wanted value differs from the service state, so
            // reloading the real state in LoadData does not start a new request.
            if (_notificationService.ArePushNotificationsEnabled != _notificationsEnabled)
            {
                // Fire-and-forget: the setter returns before the request finishes. The
                // continuation can run on a thread pool thread, and any exception is only logged.
                _notificationService.EnableNotificationsAsync(_notificationsEnabled)
                    .ContinueWith(t => SetProperty(ref _notificationsEnabled, _notificationService.ArePushNotificationsEnabled))
                    .OnException(exception => _logger.LogError(exception, "Unable to enable notifications"))
                    .FireAndForget();
            }
        }
    }

    /// <summary>
    /// Indicates whether the what's new cell should be visible.
    /// </summary>
    public bool IsWhatsNewCellVisible
    {
        get => _isWhatsNewCellVisible;
        set => SetProperty(ref _isWhatsNewCellVisible, value);
    }

    /// <summary>
    /// Indicates whether the unsupported OS version banner should be visible.
    /// </summary>
    public bool IsUnsupportedVersionBannerVisible
    {
        get => _isUnsupportedVersionBannerVisible;
        set => SetProperty(ref _isUnsupportedVersionBannerVisible, value);
    }

    /// <summary>
    /// Message displayed in the unsupported OS version banner.
    /// </summary>
    public string UnsupportedOSVersionMessage
    {
        get => _unsupportedOsVersionMessage;
        set => SetProperty(ref _unsupportedOsVersionMessage, value);
    }

    /// <summary>
    /// Indicates whether the unsupported os version date is passed or not.
    /// </summary>
    public bool IsUnsupportedDatePassed => _unsupportedOSVersionService.IsOSVersionUnsupported;

    /// <summary>
    /// If <see langword="true" />, Lantedor Mobile specific options are available in the app settings.
    /// Otherwise, they should be hidden.
    /// </summary>
    public bool AreLantedorMobileSpecificOptionsAvailable { get; }

    /// <summary>
    /// Indicates if we should show the security options page.
    /// </summary>
    public bool ShouldShowSecurityOptions { get; }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="navigationService">Navigation service implementation</param>
    /// <param name="userIdentityClaimsService">User identity claims service</param>
    /// <param name="valueSelectionService">Service that allows to show a dialog with different selectable values</param>
    /// <param name="shareLocationService">Share location service.</param>
    /// <param name="notificationService">Notification service</param>
    /// <param name="workspace">Mobile workspace</param>
    /// <param name="pageDialogService">Service that allows to show different dialogs</param>
    /// <param name="generalPersistentSettings">Persistent storage for general settings</param>
    /// <param name="applicationPersistentSettings">Persistent storage for application settings</param>
    /// <param name="browserService">Service allowing to open different links on the web.</param>
    /// <param name="unsupportedOSVersionService">Service that will check if the current OS is supported.</param>
    /// <param name="appLifeCycleEvent">Event that is triggered by this system</param>
    /// <param name="newFeatureAwarenessService">Feature used to display the What's new page.</param>
    /// <param name="cultureService">The culture service.</param>
    /// <param name="logger">The logger.</param>
    /// <param name="commandBuilder">Command builder.</param>
    /// <param name="environmentService">Environment service used to determine configured SDK environment.</param>
    /// <param name="biometricsEnforcementService">Service that provides information about biometrics configuration.</param>
    public GeneralSettingsPageViewModel(
        INavigationService navigationService,
        IUserIdentityClaimsService userIdentityClaimsService,
        IValueSelectionService valueSelectionService,
        IShareLocationService shareLocationService,
        INotificationService notificationService,
        IWorkspace workspace,
        IPageDialogService pageDialogService,
        IGeneralPersistentSettings generalPersistentSettings,
        IApplicationPersistentSettings applicationPersistentSettings,
        IBrowserService browserService,
        IUnsupportedOSVersionService unsupportedOSVersionService,
        AppLifeCycleEvent appLifeCycleEvent,
        INewFeatureAwarenessService newFeatureAwarenessService,
        ICultureService cultureService,
        ILogger<GeneralSettingsPageViewModel> logger,
        ICommandBuilder commandBuilder,
        IEnvironmentService environmentService,
        IBiometricsEnforcementService biometricsEnforcementService)
        : base(navigationService, commandBuilder)
    {
        _notificationService = notificationService;
        _pageDialogService = pageDialogService;
        _shareLocationService = shareLocationService;
        _valueSelectionService = valueSelectionService;
        _generalPersistentSettings = generalPersistentSettings;
        _applicationPersistentSettings = applicationPersistentSettings;
        _browserService = browserService;
        _unsupportedOSVersionService = unsupportedOSVersionService;
        _appLifeCycleEvent = appLifeCycleEvent;
        _newFeatureAwarenessService = newFeatureAwarenessService;
        _cultureService = cultureService;
        _logger = logger;
        _homePages = new List<HomePage>();
        Title = ResourcesProvider.GetString("Str_Settings"); // Settings

        // Lantedor Mobile specific options are hidden when the Horizon environment is active.
        // Security options still show in that case if biometrics enforcement is available.
        AreLantedorMobileSpecificOptionsAvailable = environmentService.IsHorizonEnvironmentActive() is false;
        ShouldShowSecurityOptions = AreLantedorMobileSpecificOptionsAvailable || biometricsEnforcementService.IsAvailable();

        ShowAboutCommand = commandBuilder.Build(OnShowAboutCommandExecute);
        ShowNotificationSettingsCommand = commandBuilder.Build(OnShowNotificationSettingsCommandExecute);
        ShowAdvancedSettingsCommand = commandBuilder.Build(OnShowAdvancedSettingsCommandExecute);
        ShowSecuritySettingsCommand = commandBuilder.Build(OnShowSecuritySettingsCommandExecute);
        DoneCommand = commandBuilder.Build(OnDoneCommandExecute);
        SendFeedbackCommand = commandBuilder.Build(OnSendFeedbackCommandExecute);
        HelpCommand = commandBuilder.Build(OnHelpCommandExecute);
        SupportCommand = commandBuilder.Build(OnSupportCommandExecute);
        ImprovementProgramCommand = commandBuilder.Build(OnImprovementProgramCommandExecute);
        ShowWhatsNewSettingsCommand = commandBuilder.Build(OnShowWhatsNewSettingsCommandExecute);

        // This command flips IsBusy while the popup task runs, unlike the other commands built
        // here.
        ShowUnsupportedVersionPopupCommand =
            CreateCommandThatObserveAndChangeIsBusy(OnShowUnsupportedVersionPopupCommandExecuteAsync);

        // Each selector re-evaluates CanExecute when its enforced flag changes, so a policy lock
        // disables the picker live.
        SelectLanguageCommand =
            commandBuilder
                .ThatObservesProperty(() => CultureEnforced)
                .Build(OnSelectLanguageCommandExecute, OnSelectLanguageCommandCanExecute);

        SelectDistanceUnitCommand =
            commandBuilder
                .ThatObservesProperty(() => DistanceUnitEnforced)
                .Build(OnSelectDistanceUnitCommandExecute, OnSelectDistanceUnitCommandCanExecute);

        // The home page picker also observes Offline, because its CanExecute blocks changes while
        // offline, matching the setter guard.
        SelectHomePageCommand =
            commandBuilder
                .ThatObservesProperty(() => HomePageEnforced)
                .ThatObservesProperty(() => Offline)
                .Build(OnSelectHomePageCommandExecute, OnSelectHomePageCommandCanExecute);

        // These handlers are removed in Destroy. Without that, the persistent settings objects
        // would keep this view model alive.
        _generalPersistentSettings.PropertyChanged += OnGeneralSettingsUpdated;
        _applicationPersistentSettings.PropertyChanged += OnApplicationSettingsUpdated;

        _newFeatureAwarenessService.WhatsNewAvailabilityChanged += OnNewFeaturesAvailabilityChanged;
        // Seeds the cell visibility with the current value, because the event only reports later
        // changes.
        OnNewFeaturesAvailabilityChanged(this, newFeatureAwarenessService.IsWhatsNewFeatureAvailable);

        // Pages are taken in ascending Priority, so the picker lists titles in that order. Group
        // descriptors cannot be home pages, and pages unavailable for the current user's claims
        // are skipped.
        foreach (var page in workspace.Pages.OrderBy(p => p.Priority))
        {
            if (page is PageGroupDescriptor)
            {
                continue;
            }

            if (page.VerifyAvailability(userIdentityClaimsService))
            {
                var uts = new HomePage(page.UniqueId, page.Title);
                // Entries with the same id and title are added once. Two pages with equal titles
                // but different ids both stay, so the picker's title lookup resolves to the first
                // of them.
                if (_homePages.Any(x => x.Id == uts.Id && x.Title == uts.Title) is false)
                {
                    _homePages.Add(uts);
                }
            }
        }

        CheckIfUnsupportedVersionBannerShouldBeVisible();

        // Only the OnResume step triggers a reload, so settings changed while the app was in the
        // background show on return.
        _appLifeCycleEvent.Subscribe(OnResume, appLifeCycleStep => appLifeCycleStep == AppLifeCycleStep.OnResume);
    }

    private void OnNewFeaturesAvailabilityChanged(object sender, bool newValue)
    {
        IsWhatsNewCellVisible = newValue;
    }

    private void CheckIfUnsupportedVersionBannerShouldBeVisible()
    {
        if (_unsupportedOSVersionService.ShouldShowMessage)
        {
            UnsupportedOSVersionMessage = _unsupportedOSVersionService.GetSummaryMessage();
            IsUnsupportedVersionBannerVisible = true;
        }
    }

    private void OnGeneralSettingsUpdated(object sender, PropertyChangedEventArgs e)
    {
        // Any change, whatever its name, re-raises every name in the set. This is coarse but keeps
        // each value and its lock in step.
        UpdateSettings(GeneralSettingsToUpdate);
    }

    private void OnApplicationSettingsUpdated(object sender, PropertyChangedEventArgs e)
    {
        UpdateSettings(ApplicationSettingsToUpdate);

        // Culture is also pushed to the culture service so app-wide resources follow the stored
        // language. Other application setting changes are only raised.
        if (e.PropertyName == nameof(Culture))
        {
            // If culture is changed, we need to notify upper layers
            _cultureService.SetCulture(Culture);
        }
    }

    private void OnResume(AppLifeCycleStep appLifeCycleStep)
    {
        LoadData();
    }

    private async void OnShowAboutCommandExecute()
    {
        try
        {
            await NavigationService.NavigateAsync(Pages.About.Id);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while navigating");
        }
    }

    private async void OnShowNotificationSettingsCommandExecute()
    {
        try
        {
            await NavigationService.NavigateAsync(Pages.NotificationSettings.Id);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while navigating");
        }
    }

    private async void OnShowAdvancedSettingsCommandExecute()
    {
        try
        {
            await NavigationService.NavigateAsync(Pages.AdvancedSettings.Id);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while navigating");
        }
    }

    private async void OnShowSecuritySettingsCommandExecute()
    {
        try
        {
            await NavigationService.NavigateAsync(Pages.SecuritySettings.Id);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while navigating");
        }
    }

    public Task OnShowWhatsNewSettingsCommandExecute() => _newFeatureAwarenessService.ShowNewFeaturesAsync();

    private async void OnSelectLanguageCommandExecute()
    {
        try
        {
            await _valueSelectionService
                .Title(ResourcesProvider.GetString("Str_Language"))
                .WithValueSelectionFactory<Language>(builder => builder
                    .UseDisplayNameConverter(new LanguageEnumToStringConverter())
                    .SelectFrom(EnumExtensions.GetValues<Language>())
                    .WithInitialSelection(Culture)
                )
                .RunWithResult(async newCulture =>
                {
                    // Picking the current language again does nothing and shows no prompt. A new
                    // language is stored only after the user confirms the warning.
                    if (newCulture != Culture)
                    {
                        bool result = await _pageDialogService.DisplayAlertAsync(
                            ResourcesProvider.GetString("STR_WARNING"), // Warning
                            ResourcesProvider.GetString(
                                "STR_APP_RESTART_AFTER_CULTURE_CHANGE"), // Are you sure you want to change the app language?
                            ResourcesProvider.GetString("STR_OK"), // OK
                            ResourcesProvider.GetString("STR_CANCEL")); // Cancel

                        if (result)
                        {
                            Culture = newCulture;
                        }
                    }
                });
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while changing culture");
        }
    }

    private async void OnSelectDistanceUnitCommandExecute()
    {
        try
        {
            await _valueSelectionService
                .Title(ResourcesProvider.GetString("STR_DISTANCE_UNIT"))
                .WithValueSelectionFactory<DistanceUnits>(builder =>
                    builder.UseDisplayNameConverter(new DistanceUnitsToStringConverter())
                        .SelectFrom(EnumExtensions.GetValues<DistanceUnits>())
                        .WithInitialSelection(DistanceUnit))
                .RunWithResult(newDistanceUnit => { DistanceUnit = newDistanceUnit; });
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while changing distance unit");
        }
    }

    private async void OnSelectHomePageCommandExecute()
    {
        try
        {
            var title = ResourcesProvider.GetString("Str_DefaultPage");
            await _valueSelectionService
                .Title(title)
                .WithValueSelectionFactory<string>(builder =>
                    builder.SelectFrom(_homePages.Select(hp => hp.Title).ToList())
                        .WithInitialSelection(HomePage?.Title))
                .RunWithResult(newHomePage => { HomePage = _homePages?.FirstOrDefault(home => home.Title == newHomePage); });
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while changing home page");
        }
    }

    private bool OnSelectHomePageCommandCanExecute()
    {
        // Reads the stored lock directly. This gives the same value as the HomePageEnforced
        // property the command observes.
        return Offline is false && _applicationPersistentSettings.HomePageEnforced is false;
    }

    private bool OnSelectDistanceUnitCommandCanExecute()
    {
        return DistanceUnitEnforced is false;
    }

    private bool OnSelectLanguageCommandCanExecute()
    {
        return CultureEnforced is false;
    }

    private async void OnDoneCommandExecute()
    {
        try
        {
            await NavigationService.GoBackAsync(true);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while navigating");
        }
    }

    private async void OnSendFeedbackCommandExecute()
    {
        try
        {
            await NavigationService.NavigateAsync(Pages.SendFeedback.Id);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while navigating");
        }
    }

    private async void OnSupportCommandExecute()
    {
        try
        {
            await NavigationService.NavigateAsync(Pages.Support.Id);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while navigating");
        }
    }

    private async void OnImprovementProgramCommandExecute()
    {
        try
        {
            await NavigationService.NavigateAsync(Pages.ImprovementProgram.Id);
            // Runs after navigation completes and re-assigns the stored value to itself through
            // the property.
            IsLantedorImprovementProgram = _applicationPersistentSettings.IsLantedorImprovementProgram;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while navigating");
        }
    }

    private async void OnHelpCommandExecute()
    {
        try
        {
            await _browserService.OpenUriAsync(new Uri(HelpURI));
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while navigating");
        }
    }

    /// <inheritdoc />
    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);

        // Offline is only taken from GeneralSettingsParameters. With any other parameter type it
        // keeps its previous value, which starts as false.
        if (parameters is GeneralSettingsParameters pageParameters)
        {
            Offline = pageParameters.Offline;
        }
    }

    /// <inheritdoc />
    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        // Reloads on every visit, because settings can change on other pages while this one sits
        // in the back stack.
        LoadData();

        // Subscribed per visit and removed in OnNavigatedFrom, so the handler is attached only
        // while the page is shown. Each navigate-to must pair with a navigate-from, or the handler
        // is attached twice.
        _shareLocationService.SharingStarted += OnSharingStarted;
    }

    /// <inheritdoc />
    public override async Task OnNavigatedFrom()
    {
        await base.OnNavigatedFrom();

        _shareLocationService.SharingStarted -= OnSharingStarted;
    }

    private async Task OnShowUnsupportedVersionPopupCommandExecuteAsync()
    {
        await _unsupportedOSVersionService.ShowMessagePopupAsync();
    }

    private void UpdateSettings(IEnumerable<string> settingsToUpdate)
    {
        foreach (string name in settingsToUpdate)
        {
            RaisePropertyChanged(name);
        }
    }

    /// <summary>
    /// Exceptions are logged and swallowed, so a failing service read during resume or navigation
    /// cannot crash the app.
    /// </summary>
    private void LoadData()
    {
        try
        {
            // Syncs the toggle to the real service state. Because the two values are then equal,
            // the setter sends no request.
            NotificationsEnabled = _notificationService.ArePushNotificationsEnabled;

            UpdateSettings(GeneralSettingsToUpdate);
            UpdateSettings(ApplicationSettingsToUpdate);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "An exception occurred while loading settings");
        }
    }

    /// <summary>
    /// The sharing service can change the stored flag, and raising this makes the toggle show it
    /// while the page is visible.
    /// </summary>
    private void OnSharingStarted(object sender, bool sharingStarted)
    {
        RaisePropertyChanged(nameof(ShareLocationToSecurityCenterEnabled));
    }

    /// <inheritdoc />
    protected override void Destroy(bool destroying)
    {
        try
        {
            if (destroying)
            {
                // Removes only handlers added in the constructor. The sharing handler is removed
                // in OnNavigatedFrom instead.
                _appLifeCycleEvent.Unsubscribe();
                _generalPersistentSettings.PropertyChanged -= OnGeneralSettingsUpdated;
                _applicationPersistentSettings.PropertyChanged -= OnApplicationSettingsUpdated;
                _newFeatureAwarenessService.WhatsNewAvailabilityChanged -= OnNewFeaturesAvailabilityChanged;
            }
        }
        finally
        {
            // Runs in finally so base cleanup still happens if an unsubscribe throws.
            base.Destroy(destroying);
        }
    }
}
