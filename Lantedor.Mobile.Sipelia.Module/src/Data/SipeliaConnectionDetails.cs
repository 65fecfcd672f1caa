/*
 * Holds the role and client ids used for a connection.
 */
namespace Lantedor.Mobile.Sipelia.Data;

public record SipeliaConnectionDetails(Guid RoleId, Guid ClientId);
