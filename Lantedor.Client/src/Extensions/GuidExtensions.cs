using System;
using System.Linq;

namespace Lantedor.Client.Extensions;

/// <summary>
/// The result depends on runtime hash codes, so it must not be persisted or shared across
/// processes.
/// </summary>
public static class GuidExtensions
{
    /// <summary>
    /// Generates a unique integer for the given GUID using hashCode. NOT BACKWARD COMPATIBLE. There are no guarantee that
    /// it will always return the same integer.
    /// </summary>
    /// <remarks>
    /// HashCode for given inputs can change from one framework version to another.
    /// </remarks>
    public static int GenerateUniqueInt(this Guid guid, params object[] objects)
    {
        var hash = guid.GetHashCode();
        foreach (var obj in objects)
        {
            // Because XOR is used, order does not matter and equal pairs cancel out: passing x
            // twice leaves the GUID hash unchanged.
            hash ^= obj.GetHashCode();
        }

        return hash;
    }
}
