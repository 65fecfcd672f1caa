/*
 * Supplies map icons for this module's map objects: a PatrollerMapObject gets the LngRoute icon,
 * and any other sender resolves to null, returned as an already completed task.
 */
using System.Threading.Tasks;
using Lantedor.Client.Enums;
using Lantedor.Mobile.AutoVu.Maps;
using Lantedor.Mobile.Core.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.AutoVu.Services;

/// <summary>
/// Implementation of <see cref="IIconResolver"/> for the map objects of this module.
/// </summary>
internal class IconResolver : IconResolverBase
{
    /// <inheritdoc/>
    public IconResolver()
        : base(int.MaxValue)
    {
    }

    /// <inheritdoc/>
    public override Task<Icons?> ResolveAsync(object sender)
    {
        Icons? icon = null;
        // Senders that are not IMapObject skip the lookup and yield null.
        if (sender is IMapObject mapObject)
        {
            icon = GetMapIcon(mapObject);
        }

        return Task.FromResult(icon);
    }

    private Icons? GetMapIcon(IMapObject mapObject)
    {
        if (mapObject is PatrollerMapObject)
        {
            return Icons.LngRoute;
        }

        return null;
    }
}
