using System;

namespace Lantedor.Mobile.Sipelia.Data.Domain;

/// <summary>
/// An entity as represented by Sipelia.
/// </summary>
/// <param name="Id">Its ID.</param>
/// <param name="Type">Its type.</param>
public record Entity(Guid Id, EntityType Type);
