/*
 * Lets the user join or leave the improvement program. The choice is read from and written
 * straight to the application persistent settings. Two commands open the send-feedback page and
 * the privacy policy in the browser. The view model follows the settings' PropertyChanged so the
 * page shows changes made elsewhere, and it stops listening when destroyed.
 */
using System.ComponentModel;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.Settings.ViewModels;

/// <summary>
/// Participation in the improvement program. A participant can also send feedback, which then
/// carries the device information; the privacy policy explains what is collected.
/// </summary>
public sealed class ImprovementProgramPageViewModel : PageViewModelBase
{
    internal const string PrivacyPolicyUri = "https://www.vendor.example/legal/privacy";

    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly IBrowserService _browserService;
    private readonly ILogger _logger;

    public ImprovementProgramPageViewModel(
        INavigationService navigationService,
        IApplicationPersistentSettings applicationPersistentSettings,
        IBrowserService browserService,
        ILogger<ImprovementProgramPageViewModel> logger,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _applicationPersistentSettings = applicationPersistentSettings;
        _browserService = browserService;
        _logger = logger;
        Title = ResourcesProvider.GetString("Str_GenImprovProgram");

        SendFeedbackCommand = commandBuilder.Build(OnSendFeedbackCommandExecuteAsync);
        PrivacyPolicyCommand = commandBuilder.Build(OnPrivacyPolicyCommandExecuteAsync);
        _applicationPersistentSettings.PropertyChanged += OnApplicationSettingsChanged;
    }

    public IAsyncCommand SendFeedbackCommand { get; }

    public IAsyncCommand PrivacyPolicyCommand { get; }

    public bool IsLantedorImprovementProgram
    {
        get => _applicationPersistentSettings.IsLantedorImprovementProgram;
        // The setter raises no notification itself. The page sees the new value only through the
        // settings object's PropertyChanged, handled below.
        set => _applicationPersistentSettings.IsLantedorImprovementProgram = value;
    }

    /// <summary>
    /// This view model only reads the lock; it never writes it.
    /// </summary>
    public bool IsLantedorImprovementProgramEnforced => _applicationPersistentSettings.IsLantedorImprovementProgramEnforced;

    /// <summary>
    /// Feedback is offered here to participants only.
    /// </summary>
    public bool IsSendFeedbackAvailable => IsLantedorImprovementProgram;

    /// <inheritdoc />
    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            // Unsubscribing drops the handler the settings object holds. Without it, this view
            // model would stay reachable and keep reacting after its page is gone.
            _applicationPersistentSettings.PropertyChanged -= OnApplicationSettingsChanged;
        }

        base.Destroy(destroying);
    }

    private void OnApplicationSettingsChanged(object sender, PropertyChangedEventArgs e)
    {
        // Any settings change, whatever its property name, re-raises all three.
        // IsSendFeedbackAvailable is derived from the participation flag, so it must be refreshed
        // with it.
        RaisePropertyChanged(nameof(IsLantedorImprovementProgram));
        RaisePropertyChanged(nameof(IsLantedorImprovementProgramEnforced));
        RaisePropertyChanged(nameof(IsSendFeedbackAvailable));
    }

    private async Task OnSendFeedbackCommandExecuteAsync()
    {
        try
        {
            await NavigationService.NavigateAsync(Pages.SendFeedback.Id);
        }
        catch (Exception e)
        {
            // A navigation failure is logged and swallowed, so the command still completes
            // normally.
            _logger.LogError(e, "An error has occurred while navigating");
        }
    }

    private async Task OnPrivacyPolicyCommandExecuteAsync()
    {
        try
        {
            // The constant is parsed into a Uri on each run. A failure while opening it is logged
            // rather than rethrown.
            await _browserService.OpenUriAsync(new Uri(PrivacyPolicyUri));
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while opening the privacy policy");
        }
    }
}
