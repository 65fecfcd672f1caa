/*
 * Compares entity items by the Id of the entity each one wraps, reusing EntityComparer.
 */
using System.Collections.Generic;

namespace Lantedor.Mobile.Interfaces.Data;

public sealed class EntityItemComparer : IEqualityComparer<IEntityItem>
{
    private readonly EntityComparer _entityComparer = new ();

    public bool Equals(IEntityItem entityItem1, IEntityItem entityItem2)
    {
        // Both items must be non-null; EntityComparer handles null Entity values.
        return _entityComparer.Equals(entityItem1.Entity, entityItem2.Entity);
    }

    public int GetHashCode(IEntityItem item)
    {
        // Needs a non-null Entity; hashing by Id keeps this consistent with Equals.
        return item.Entity.Id.GetHashCode();
    }
}
