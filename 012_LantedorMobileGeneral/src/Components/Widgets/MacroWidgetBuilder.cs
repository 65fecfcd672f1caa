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
/// Widget of a macro: its name and the button that runs it.
/// </summary>
public sealed class MacroWidgetBuilder : WidgetBuilderBase
{
    public MacroWidgetBuilder(IContainerProvider container) : base(container, 0)
    {
    }

    public override Guid UniqueId => new("{6C2D9A14-3E7B-4F05-9B8A-1D4E6F2A8C73}");

    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null)
    {
        var drawerContext = new EntityDrawerContext(Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService);
        await drawerContext.InitializeAsync(Workspace, context, entityCache);
        return drawerContext;
    }

    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context) => InstanciateViewModel<MacroWidgetViewModel>(context);

    public override async Task<bool> IsSupported(IWidgetViewContext context)
    {
        if (context.ManagedItems.Count != 1)
        {
            return false;
        }

        return context.ManagedItems.First() switch
        {
            IMacroEntity => true,
            IEntityMapObject mapObject => await IsMapObjectOfTypeAsync(context, mapObject, "Macros"),
            _ => false,
        };
    }

    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context) =>
        Task.FromResult<IList<Type>>(new List<Type> { typeof(IMacroEntity) });
}
