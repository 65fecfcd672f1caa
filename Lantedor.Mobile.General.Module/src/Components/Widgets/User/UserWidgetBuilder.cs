/*
 * Builds the user widget: it names the cache fields to load for applications and users, creates
 * and initializes the UserDrawerContext, creates UserWidgetViewModel, and decides support from the
 * managed items. Support needs exactly one item that is either an application entity or a map
 * object of type "Applications".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.General.Components.Widgets.User.ViewModels;
using Lantedor.Mobile.General.Components.Widgets.Web.Views;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Mobile.General.Components.Widgets.User;

public sealed class UserWidgetBuilder : WidgetBuilderBase
{
    /// <summary>
    /// The getter builds a new dictionary on every read, keyed by entity type name, with the fields
    /// to fetch for each type.
    /// </summary>
    public override Dictionary<string, FieldList> EntityCacheFields => new()
    {
        {
            "Applications", new FieldList(["LastLoggedUser", "LoggedUser", "LastLoggedTimestamp", "MobileVideoUnitId"])
        },
        {
            "Users", new FieldList(["FirstName", "LastName", "ThumbnailId"])
        }
    };

    public override Guid UniqueId => new("{11ABA600-9A62-467F-8CE5-508C14C47F41}");

    public UserWidgetBuilder(IContainerProvider container) : base(container, 0)
    {
    }

    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask? entityCache = null)
    {
        var drawerContext = new UserDrawerContext(Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService);
        // Initialization finishes before the context is returned, so callers receive a ready
        // context; entityCache may be null.
        await drawerContext.InitializeAsync(Workspace, context, entityCache);

        return drawerContext;
    }

    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context)
    {
        return InstanciateViewModel<UserWidgetViewModel>(context);
    }

    public override async Task<bool> IsSupported(IWidgetViewContext context)
    {
        var items = context.ManagedItems;
        // Zero or several managed items are never supported, even if each one alone would be.
        if (items.Count == 1)
        {
            var item = items.FirstOrDefault();
            if (item is IApplicationEntity)
                return true;
            else if (item is IEntityMapObject mapObject)
                return await IsMapObjectOfTypeAsync(context, mapObject, "Applications");
        }

        return false;
    }

    /// <summary>
    /// Lists only IApplicationEntity; the list is already complete, so it is wrapped with
    /// Task.FromResult.
    /// </summary>
    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context)
    {
        var types = new List<Type>
        {
            typeof(IApplicationEntity),
        };
        return Task.FromResult<IList<Type>>(types);
    }
}
