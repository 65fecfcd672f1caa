/*
 * An entity map view that swaps in a camera glyph once its entity has been prefetched, then lets
 * the base class finish its own prefetch handling.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using System;

namespace Lantedor.Mobile.Maps;

[Obsolete("Use the workspace's EntityMapObjectView instead")]
class EntityMapObjectView : EntityMapObjectViewBase<IEntityMapObject>
{
    public EntityMapObjectView(IMapService mapService, IEntityMapObject entityMapObject)
        : base(mapService, entityMapObject)
    {
    }

    /// <summary>
    /// The icon is chosen before the base handler runs, so it is already in place for whatever the
    /// base does after a prefetch.
    /// </summary>
    protected override void OnEntityMapObjectPrefetched()
    {
        UpdateCameraIcon();
        base.OnEntityMapObjectPrefetched();
    }

    /// <summary>
    /// Only camera entities are touched, and other entities keep their current icon. A sub-type of
    /// exactly "PTZCamera" gets the PTZ glyph. Any other value, including null, falls to the
    /// default branch and gets the plain camera glyph.
    /// </summary>
    private void UpdateCameraIcon()
    {
        // Manage Camera sub-types, e.g.: PTZ camera
        if (Entity is ICameraEntity cameraEntity)
        {
            switch (cameraEntity.CameraSubType)
            {
                case "PTZCamera":
                    Icon = Core.Services.BufferedImageProvider.GetBufferedImage("pins/ptz_glyph.png");
                    break;
                default:
                    Icon = Core.Services.BufferedImageProvider.GetBufferedImage("pins/camera_glyph.png");
                    break;
            }
        }
    }
}
