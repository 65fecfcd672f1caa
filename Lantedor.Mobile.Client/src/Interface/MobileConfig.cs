using Lantedor.Sdk.Rest.Client.Role.CodeGeneration;

namespace Lantedor.Mobile.Interface.Configuration
{
    /// <summary>
    /// Configuration of the mobile server role, as the config tool stores it.
    /// </summary>
    public class MobileConfig : RestParameter
    {
    }
}
