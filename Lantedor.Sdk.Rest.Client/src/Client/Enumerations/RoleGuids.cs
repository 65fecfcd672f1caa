using System;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

/// <summary>
/// Role type identifiers the client names in requests that a role carries out on its behalf.
/// </summary>
public static class RoleGuids
{
    /// <summary>
    /// The map manager role, which serves the tiles of image maps.
    /// </summary>
    public static readonly Guid MapManagerRole = new("{5e0f7a3c-2b94-4d61-9c08-7a1d3e6b4f25}");
}
