/*
 * Cache key for an entity. Its name is the entity Guid in 32-digit form plus a file extension, and
 * two keys are equal when their names match.
 */
using System;
using System.IO;

namespace Lantedor.Mobile.Interfaces.Services;

public class EntityCacheKey : ICacheKey
{
	public EntityCacheKey(Guid entityId, string extension = "data")
	{
		EntityId = entityId;

		// "N" formats the Guid as 32 hex digits with no hyphens. ChangeExtension then appends a
		// period and the extension, giving "<digits>.data" by default; a null extension leaves
		// just the digits.
		Name = Path.ChangeExtension(entityId.ToString("N"), extension);
	}

	public Guid EntityId { get; }

	public string Name { get; }

	public bool Equals(ICacheKey other)
	{
		if (other is null)
		{
			return false;
		}

		if (ReferenceEquals(this, other))
		{
			return true;
		}

		// Compares names ordinally, so any ICacheKey with the same name matches whatever its
		// concrete type.
		return string.Equals(Name, other.Name);
	}

	public override bool Equals(object obj)
	{
		if (obj is null)
		{
			return false;
		}

		if (ReferenceEquals(this, obj))
		{
			return true;
		}

		// The object overload adds a same-runtime-type check that the ICacheKey overload does not
		// make.
		if (obj.GetType() != GetType())
		{
			return false;
		}

		return Equals((ICacheKey)obj);
	}

	public override int GetHashCode()
	{
		return Name != null ? Name.GetHashCode() : 0;
	}
}
