/*
 * Camera favorites provider: it gives the base entity favorites provider a camera-specific field
 * list and reports "Cameras" as its only supported entity type.
 */
using System.Collections.Generic;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Video.Services
{
    internal sealed class CameraFavoritesProvider : EntityFavoritesProvider<ICameraEntity>, ICameraFavoritesProvider
    {
        public CameraFavoritesProvider(IUserFavoritesService userFavoritesService, IWorkspaceSecurityCenterClient workspaceSecurityClient, ILogger<CameraFavoritesProvider> logger) : base(userFavoritesService, workspaceSecurityClient, logger)
        {
            // Field names handed to the base provider through its EntityFavoritesFields property.
            EntityFavoritesFields = new string[] { "Id", "ThumbnailId" };
        }

        public override ISet<string> GetSupportedEntityTypes()
        {
            return new HashSet<string>() { "Cameras" };
        }
    }
}
