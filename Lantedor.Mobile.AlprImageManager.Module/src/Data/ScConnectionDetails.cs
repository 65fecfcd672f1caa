/*
 * Role and client identifiers held as Guids, stored as given without validation.
 */
using System;

namespace Lantedor.Mobile.AlprImageManager.Data;

public sealed class ScConnectionDetails
{
    public ScConnectionDetails(Guid roleId, Guid clientId)
    {
        RoleId = roleId;
        ClientId = clientId;
    }

    public Guid RoleId { get; }
    public Guid ClientId { get; }
}
