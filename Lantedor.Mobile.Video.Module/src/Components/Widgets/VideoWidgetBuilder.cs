/*
 * Declares video widget support for cameras. IsSupported requires the mobile video feature and
 * then decides from the first managed item that matches one of its cases. That item can be an
 * entity whose EntityType is "Cameras", a map object the base helper confirms as a camera, or
 * VideoWidgetData. The drawer context is a VideoDrawerContext, and the builder also declares the
 * camera cache fields and the types it accepts when several items are managed.
 */
using Lantedor.Client;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interface.Configuration;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Video.Components.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Threading.Tasks;
using IWidgetViewContext = Lantedor.Mobile.Interfaces.Data.IWidgetViewContext;
using Constants = Lantedor.Mobile.Interfaces.Constants;

namespace Lantedor.Mobile.Video.Components.Widgets;

public sealed class VideoWidgetBuilder : WidgetBuilderBase, IMultipleItemsWidgetBuilder
{
    /// <summary>
    /// A new dictionary is built on each access, mapping "Cameras" to the camera field list.
    /// </summary>
    public override Dictionary<string, FieldList> EntityCacheFields => new ()
    {
        {"Cameras", Constants.CameraEntityCacheFieldList }
    };

    /// <summary>
    /// The multi-item types list the camera interface, the concrete camera type and widget data.
    /// </summary>
    public List<Type> ManagedMultipleItemsTypes => new () { typeof(ICameraEntity), typeof(CameraEntity), typeof(VideoWidgetData) };

    public override Guid UniqueId => new("{D827575B-0CA8-4D54-A920-A3448C86A84D}");

    public VideoWidgetBuilder(IContainerProvider container)
        : base(container)
    {
    }

    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null)
    {
        var drawerContext = new VideoDrawerContext(this.Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService);
        await drawerContext.InitializeAsync(this.Workspace, context, entityCache);
        return drawerContext;
    }

    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context) => InstanciateViewModel<VideoWidgetViewModel>(context);

    public override async Task<bool> IsSupported(IWidgetViewContext context)
    {
        // When the feature is off, no item is inspected.
        if (!RoleFeatureService.IsEnabled(KnownFeatures.MobileVideoId)) return false;

        var items = context.ManagedItems;
        // The loop returns at the first item that matches any case, and items matching none are
        // skipped. For [unmatched object, door entity], the door decides and gives false because
        // its EntityType is not "Cameras".
        foreach (var entity in items)
        {
            

                switch (entity)
                {
                    case IEntity e:
                        return e.EntityType == "Cameras";
                    case IEntityMapObject mapObject:
                        return await IsMapObjectOfTypeAsync(context, mapObject, "Cameras");
                    case VideoWidgetData widgetData:
                        return true;
                }
        }

        // Reached for an empty list or when no item matched any case.
        return false;
    }

    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context)
    {
        // Only ICameraEntity is reported here, although ManagedMultipleItemsTypes lists three
        // types.
        return Task.FromResult<IList<Type>>(new List<Type> { typeof(ICameraEntity) });
    }
}
