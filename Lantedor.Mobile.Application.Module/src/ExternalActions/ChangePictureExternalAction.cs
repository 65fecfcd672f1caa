/*
 * Profile action that lets the user choose a gallery photo as their thumbnail. Visibility is set
 * at construction and refreshed on each claims change, requiring a non-empty user id and the
 * privilege declared in the attribute. Execution refuses on demo systems, loads the user with only
 * ThumbnailId, asks before replacing an existing picture, then caches the new image under a fresh
 * id, saves the entity, removes the old cached file and reloads the entity before notifying the
 * context.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using static Lantedor.Sdk.Rest.Client.Client.Model.Entity;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.ExternalActions
{
    [PrivilegeUsage("3e421c07-625b-4fd8-9fcf-4a40304fbebd")]
    internal sealed class ChangePictureExternalAction : ExternalModuleActionBase<ProfileActionsContext>
    {
        private readonly IUserIdentityClaimsService _userIdentityClaimsService;
        private readonly IPictureService _pictureService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IEntityGetter _entityGetter;
        private readonly IEntityUpdater _entityUpdater;
        private readonly ILogger _logger;
        private readonly IDemoSystemService _demoSystemService;
        private readonly IResourcesProviderService _resourcesProviderService;
        private readonly IToastMessageService _toastMessageService;

        public ChangePictureExternalAction(IDemoSystemService demoSystemService,
            IToastMessageService toastMessageService,
            IUserIdentityClaimsService userIdentityClaimsService,
            IResourcesProviderService resourcesProviderService,
            IPictureService pictureService,
            IPageDialogService pageDialogService,
            IEntityGetter entityGetter,
            IEntityUpdater entityUpdater,
            ILogger<ChangePictureExternalAction> logger,
            ICommandBuilder commandBuilder)
            : base(commandBuilder)
        {
            _demoSystemService = demoSystemService;
            _toastMessageService = toastMessageService;
            _resourcesProviderService = resourcesProviderService;
            _userIdentityClaimsService = userIdentityClaimsService;
            _userIdentityClaimsService.ClaimsChanged += OnUserClaimsChanged;
            _pictureService = pictureService;
            _pageDialogService = pageDialogService;
            _entityGetter = entityGetter;
            _entityUpdater = entityUpdater;
            _logger = logger;
            Icon = Icons.Camera;
            DisplayText = resourcesProviderService.GetString("STR_CHANGE_PICTURE");
            IsEnable = true;
            // Computed right away because it needs only claims, with no entity fetch.
            IsVisible = GetVisibility();
        }

        private void OnUserClaimsChanged(object sender, EventArgs e)
        {
            // Recomputed synchronously on each claims change; no request is involved.
            IsVisible = GetVisibility();
        }
        
        protected override async Task ExecuteAsync(ProfileActionsContext context)
        {
            
            if (_demoSystemService.IsDemoSystem())
            {
                _toastMessageService.DisplayShortToast(_resourcesProviderService.GetString("STE_MESSAGE_ERROR_CHANGE_PICTURE_DISABLED"));
                return;
            }
            
            var userEntity = await GetCurrentUserEntityAsync();
            
            // Null also covers a missing user id, where the fetch returns without a request.
            if (userEntity == null)
            {
                _logger.LogError("Error occured while fetching current user entity");
                return;
            }
            
            var oldThumbnail = userEntity.ThumbnailId;
            // Guid.Empty marks a user without a picture; only then is the replace confirmation
            // skipped.
            var replaceExistingThumbnail = oldThumbnail != Guid.Empty;

            if (replaceExistingThumbnail)
            {
                var replaceConfirmation = await _pageDialogService.DisplayAlertAsync(
                    string.Empty,
                    _resourcesProviderService.GetString("STE_MESSAGE_CONFIRM_REPLACE_PICTURE"),
                    _resourcesProviderService.GetString("STR_YES"),
                    _resourcesProviderService.GetString("STR_NO"));

                // Declining leaves the current picture and entity untouched.
                if (!replaceConfirmation)
                {
                    return;
                }
            }

            // Picks from the photo gallery; an unsuccessful result ends the action silently
            // without notifying the context.
            var result = await _pictureService.GetPictureAsync(Core.Medias.CaptureMethod.PhotoGallery, 30, default(Core.Medias.PhotoSize));

            if (result.IsSuccessful)
            {
                // A fresh id is generated each time so the new image and the old cached file can
                // coexist until the update is saved.
                var newThumbnail = Guid.NewGuid();
                
                // The image is cached under the new id before ThumbnailId points to it, so the id
                // is backed by data when the entity is saved.
                await userEntity.AddFilesCacheAsync(newThumbnail, new FileCacheItem
                {
                    Data = result.Value.Data,
                    Context = "Thumbnail"
                });

                userEntity.ThumbnailId = newThumbnail;
                
                await _entityUpdater.UpdateAsync(userEntity);
                // The old file is removed only after UpdateAsync returns; an exception from the
                // update propagates and skips this step.
                await userEntity.DeleteFilesCacheAsync(oldThumbnail);
                // Reloading after the update and deletion brings the entity back in line with what
                // was saved.
                await userEntity.ReloadAsync();
                
                context.OnActionCompleted();
            }
        }
        
        private async ValueTask<IUserEntity> GetCurrentUserEntityAsync(System.Threading.CancellationToken? cancellationToken = default)
        {
            if (!_userIdentityClaimsService.UserId.HasValue)
            {
                return null;
            }

            // Only ThumbnailId is requested, the one field ExecuteAsync reads and changes.
            var getEntityTask = _entityGetter.GetEntityAsync<IUserEntity>(_userIdentityClaimsService.UserId.Value, nameof(IUserEntity.ThumbnailId));

            if (cancellationToken.HasValue)
            {
                return await getEntityTask.WithCancellation(cancellationToken.Value);
            }

            return await getEntityTask;
        }

        private bool GetVisibility()
        {
            // The id must be present and not Guid.Empty, and the privilege must be the one
            // declared in the attribute.
            return _userIdentityClaimsService.UserId != null && _userIdentityClaimsService.UserId != Guid.Empty && _userIdentityClaimsService.HasPrivilege("3e421c07-625b-4fd8-9fcf-4a40304fbebd");
        }
    }
}
