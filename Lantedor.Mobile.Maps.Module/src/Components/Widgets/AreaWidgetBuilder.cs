/*
 * Decides whether the area widget applies to the current selection, and builds its drawer context
 * and view model. IsSupported turns away playback tasks and users without a given privilege. It
 * then accepts only a single managed item: either an area whose Link resolves to a map, or a
 * polygon map object tied to a map through exactly one of two routes, its AssociatedAreaId or its
 * Links. Every entity lookup goes through GetEntityFromContext with the widget context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Mobile.General.Components.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Mobile.Maps.Components.Widgets;

public sealed class AreaWidgetBuilder : WidgetBuilderBase
{
    #region Fields

    private readonly IUserIdentityClaimsService _userIdentityClaimsService;

    #endregion

    #region Properties

    /// <inheritdoc />
    public override Guid UniqueId => new Guid("d1f64f1f-1e96-4ce0-b8f0-3f8d0d930dfc");

    /// <summary>
    /// The "Areas" entry lists the Link field, which is the field IsAreaEntityValid and
    /// IsPolygonMapObjectLinkValid read to reach a map.
    /// </summary>
    public override Dictionary<string, FieldList> EntityCacheFields { get; } = new Dictionary<string, FieldList>
    {
        ["Areas"] = new FieldList(new[] { "Link" })
    };
    
    #endregion

    #region Constructors

    public AreaWidgetBuilder(IContainerProvider container, int priority, IUserIdentityClaimsService userIdentityClaimsService)
        : base(container, priority)
    {
        _userIdentityClaimsService = userIdentityClaimsService;
    }

    #endregion

    #region methods

    /// <inheritdoc />
    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, Sdk.Rest.Client.Client.Interfaces.IEntityCacheTask entityCache = null)
    {
        var drawerContext = new AreaDrawerContext(Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService);
        // The context is initialized with the workspace, widget context and optional cache before
        // it is handed out, so callers receive a ready instance.
        await drawerContext.InitializeAsync(Workspace, context, entityCache);
        return drawerContext;
    }

    /// <inheritdoc />
    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context)
        => InstanciateViewModel<AreaWidgetViewModel>(context);

    /// <inheritdoc />
    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context)
    {
        var supportedTypes = new List<Type>
        {
            typeof(IAreaEntity),
        };
        // No lookup is needed, so the fixed list is wrapped in a completed task.
        return Task.FromResult<IList<Type>>(supportedTypes);
    }

    /// <inheritdoc />
    public override async Task<bool> IsSupported(IWidgetViewContext context)
    {
        bool isSupported = false;
        IList<object> entities = context.ManagedItems;

        // A null TaskPurpose falls through to false here, so tasks with no purpose are not
        // rejected.
        if (context.TaskPurpose?.HasFlag(UserTaskPurpose.Playback) ?? false)
        {
            return false;
        }

        if (!_userIdentityClaimsService.HasPrivilege("{17574dde-92d5-430b-b4ab-24b50b48d063}"))
        {
            return false;
        }

        // Zero or several managed items, or a single item of any other type, leave isSupported
        // false.
        if (entities.Count == 1)
        {
            object entity = entities.First();

            switch (entity)
            {
                case IAreaEntity areaEntity:
                    isSupported = await IsAreaEntityValid(context, areaEntity);
                    break;
                case IPolygonMapObject polygonMapObject:
                    isSupported = await DoesPolygonMapObjectHaveOneLinkOrIdentity(context, polygonMapObject);
                    break;
            }
        }

        return isSupported;
    }

    private async Task<bool> DoesPolygonMapObjectHaveOneLinkOrIdentity(IWidgetViewContext context, IPolygonMapObject polygonMapObject)
    {
        int associatedIdentities = 0;

        // Both checks always run. For example, an AssociatedAreaId that resolves to a map plus one
        // valid area link gives 2, so the result is false.
        if (await IsPolygonMapObjectIdentityValid(context, polygonMapObject))
            associatedIdentities++;

        if (await IsPolygonMapObjectLinkValid(context, polygonMapObject))
            associatedIdentities++;

        return associatedIdentities == 1;
    }

    private async Task<bool> IsPolygonMapObjectIdentityValid(IWidgetViewContext context, IPolygonMapObject polygonMapObject)
    {
        // The identity counts only when the AssociatedAreaId resolves, through the context, to an
        // IMapEntity.
        Guid? polygonMapObjectIdentity = polygonMapObject.AssociatedAreaId;

        IEntity? mapEntity = null;
        if (polygonMapObjectIdentity.HasValue)
        {
            mapEntity = await GetEntityFromContext<IMapEntity>(context, polygonMapObjectIdentity.Value);
        }

        return mapEntity is not null;
    }

    private async Task<bool> IsPolygonMapObjectLinkValid(IWidgetViewContext context, IPolygonMapObject polygonMapObject)
    {
        var polygonMapObjectLinks = polygonMapObject.Links;

        // Each lookup is awaited. An area counts only if it resolves and has a
        // non-empty Link.
        var areaEntities = (await Task.WhenAll(polygonMapObjectLinks
        .Select(link => GetEntityFromContext<IAreaEntity>(context, link))))
        .Where(entity => entity is not null && entity.Link != Guid.Empty).ToList();

        // Two qualifying areas also give false, even when each of them would pass
        // IsAreaEntityValid on its own.
        if (areaEntities.Count == 1)
        {
            IAreaEntity? areaEntity = areaEntities.First();
            return await IsAreaEntityValid(context, areaEntity);
        }

        return false;
    }

    private async Task<bool> IsAreaEntityValid(IWidgetViewContext context, IAreaEntity areaEntity)
    {
        if (areaEntity is null)
        {
            return false;
        }

        // The area is fetched again by Id from the context, so its Link comes from the fetched
        // entity, not from the instance that was passed in.
        areaEntity = await GetEntityFromContext<IAreaEntity>(context, areaEntity.Id);

        // The method returns false when the fetched area is null or its Link holds no Guid value.
        if (areaEntity?.Link is not Guid areaLink)
        {
            return false;
        }

        // The area is valid only if its Link resolves to an IMapEntity.
        IMapEntity? associatedEntity = await GetEntityFromContext<IMapEntity>(context, areaEntity.Link);
        return associatedEntity is not null;
    }
    #endregion
}
