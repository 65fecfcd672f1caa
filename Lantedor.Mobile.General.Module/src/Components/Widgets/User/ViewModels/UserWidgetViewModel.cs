/*
 * Shows a widget for the user tied to a managed mobile application: it builds a header from the
 * user's name, loads the user's thumbnail in the background and lets a privileged viewer send that
 * user a message. SetManagedItem must run first, because it resets and fills _user, which the
 * picture loader, the send command's can-execute check and the send handler all read. The picture
 * is read from the caching service first and otherwise fetched from the user's file cache, with
 * the fetched bytes stored for the next lookup. Clearing Message after a successful send disables
 * the command again, while failures show a longer toast. The widget's generic action is switched
 * off.
 */
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;

using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;

using System;
using System.Net;
using System.Threading.Tasks;

namespace Lantedor.Mobile.General.Components.Widgets.User.ViewModels
{
    /// <summary>
    /// Same identifier that SetManagedItem passes to HasPrivilege when deciding QuickSendAvailable.
    /// </summary>
    [PrivilegeUsage("{119df527-c009-4d5d-a1d0-eecfb01db92b}")]
    public sealed class UserWidgetViewModel : WidgetViewModel
    {
        private readonly IUserIdentityClaimsService _userIdentityClaimsService;
        private readonly IToastMessageService _toastService;
        private readonly ICachingService _cachingService;
        /// <summary>
        /// Assigned only in SetManagedItem and stays null unless an application with a resolvable
        /// user is set, which skips picture loading and disables sending.
        /// </summary>
        private IUserEntity _user;
        private string _message;
        private bool _quickSendAvailable;
        private ImageSource _userPicture;

        /// <summary>
        /// The generic widget action is disabled here, and ExecuteAction likewise returns false.
        /// </summary>
        public override bool CanExecuteAction => false;
        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }
        public bool QuickSendAvailable
        {
            get => _quickSendAvailable;
            set => SetProperty(ref _quickSendAvailable, value);
        }
        public IActionCommand SendCommand { get; private set; }
        public ImageSource UserPicture
        {
            get => _userPicture;
            set => SetProperty(ref _userPicture, value);
        }

        public UserWidgetViewModel
        (
            IWorkspaceSecurityCenterClient scClient,
            IUserIdentityClaimsService userIdentityClaimsService,
            ICachingService cachingService,
            IToastMessageService toastService,
            IPageDialogService pageDialogService,
            IExternalModuleActionService<DrawerContext> externalModuleActionService,
            ILogger<UserWidgetViewModel> logger,
            ICommandBuilder commandBuilder
        )
        : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
        {
            _userIdentityClaimsService = userIdentityClaimsService;
            _cachingService = cachingService;
            _toastService = toastService;

            // Observing Message lets the command re-check OnSendCommandCanExecute as the text
            // changes, so sending is enabled only once something is typed.
            SendCommand = commandBuilder
                .ThatObservesProperty(() => Message)
                .Build(OnSendCommandExecute, OnSendCommandCanExecute);
        }

        public override bool ExecuteAction() => false;

        public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
        {
            await base.SetManagedItem(managedItem, entitiesPrivileges);
            
            // Resetting before any awaits means that switching to an item without a user does not
            // keep showing the previous user or picture.
            _user = null;
            UserPicture = null;

            string header = string.Empty;

            if (await ExtractEntityAsync<IMobileApplicationEntity>(managedItem) is IMobileApplicationEntity app)
            {
                header = app.Name;
                // Prefers the user logged in now and falls back to LastLoggedUser only when
                // LoggedUser is Guid.Empty.
                var user = app.LoggedUser != Guid.Empty ? app.LoggedUser : app.LastLoggedUser;
                _user = await EntityCache.GetEntityAsync<IUserEntity>(user);
                CurrentEntity = _user;

                if (_user != null)
                {
                    QuickSendAvailable = _userIdentityClaimsService.HasPrivilege("{119df527-c009-4d5d-a1d0-eecfb01db92b}");
                    // The header falls back in order: application name, then user Name, then
                    // "First Last" when both parts are present; with FirstName "Ana" and an empty
                    // LastName, Name is kept.
                    header = _user.Name;

                    if (!string.IsNullOrEmpty(_user.FirstName) && !string.IsNullOrEmpty(_user.LastName))
                    {
                        header = $"{_user.FirstName} {_user.LastName}";
                    }

                    // Not awaited, so the header is set at once and the picture arrives later
                    // through UserPicture; the loader catches and logs its own errors.
                    LoadUserPictureAsync().FireAndForget();
                }
            }

            // When the managed item is not a mobile application, the header ends up empty.
            Header = header;
        }

        private async Task LoadUserPictureAsync()
        {
            if (_user != null)
            {
                try
                {
                    Guid thumbnailId = _user.ThumbnailId;

                    // With no thumbnail id, UserPicture keeps the null set during the reset.
                    if (thumbnailId != Guid.Empty)
                    {
                        ImageSource imageSource = null;
                        var key = new EntityCacheKey(thumbnailId, "jpg");

                        // Without a caching service, imageSource stays null and UserPicture is set
                        // to null.
                        if (_cachingService is not null)
                        {
                            // The cache key is the thumbnail id plus "jpg"; on a miss the bytes
                            // come from the user's file cache, and only non-null data is written
                            // back.
                            byte[] data = await _cachingService.TryRetrieveAsync(key);

                            if (data is null)
                            {
                                IFileCacheItem image = await _user.GetFilesCacheAsync(thumbnailId);
                                data = image.Data;

                                if (data is not null)
                                {
                                    await _cachingService.InsertAsync(key, data);
                                }
                            }

                            imageSource = data.ToImageSource();
                        }

                        UserPicture = imageSource;
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError(e, "Error occured while retrieving user's picture");
                }
            }
        }

        private bool OnSendCommandCanExecute()
        {
            // Both a resolved user and non-empty text are required.
            return _user is not null && !string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// As an async void command handler it has no caller to observe exceptions, so everything
        /// is caught and reported here.
        /// </summary>
        private async void OnSendCommandExecute()
        {
            try
            {
                if (_user is not null)
                {
                    IRestResponse result = await _user.SendMessageAsync(Message, null);

                    // Only HTTP 200 counts as success; any other status, such as 204, goes to the
                    // error branch.
                    if (result.StatusCode == HttpStatusCode.OK)
                    {
                        _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_MESSAGE_SENT"));
                        // Clearing the text makes OnSendCommandCanExecute false again until new
                        // text is typed.
                        Message = string.Empty;
                        Logger.LogInformation("Sent a message, Recipient: {RecipientName} ({RecipientId})", _user.Name, _user.Id);
                    }
                    else
                    {
                        _toastService.DisplayLongToast(ResourcesProvider.GetString("STR_ERROR_SENDING_MESSAGE"));
                        Logger.LogWarning("An error has occurred while sending message to user {RecipientName} ({RecipientId}), with Http status: {HttpStatusCode}", _user.Name, _user.Id, result.StatusCode);
                    }
                }
            }
            catch (Exception e)
            {
                // The null-conditional access keeps the log call from throwing when _user is null.
                Logger.LogError(e, "An error has occurred while sending message to user {RecipientName} ({RecipientId})", _user?.Name, _user?.Id);
                _toastService.DisplayLongToast(ResourcesProvider.GetString("STR_ERROR_SENDING_MESSAGE"));
            }
        }
    }
}
