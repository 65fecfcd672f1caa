namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Plugin role field names, added to those from RoleEntityFields. Each string must match its
    /// IPluginRoleEntity property name exactly, because it is used as the key for that field.
    /// </summary>
    public class PluginRoleEntityFields : RoleEntityFields
    {
    }
}
