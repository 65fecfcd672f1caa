using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Workspace;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Components.Widgets;

/// <summary>
/// Drawer of an alarm instance: the instance, then its actions and the entities related to it
/// (its source and attached entities; cameras as video of the moment it was triggered).
/// </summary>
public sealed class AlarmInstanceDrawerContext : DrawerContextBase
{
    private readonly IAlarmService _alarmService;
    private readonly ILogger _logger;

    public AlarmInstanceDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context,
        IResourcesProviderService resourcesProviderService, IThreadService threadService, IAlarmService alarmService, ILogger logger)
        : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
    {
        _alarmService = alarmService;
        _logger = logger;
    }

    /// <summary>
    /// The instances themselves; they are no entities, so the cache has nothing to add.
    /// </summary>
    public override Task<IList<object>> GetMainEntitiesAsync(IList<object> entities)
    {
        IList<object> instances = entities?.OfType<IAlarmInstance>().Cast<object>().ToList();
        return Task.FromResult(instances is { Count: > 0 } ? instances : null);
    }

    public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items) => new EntitiesPrivileges { RequireNoPrivileges = true };

    public override async Task<IList<object>> GetSecondaryEntitiesAsync(IList<object> items)
    {
        var result = new List<object>();
        foreach (var instance in items?.OfType<IAlarmInstance>() ?? [])
        {
            // The instance again, for the widget of its actions.
            result.Add(instance);
            try
            {
                result.AddRange(await _alarmService.GetRelevantEntities(instance));
            }
            catch (Exception exception)
            {
                _logger?.LogWarning(exception, "The entities of alarm instance {InstanceId} could not be read", instance.InstanceId);
            }
        }

        return result;
    }

    public override IEntitiesPrivileges GetSecondaryEntitiesPrivileges(IList<object> secondaryEntities) => new EntitiesPrivileges { RequireNoPrivileges = true };
}
