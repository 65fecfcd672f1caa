/*
 * Treats two entities as equal when they have the same Id, even if they are different instances.
 */
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Data;

public sealed class EntityComparer : IEqualityComparer<IEntity>
{
    public bool Equals(IEntity entity1, IEntity entity2)
    {
        // Settles the same-instance case and the both-null case before any Id is read.
        if (ReferenceEquals(entity1, entity2))
        {
            return true;
        }

        if (entity1 is null || entity2 is null)
        {
            return false;
        }

        return entity1.Id == entity2.Id;
    }

    public int GetHashCode(IEntity entity)
    {
        // Expects a non-null entity; the hash comes from Id alone so it matches Equals.
        return entity.Id.GetHashCode();
    }
}
