/*
 * Builds the widget of an alarm entity on EntityWidgetBuilderBase and asks the entity cache for
 * the Priority and Color fields of Alarms, so the support check, which reads the entity through
 * that cache, sees them.
 */
using System;
using System.Collections.Generic;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.General.Components.Widgets.ViewModels;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Mobile.General.Components.Widgets;

/// <summary>
/// Widget of an alarm entity: its name and the button that triggers it.
/// </summary>
public sealed class AlarmWidgetBuilder : EntityWidgetBuilderBase<IAlarmEntity, AlarmWidgetViewModel>
{
    public AlarmWidgetBuilder(IContainerProvider container) : base(container)
    {
    }

    public override Guid UniqueId => new("{0E5B7F3C-8A21-4C9D-B6E4-3F1A2D7C9E51}");

    public override Dictionary<string, FieldList> EntityCacheFields => new()
    {
        { "Alarms", new FieldList(["Priority", "Color"]) }
    };

    /// <summary>
    /// Map objects must carry this entity type name to get the widget.
    /// </summary>
    protected override string EntityType => "Alarms";
}
