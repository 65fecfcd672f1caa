using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.Sipelia.Data.API;

/// <summary>
/// An API device as received from from the server.
/// </summary>
/// <param name="Id">Its ID.</param>
/// <param name="AttachedEntities">List of attached entities.</param>
public record ApiDevice(Guid Id, ISet<ApiEntity> AttachedEntities);
