using System;

namespace Lantedor.Mobile.Sipelia.Data.API;

/// <summary>
/// An API entity as received from from the server.
/// </summary>
/// <param name="Id">Its ID.</param>
/// <param name="Type">Its type.</param>
public record ApiEntity(Guid Id, ApiEntityType Type);
