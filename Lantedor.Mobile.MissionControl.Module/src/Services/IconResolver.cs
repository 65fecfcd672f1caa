/*
 * Picks an icon for a sender. Only an incident map object gets the mission-control incident icon.
 * Any other sender, or any other kind of map object, resolves to null. The result is computed
 * synchronously and wrapped in a completed task.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Core.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.Threading.Tasks;

namespace Lantedor.Mobile.MissionControl.Services;

/// <summary>
/// IconResolver
/// </summary>
internal class IconResolver : IconResolverBase
{
  /// <summary>
  /// IconResolver
  /// </summary>
  public IconResolver() : base(int.MaxValue)
  {
  }

  /// <inheritdoc />
  public override Task<Icons?> ResolveAsync(object sender)
  {
    Icons? icons = null;

    if (sender is IMapObject mapObject)
    {
      icons = GetMapIcon(mapObject);
    }

    return Task.FromResult(icons);
  }

  private Icons? GetMapIcon(IMapObject mapObject)
  {
    // Add further map object kinds as extra arms before the discard, which catches everything
    // else.
    return mapObject switch
    {
      IMcIncidentMapObject => Icons.IconMissionControlIncident16,
      _ => null,
    };
  }
}
