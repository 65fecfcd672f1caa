/*
 * Supplies the event icon for senders that are MobileMapObject map objects and no icon for
 * anything else, returning the result as an already completed task.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Maps.Services
{
    /// <summary>
    /// Icon resolver for Maps related objects.
    /// </summary>
    internal class IconResolver : IconResolverBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public IconResolver()
            : base(int.MaxValue)
        {
        }

        /// <inheritdoc />
        public override Task<Icons?> ResolveAsync(object sender)
        {
            Icons? icon = null;

            // Senders that are not map objects fall through with a null icon, so callers get no
            // icon rather than an error.
            if (sender is IMapObject mapObject)
            {
                icon = GetMapIcon(mapObject);
            }

            return Task.FromResult(icon);
        }

        private Icons? GetMapIcon(IMapObject mapObject)
        {
            if (mapObject is MobileMapObject)
                return Icons.Event;
            return null;
        }
    }
}
