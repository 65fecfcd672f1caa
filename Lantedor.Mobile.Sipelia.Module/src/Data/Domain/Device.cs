using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.Sipelia.Data.Domain;

/// <summary>
/// A device as represented by Sipelia.
/// </summary>
/// <param name="Id">Its ID.</param>
/// <param name="AttachedEntities">List of attached entities.</param>
public record Device(Guid Id, ISet<Entity> AttachedEntities);
