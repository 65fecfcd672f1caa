/*
 * Map object for an intercom entity that counts as equal to another when their entity id, provider
 * id and link all match.
 */
using System;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Sipelia.Maps;

public sealed class IntercomMapObject : EntityMapObject, IEquatable<IntercomMapObject>
{
    public IntercomMapObject(Guid providerId, IMapObject source, Guid entityId) : base(providerId, source, entityId)
    {
    }

    //Custom equals to prevent icon from flashing every minute
    public bool Equals(IntercomMapObject other)
    {
        // Two null links count as equal, while a null link against a set link doesn't.
        return other != null &&
               EntityId == other.EntityId &&
               ProviderId == other.ProviderId &&
               (Link == null && other.Link == null || Link != null && other.Link != null && Link.GetValueOrDefault() == other.Link.GetValueOrDefault());
    }
}
