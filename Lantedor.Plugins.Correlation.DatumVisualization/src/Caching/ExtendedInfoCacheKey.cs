/*
 * Identifies one extended-information cache entry by pairing a datum key with an extended field
 * name. Two keys are equal when their datums are equal and their field names match ordinally and
 * case-sensitively, with two nulls counting as equal. Hashing mixes both parts, so equal keys hash
 * alike.
 */
using System;
using Lantedor.Plugins.Correlation.Models;

namespace Lantedor.Plugins.Correlation.DatumVisualization.Caching
{
    public struct ExtendedInfoCacheKey : IEquatable<ExtendedInfoCacheKey>
    {
        public DatumKey Datum { get; }
        public string ExtendedField { get; }

        public ExtendedInfoCacheKey(DatumKey key, string extKey)
        : this()
        {
            Datum = key;
            ExtendedField = extKey;
        }

        public bool Equals(ExtendedInfoCacheKey other)
        {
            return Datum.Equals(other.Datum) && string.Equals(ExtendedField, other.ExtendedField);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (obj is ExtendedInfoCacheKey v)
                return Equals(v);

            return false;
        }

        public override int GetHashCode()
        {
            // Inside unchecked, the datum hash can overflow when multiplied by 397 before the XOR.
            // A null field name contributes 0.
            unchecked
            {
                // ReSharper disable once AssignNullToNotNullAttribute
                return (Datum.GetHashCode() * 397) ^ (ExtendedField != null ? ExtendedField.GetHashCode() : 0);
            }
        }

        public static bool operator ==(ExtendedInfoCacheKey left, ExtendedInfoCacheKey right) => left.Equals(right);
        public static bool operator !=(ExtendedInfoCacheKey left, ExtendedInfoCacheKey right) => !left.Equals(right);
    }
}
