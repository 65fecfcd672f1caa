using System;

namespace Lantedor.Plugins.Correlation.Models
{
    /// <summary>
    ///     A record type that is used to identify Datasources for a given CorrelatedDatum,
    ///     allowing us to uniquely key a Datasource type by a pairing of the datum and the class of datasource
    ///     that can give us extended-information about that datum.
    /// </summary>
    public struct DatumTypeKey : IEquatable<DatumTypeKey>
    {
        public Guid CorrelatedDatumType => _correlatedDatumType;

        public Guid SourceRole => _sourceRole;

        /// <summary>
        /// The first argument fills SourceRole and the second CorrelatedDatumType, so argument
        /// order matters when building keys by hand.
        /// </summary>
        public DatumTypeKey(Guid sourceRole, Guid correlatedDatumType)
        {
            _sourceRole = sourceRole;
            _correlatedDatumType = correlatedDatumType;
        }

        public DatumTypeKey(CorrelatedDatum datum) : this(datum.SourceRole, datum.CorrelatedDatumType)
        {
        }

        /// <summary>
        /// Provide a conversion from a datasource registration.
        /// </summary>
        public DatumTypeKey(DatasourceRegistration registration) : this(registration.PluginId, registration.PluginDatasourceType)
        {

        }

        public bool Equals(DatumTypeKey other)
        {
            return _correlatedDatumType.Equals(other._correlatedDatumType) && 
                _sourceRole.Equals(other._sourceRole);
        }

        public override bool Equals(object obj)
        {
            if (obj is DatumTypeKey)
            {
                return Equals((DatumTypeKey) obj);
            }
            return false;
        }

        /// <summary>
        /// The multiplier keeps keys with the two Guids swapped from hashing alike; unchecked lets
        /// the product wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (_correlatedDatumType.GetHashCode() * 397) ^ _sourceRole.GetHashCode();
            }
        }

        /// <summary>
        /// Equals on a struct boxes both values and ends in the Equals(DatumTypeKey) override, so
        /// the operators agree with the typed comparison.
        /// </summary>
        public static bool operator ==(DatumTypeKey left, DatumTypeKey right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(DatumTypeKey left, DatumTypeKey right)
        {
            return !Equals(left, right);
        }

        private readonly Guid _correlatedDatumType;
        private readonly Guid _sourceRole;
    }
}
