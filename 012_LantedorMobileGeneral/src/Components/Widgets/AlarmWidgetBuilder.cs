using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.General.Components.Widgets.ViewModels;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Mobile.General.Components.Widgets;

/// <summary>
/// Widget of an alarm entity: its name and the button that triggers it.
/// </summary>
public sealed class AlarmWidgetBuilder : WidgetBuilderBase
{
    public AlarmWidgetBuilder(IContainerProvider container) : base(container, 0)
    {
    }

    public override Guid UniqueId => new("{0E5B7F3C-8A21-4C9D-B6E4-3F1A2D7C9E51}");

    public override Dictionary<string, FieldList> EntityCacheFields => new()
    {
        { "Alarms", new FieldList(["Priority", "Color"]) }
    };

    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null)
    {
        var drawerContext = new EntityDrawerContext(Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService);
        await drawerContext.InitializeAsync(Workspace, context, entityCache);
        return drawerContext;
    }

    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context) => InstanciateViewModel<AlarmWidgetViewModel>(context);

    public override async Task<bool> IsSupported(IWidgetViewContext context)
    {
        if (context.ManagedItems.Count != 1)
        {
            return false;
        }

        return context.ManagedItems.First() switch
        {
            IAlarmEntity => true,
            IEntityMapObject mapObject => await IsMapObjectOfTypeAsync(context, mapObject, "Alarms"),
            _ => false,
        };
    }

    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context) =>
        Task.FromResult<IList<Type>>(new List<Type> { typeof(IAlarmEntity) });
}
