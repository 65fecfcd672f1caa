/*
 * Collects a subject and feedback text and, on submit, sends them by email through the email
 * service, with a device-information text file attached when the persistent improvement-program
 * setting is on. Submit is enabled only while the feedback text is non-empty. Sending runs in the
 * background: the attachment is built first, then an analytics event is recorded, then the email
 * is sent and a success toast is shown. Email errors that the service raises through its
 * EmailError event become toasts, but only between OnNavigatedTo and OnNavigatedFrom, which attach
 * and detach the handler.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.Navigation;
using Lantedor.Resources;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Storage;

namespace Lantedor.Mobile.Application.Pages.ViewModels;

[ExcludeFromCodeCoverage]
public class SendFeedbackPageViewModel : PageViewModelBase
{
    private readonly IToastMessageService _toastMessageService;
    private readonly IEmailService _emailService;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly IInsightAggregator _insightAggregator;
    private readonly IAnalyticsService _analyticsService;
    private readonly ILogger _logger;

    private string _subject;
    public string Subject
    {
        get => _subject;
        set => SetProperty(ref _subject, value);
    }
    
    private string _feedbackText;
    public string FeedbackText
    {
        get => _feedbackText;
        set => SetProperty(ref _feedbackText, value);
    }

    public IActionCommand SubmitCommand { get; }
    
    public SendFeedbackPageViewModel(INavigationService navigationService,
        IToastMessageService toastMessageService,
        IEmailService emailService,
        IApplicationPersistentSettings applicationPersistentSettings,
        IInsightAggregator insightAggregator,
        IAnalyticsService analyticsService,
        ICommandBuilder commandBuilder,
        ILogger<SendFeedbackPageViewModel> logger) : base(navigationService, commandBuilder)
    {
        _toastMessageService = toastMessageService;
        _emailService = emailService;
        _applicationPersistentSettings = applicationPersistentSettings;
        _insightAggregator = insightAggregator;
        _analyticsService = analyticsService;
        _logger = logger;

        Title = ResourcesProvider.GetString("STR_SEND_FEEDBACK");

        // The builder observes FeedbackText, so the command's availability is re-evaluated through
        // CanExecuteSubmitCommand as the text changes.
        SubmitCommand = commandBuilder.ThatObservesProperty(() => FeedbackText).Build(ExecuteSubmitCommand, CanExecuteSubmitCommand);
    }

    private bool CanExecuteSubmitCommand()
    {
        // Null and "" both disable submit, but whitespace-only text such as " " enables it.
        return !string.IsNullOrEmpty(FeedbackText);
    }
    
    private void ExecuteSubmitCommand()
    {
        // The send is not awaited. Any exception escaping ExecuteSubmitCommandAsync is logged
        // through OnException, not thrown to the command.
        ExecuteSubmitCommandAsync().OnException(ex => _logger.LogError(ex, "An exception occured while sending feedback")).FireAndForget();
    }
    
    private async Task ExecuteSubmitCommandAsync()
    {
        // Stays null when the setting is off or the attachment cannot be prepared, and SendEmail
        // then receives null for the attachments.
        List<string> attachments = null;
        try
        {
            // Include the device information file only if the user is part of the improvement program
            if (_applicationPersistentSettings.IsLantedorImprovementProgram)
            {
                attachments = new List<string> { await PrepareEmailAttachment() };
            }
        }
        catch (Exception ex)
        {
            // A failed attachment is only logged, and the feedback is still sent without it.
            _logger.LogError(ex, "An error has occurred while preparing email attachment");
        }
        
        try
        {
            // Tracked before sending, so the event is recorded even when the send returns false or
            // throws.
            TrackFeedbackInfo();
            var success = await _emailService.SendEmail(Subject, FeedbackText, new List<string> { "feedback@support.example" }, attachments);

            // A false result shows nothing here; error toasts come only from
            // OnEmailServiceEmailError while it is subscribed.
            if (success)
            {
                _toastMessageService.DisplayLongToast(ResourcesProvider.GetString("STE_MESSAGE_INFO_FEEDBACK_SUCCESS"));
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while sending feedback");
        }
    }
    
    private void TrackFeedbackInfo()
    {
        var properties = new Dictionary<string, string>()
        {
            {  "Feedback subject", Subject },
            {  "Feedback text", FeedbackText }
        };
        // The event carries the subject and the full feedback text as properties.
        _analyticsService.TrackEvent("Feedback entered", properties);
    }
    
    private async Task<string> PrepareEmailAttachment()
    {
        // Prepare a file with Device information
        var fileContent = new StringBuilder();
        var fileName = "DeviceInformation.txt";
        // The file name is fixed, so each submission overwrites the previous file in the cache
        // directory.
        var file = Path.Combine(FileSystem.CacheDirectory, fileName);
        
        // PageSource is set on the aggregator before the query and stays General afterward.
        _insightAggregator.PageSource = DiagnosticPageSource.General;
        var insights = await _insightAggregator.GetAvailableInsightsAsync(DiagnosticFormat.Text); 
        fileContent.AppendLine(insights);
        
        // The text ends with the newline that AppendLine adds after the insights.
        await File.WriteAllTextAsync(file, fileContent.ToString());

        return file;
    }

    private void OnEmailServiceEmailError(object sender, EmailErrorEventArgs e)
    {
        // The switch has no default, so any other error type shows no toast.
        switch (e.Error)
        {
            case EmailErrorType.DeviceDoesNotSupport:
                _toastMessageService.DisplayLongToast(ResourcesProvider.GetString("STE_MESSAGE_ERROR_FEEDBACK_FEATURE_NOT_SUPPORTED"));
                break;

            case EmailErrorType.OtherError:
                _toastMessageService.DisplayLongToast(ResourcesProvider.GetString("STE_MESSAGE_ERROR_FEEDBACK_ERROR"));
                // Only the generic error case logs the exception carried by the event.
                _logger.LogError(e.Exception, "An error has occurred while sending feedback");
                break;
        }
    }

    public override async Task OnNavigatedTo(NavigationParameters navigationParameters)
    {
        await base.OnNavigatedTo(navigationParameters);

        // Paired with the removal in OnNavigatedFrom, so the handler is attached only while the
        // page is shown.
        _emailService.EmailError += OnEmailServiceEmailError;
    }

    public override Task OnNavigatedFrom()
    {
        _emailService.EmailError -= OnEmailServiceEmailError;

        return base.OnNavigatedFrom();
    }
}
