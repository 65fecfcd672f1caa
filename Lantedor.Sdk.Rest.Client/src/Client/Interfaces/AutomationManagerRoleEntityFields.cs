/*
 * Adds three automation-manager property names to those from PluginRoleEntityFields, which stay
 * reachable through this class.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class AutomationManagerRoleEntityFields : PluginRoleEntityFields
    {
        public const string DefaultAutomationRoleField = "DefaultAutomationRole";
        public const string DiscardIntervalSecField = "DiscardIntervalSec";
        public const string MaximumQueueLengthField = "MaximumQueueLength";
    }
}
