namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

/// <summary>
/// Ids of the localized texts a role asks the server for through ResourceTask.GetResourceAsync.
/// </summary>
public static class ResourceId
{
    /// <summary>
    /// Diagnostic text shown while the role has lost its connection to the directory.
    /// </summary>
    public const int RoleServiceUnavailable = 1;

    /// <summary>
    /// Diagnostic text shown when the role failed to initialize.
    /// </summary>
    public const int ErrorDurringInitMessage = 2;
}
