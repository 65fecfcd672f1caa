using System;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.General.Components.Widgets.ViewModels;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.General.Components.Widgets;

/// <summary>
/// Widget of a macro: its name and the button that runs it.
/// </summary>
public sealed class MacroWidgetBuilder : EntityWidgetBuilderBase<IMacroEntity, MacroWidgetViewModel>
{
    public MacroWidgetBuilder(IContainerProvider container) : base(container)
    {
    }

    public override Guid UniqueId => new("{6C2D9A14-3E7B-4F05-9B8A-1D4E6F2A8C73}");

    protected override string EntityType => "Macros";
}
