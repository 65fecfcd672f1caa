using Lantedor.Mobile.Sipelia.Data;

namespace Lantedor.Mobile.Sipelia.Services.API.Interfaces;

/// <summary>
/// A Sipelia Bridge Identifier.
/// </summary>
/// <param name="Id">The identifier of the Sipelia Bridge.</param>
public record BridgeId(string Id);
