/*
 * Backs the page that shows one received notification message. InitializeAsync takes the envelope
 * from MessageParameters, marks it read and sets the title. It then loads the first camera among
 * the envelope's attached entities, with a thumbnail taken at the message's creation time. A
 * loaded thumbnail enables DisplayCameraCommand, which opens it full screen; non-blank reply text
 * enables QuickReplyCommand, which sends the text through the envelope and reports the outcome in
 * a toast. DoneCommand can delete the message through the mailbox service before navigating back,
 * and failures of the reply, delete and camera calls are logged rather than thrown.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Attributes;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Pages.ViewModels;

/// <summary>
/// A message received: its text, the first camera attached to it, and a quick reply to its
/// sender. The message can be deleted from the inbox.
/// </summary>
[PrivilegeUsage(SendMessagesPrivilege)]
public sealed class MessagePageViewModel : PageViewModelBase
{
    /// <summary>
    /// Checked in InitializeAsync to set CanSendMessages; the same value is declared on the class
    /// through PrivilegeUsage.
    /// </summary>
    internal const string SendMessagesPrivilege = "{119df527-c009-4d5d-a1d0-eecfb01db92b}";

    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly IMailboxService _mailboxService;
    private readonly IThumbnailService _thumbnailService;
    private readonly IToastMessageService _toastService;
    private readonly IUserIdentityClaimsService _userIdentityClaimsService;
    private readonly ILogger<MessagePageViewModel> _logger;
    /// <summary>
    /// Stays null when the page was opened without a MessageParameters holding an envelope; the
    /// commands then do nothing except navigating back.
    /// </summary>
    private INotificationEnvelope _envelope;
    private ICameraEntity _firstCam;
    /// <summary>
    /// Set only when a camera was found among the attachments.
    /// </summary>
    private string _firstCamTimeStamp;
    /// <summary>
    /// Null until non-empty thumbnail bytes arrive; DisplayCameraCommand can run only while it is
    /// set.
    /// </summary>
    private ImageSource _thumbnailImageSource;
    private string _replyText;
    private bool _focusOnReply;
    private bool _directNavigation;
    private bool _canSendMessages;

    public MessagePageViewModel(INavigationService navigationService,
                                ICommandBuilder commandBuilder,
                                IWorkspaceSecurityCenterClient scClient,
                                IMailboxService mailboxService,
                                IThumbnailService thumbnailService,
                                IToastMessageService toastService,
                                IUserIdentityClaimsService userIdentityClaimsService,
                                ILogger<MessagePageViewModel> logger)
        : base(navigationService, commandBuilder)
    {
        _scClient = scClient;
        _mailboxService = mailboxService;
        _thumbnailService = thumbnailService;
        _toastService = toastService;
        _userIdentityClaimsService = userIdentityClaimsService;
        _logger = logger;

        Title = ResourcesProvider.GetString("STR_MESSAGE");
        // The bool argument chooses whether the message is deleted before going back.
        DoneCommand = commandBuilder.Build<bool>(OnDoneCommandExecuteAsync);
        // The predicate allows a reply only while ReplyText has non-whitespace text; the builder
        // is told to watch ReplyText so that the predicate is checked again when it changes.
        QuickReplyCommand = commandBuilder
            .ThatObservesProperty(() => ReplyText)
            .ThatPreventsMultipleExecutions()
            .Build(QuickReplyAsync, () => !string.IsNullOrWhiteSpace(ReplyText));
        // Can run only once a thumbnail has been loaded.
        DisplayCameraCommand = commandBuilder
            .ThatObservesProperty(() => ThumbnailImageSource)
            .Build(DisplayCameraAsync, () => ThumbnailImageSource != null);
        TakeSnapshotCommand = commandBuilder.Build(() => { }, () => IsSnapshotSupported);
    }

    /// <summary>
    /// Closes the page; with true, the message is deleted from the inbox first.
    /// </summary>
    public IAsyncCommand<bool> DoneCommand { get; }

    public IAsyncCommand QuickReplyCommand { get; }

    public IAsyncCommand DisplayCameraCommand { get; }

    /// <summary>
    /// Replies only carry text, so no snapshot can go with them.
    /// </summary>
    public IActionCommand TakeSnapshotCommand { get; }

    public bool IsSnapshotSupported => false;

    public INotificationEnvelope Envelope
    {
        get => _envelope;
        private set => SetProperty(ref _envelope, value);
    }

    public ICameraEntity FirstCam
    {
        get => _firstCam;
        private set => SetProperty(ref _firstCam, value);
    }

    public string FirstCamTimeStamp
    {
        get => _firstCamTimeStamp;
        private set => SetProperty(ref _firstCamTimeStamp, value);
    }

    public ImageSource ThumbnailImageSource
    {
        get => _thumbnailImageSource;
        private set => SetProperty(ref _thumbnailImageSource, value);
    }

    public string ReplyText
    {
        get => _replyText;
        set => SetProperty(ref _replyText, value);
    }

    public bool FocusOnReply
    {
        get => _focusOnReply;
        private set => SetProperty(ref _focusOnReply, value);
    }

    public bool DirectNavigation
    {
        get => _directNavigation;
        private set => SetProperty(ref _directNavigation, value);
    }

    /// <summary>
    /// Gets a value indicating whether the user may send messages, so reply.
    /// </summary>
    public bool CanSendMessages
    {
        get => _canSendMessages;
        private set => SetProperty(ref _canSendMessages, value);
    }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);

        // Set before the parameters are checked, so the reply permission is known even when no
        // envelope was passed.
        CanSendMessages = _userIdentityClaimsService.HasPrivilege(SendMessagesPrivilege);
        // Any other parameters, or a null envelope, leave the page as it is: no title change and
        // no camera lookup.
        if (parameters is not MessageParameters messageParameters || messageParameters.Envelope == null)
        {
            return;
        }

        Envelope = messageParameters.Envelope;
        DirectNavigation = messageParameters.DirectNavigation;
        FocusOnReply = messageParameters.FocusOnReply;
        // Example: SourceName "Lobby" gives the title "Lobby"; a null or empty SourceName falls
        // back to the envelope's Title.
        Title = string.IsNullOrEmpty(Envelope.SourceName) ? Envelope.Title : Envelope.SourceName;
        // Set before the camera is loaded, so the message counts as read even if the camera lookup
        // fails or finds nothing.
        Envelope.IsRead = true;

        // Awaited, so initialization completes only once FirstCam and the thumbnail are set or the
        // lookup has given up.
        await LoadFirstCameraAsync();
    }

    /// <summary>
    /// Sends the reply to the sender of the message.
    /// </summary>
    internal async Task QuickReplyAsync()
    {
        // Read once so the text checked is the text sent, even if the field is edited while the
        // reply is under way.
        var text = ReplyText;
        if (Envelope == null || string.IsNullOrWhiteSpace(text))
        {
            return;
        }

        // Both a false result and an exception end in the long error toast, and the text stays in
        // the field so it can be sent again.
        bool sent;
        try
        {
            sent = await Envelope.ReplyToAsync(text);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "The reply could not be sent");
            sent = false;
        }

        if (sent)
        {
            // Clearing the text also stops QuickReplyCommand from running until something new is
            // typed.
            ReplyText = string.Empty;
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_MESSAGE_SENT"));
        }
        else
        {
            _toastService.DisplayLongToast(ResourcesProvider.GetString("STR_ERROR_SENDING_MESSAGE"));
        }
    }

    private async Task OnDoneCommandExecuteAsync(bool delete)
    {
        // A delete error is only logged, and the page still navigates back.
        if (delete && Envelope != null)
        {
            try
            {
                await _mailboxService.DestroyAsync(Envelope);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "The message could not be deleted");
            }
        }

        await NavigationService.GoBackAsync();
    }

    private async Task DisplayCameraAsync()
    {
        // Returns without navigating when no thumbnail was loaded.
        var image = ThumbnailImageSource;
        if (image == null)
        {
            return;
        }

        // Observable.Return emits this one already loaded image and completes; the title is the
        // camera name, or null when no camera was set.
        await NavigationService.NavigateAsync(Lantedor.Mobile.Interfaces.Pages.FullscreenImage.Id,
            new FullscreenImageParameters { ImageObservable = Observable.Return(image), Title = FirstCam?.Name });
    }

    /// <summary>
    /// The first camera attached to the message, with its image at the time of the message.
    /// </summary>
    private async Task LoadFirstCameraAsync()
    {
        // Only reached with Envelope set; null or empty attachments end the lookup without a
        // server call.
        var attached = Envelope.AttachedEntities;
        if (attached == null || attached.Count == 0)
        {
            return;
        }

        try
        {
            // Requests all attached entities with only their name and type fields, then keeps the
            // first camera in the order returned.
            var cameras = await _scClient.GetEntitiesAsync<IEntity>(attached, "Name", "EntityType");
            var camera = cameras.OfType<ICameraEntity>().FirstOrDefault();
            if (camera == null)
            {
                return;
            }

            FirstCam = camera;
            // Converted to local time and formatted with "g", the current culture's short date and
            // short time pattern.
            FirstCamTimeStamp = Envelope.CreatedTime.ToLocalTime().ToString("g");
            // Requests the camera image at the message's creation time rather than the current
            // one.
            var data = await _thumbnailService.RetrieveAsync(camera.Id, null, Envelope.CreatedTime);
            // Null or zero bytes leave ThumbnailImageSource null, so DisplayCameraCommand stays
            // unable to run.
            if (data != null && data.Length > 0)
            {
                // Each call of the factory gets a new MemoryStream over the same byte array, so
                // the image can be opened more than once.
                ThumbnailImageSource = ImageSource.FromStream(() => new System.IO.MemoryStream(data));
            }
        }
        catch (Exception exception)
        {
            // A failure after FirstCam was set leaves the camera name and time shown without a
            // thumbnail.
            _logger.LogWarning(exception, "The camera of the message could not be read");
        }
    }
}
