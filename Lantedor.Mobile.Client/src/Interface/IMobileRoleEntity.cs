using Lantedor.Mobile.Interface.Configuration;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interface
{
    /// <summary>
    /// The mobile server role and its configuration.
    /// </summary>
    public interface IMobileRoleEntity : IPluginRoleEntity
    {
        MobileConfig MobileConfig { get; set; }
    }
}
