/*
 * Value-type identity for a correlated datum, built from its type Guid, source role Guid and
 * source id. Equality, the hash and the operators all compare the source id ignoring case under
 * the invariant culture and the two Guids exactly. This lets the key be used in dictionaries and
 * sets.
 */
namespace Lantedor.Plugins.Correlation.Models
{
    using System;

    using Newtonsoft.Json;

    public struct DatumKey : IEquatable<DatumKey>
    {
        #region Fields

        private readonly string _sourceId;
        private readonly Guid _sourceRole;
        private readonly Guid _dataType;

        #endregion

        #region Properties

        public string SourceId => _sourceId;

        public Guid SourceRole => _sourceRole;

        public Guid DataType => _dataType;
        
        #endregion

        #region ctor

        /// <summary>
        /// Newtonsoft.Json uses this constructor to rebuild a key from its three public properties,
        /// since the struct exposes no setters.
        /// </summary>
        [JsonConstructor]

        public DatumKey(Guid dataType, Guid sourceRole, string sourceId)
        {
            _sourceRole = sourceRole;
            _sourceId = sourceId;
            _dataType = dataType;
        }

        public DatumKey(CorrelatedDatum datum): this(datum.CorrelatedDatumType, datum.SourceRole, datum.SourceId)
        {
        }

        #endregion

        #region Public Methods and Operators

        public bool Equals(DatumKey other)
        {
            // For example, the source ids "ABC" and "abc" match, and two null ids also match.
            return (string.Equals(_sourceId, other._sourceId, StringComparison.InvariantCultureIgnoreCase) &&
                    _sourceRole.Equals(other._sourceRole) &&
                    _dataType.Equals(other._dataType));
        }

        public override bool Equals(object obj)
        {
            if (obj is DatumKey key)
            {
                return Equals(key);
            }
            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The id is hashed with the same ignore-case comparer that Equals uses, so keys
                // that compare equal always hash equal; a null id contributes 0.
                return ((_sourceId != null
                            ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(_sourceId)
                            : 0) * 397) ^ _sourceRole.GetHashCode() ^ _dataType.GetHashCode();
            }
        }

        public override string ToString()
        {
            // The Guids use the "N" format (32 hex digits, no hyphens) and are joined to the id
            // with underscores.
            return $"{_dataType:N}_{_sourceRole:N}_{_sourceId}";
        }

        #endregion

        public static bool operator ==(DatumKey left, DatumKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DatumKey left, DatumKey right)
        {
            return !left.Equals(right);
        }
    }
}
