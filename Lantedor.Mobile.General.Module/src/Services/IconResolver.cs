using System.Threading.Tasks;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Services;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using IAlarmInstance = Lantedor.Mobile.Interfaces.Services.IAlarmInstance;

namespace Lantedor.Mobile.General.Services;

/// <summary>
/// Icons of the objects of this module: alarms and their instances, macros, threat levels, users
/// and mobile applications, also when they stand on a map. Anything else is left to the other
/// resolvers.
/// </summary>
internal sealed class IconResolver : IconResolverBase
{
    public IconResolver() : base(0)
    {
    }

    /// <inheritdoc />
    public override Task<Icons?> ResolveAsync(object target)
    {
        Icons? icon = target switch
        {
            IAlarmInstance => Icons.Alarm,
            IAlarmEntity => Icons.Alarm,
            IMacroEntity => Icons.Macro,
            IThreatLevelEntity => Icons.SirenBright,
            IUserEntity => Icons.User,
            IApplicationEntity => Icons.Application,
            IMapObject mapObject when mapObject.Type == EntityTypeId.Alarm => Icons.Alarm,
            IMapObject mapObject when mapObject.Type == EntityTypeId.MobileUser => Icons.User,
            _ => null,
        };

        return Task.FromResult(icon);
    }
}
