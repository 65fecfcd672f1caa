/*
 * Backs the About page with values read once in the constructor: the application version, the
 * build date, and a device label made from the device name and id. It also builds five commands.
 * One copies that label to the clipboard, three open fixed addresses through the browser service,
 * and one navigates in-app to the third-party page. The property setters go through SetProperty,
 * so bindings follow any later assignment.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Workspace;

namespace Lantedor.Mobile.Application.Pages.Settings.ViewModels;

public sealed class AboutPageViewModel : PageViewModelBase
{
    private string m_appVersion;
    private DateTime? m_appReleaseDate;
    private string m_deviceId;
    private readonly IBrowserService _browserService;
    private readonly IClipboardService _clipboardService;

    /// <summary>
    /// This is read once from the environment service at construction. It is get-only, so it never
    /// changes for the life of this view model.
    /// </summary>
    public bool IsRunningAsHorizon { get; }

    public IAsyncCommand CopyIdToClipboardCommand { get; }

    public IAsyncCommand ShowLicenseAgreementCommand { get; }

    public IAsyncCommand ShowThirdPartyCommand { get; }

    public IAsyncCommand ShowPrivacyPolicyCommand { get; }

    public IAsyncCommand ShowPatentsCommand { get; }

    /// <summary>
    /// Gets or sets the application version.
    /// </summary>
    public string AppVersion
    {
        get => m_appVersion;
        set => SetProperty(ref m_appVersion, value);
    }

    /// <summary>
    /// Gets or sets the application release date.
    /// </summary>
    public DateTime? AppReleaseDate
    {
        get => m_appReleaseDate;
        set => SetProperty(ref m_appReleaseDate, value);
    }

    /// <summary>
    /// Gets or sets the device id.
    /// </summary>
    public string DeviceId
    {
        get => m_deviceId;
        set => SetProperty(ref m_deviceId, value);
    }

    public AboutPageViewModel(
        INavigationService navigationService,
        IWorkspace workspace,
        IBuildDateService buildDateService,
        IBrowserService browserService,
        IClipboardService clipboardService,
        IEnvironmentService environmentService,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        Title = ResourcesProvider.GetString("Str_About");
        _browserService = browserService;
        _clipboardService = clipboardService;
        IsRunningAsHorizon = environmentService.IsHorizonEnvironmentActive();

        // Title, version and release date come straight from the injected services. A null
        // BuildDate leaves AppReleaseDate null, which its nullable type allows.
        AppVersion = workspace.ApplicationVersion;
        AppReleaseDate = buildDateService.BuildDate;

        // The id is appended in parentheses only when it is non-empty, with no space in between.
        // For example, name "Tab7" with id "A1" gives "Tab7(A1)", while a null or empty id gives
        // just "Tab7".
        var additionalInformation = !string.IsNullOrEmpty(workspace.DeviceId)
            ? $"({workspace.DeviceId})"
            : string.Empty;

        // DeviceId therefore holds the combined label, not the raw workspace id. The copy command
        // puts this combined text on the clipboard.
        DeviceId = $"{workspace.DeviceName}{additionalInformation}";

        // Four of the commands are built with CreateCommandThatObserveAndChangeIsBusy.
        // ShowThirdPartyCommand alone uses plain CreateCommand, so it does not share that
        // wrapper's behaviour.
        CopyIdToClipboardCommand = CreateCommandThatObserveAndChangeIsBusy(OnCopyToClipboardCommandExecuteAsync);
        ShowLicenseAgreementCommand = CreateCommandThatObserveAndChangeIsBusy(OnShowLicenseAgreementCommandExecuteAsync);
        ShowThirdPartyCommand = CreateCommand(OnShowThirdPartyCommandExecuteAsync);
        ShowPrivacyPolicyCommand = CreateCommandThatObserveAndChangeIsBusy(OnShowPrivacyPolicyCommandExecuteAsync);
        ShowPatentsCommand = CreateCommandThatObserveAndChangeIsBusy(OnShowPatentsCommandExecuteAsync);
    }

    private Task OnCopyToClipboardCommandExecuteAsync()
    {
        // This reads DeviceId at execution time, so a later assignment to the property changes
        // what gets copied.
        return _clipboardService.SetTextAsync(DeviceId);
    }

    private async Task OnShowLicenseAgreementCommandExecuteAsync()
    {
        // Each browser command builds a fresh Uri from a fixed absolute address on every run.
        await _browserService.OpenUriAsync(new Uri("https://www.vendor.example/legal/license"));
    }

    private async Task OnShowThirdPartyCommandExecuteAsync()
    {
        // Unlike the other page links, this one stays inside the app and navigates by page id.
        await NavigationService.NavigateAsync(Pages.ThirdParty.Id);
    }

    private async Task OnShowPrivacyPolicyCommandExecuteAsync()
    {
        await _browserService.OpenUriAsync(new Uri("https://www.vendor.example/legal/privacy"));
    }

    private async Task OnShowPatentsCommandExecuteAsync()
    {
        await _browserService.OpenUriAsync(new Uri("https://www.vendor.example/patents"));
    }
}
