/*
 * Identifies one stream of data by datum type, source role and source identifier, for use as a
 * dictionary or set key. Keys can be built directly, by Newtonsoft.Json deserialization, from an
 * IDatum, or from a CorrelatedDatum, which supplies its correlated type as the datum type.
 */
using System;
using Lantedor.Plugins.Correlation.Models;
using Newtonsoft.Json;

namespace Lantedor.Mobile.Interfaces.Data;

public readonly struct DatumKey : IEquatable<DatumKey>
{
    private readonly string _sourceId;
    private readonly Guid   _sourceRole;
    private readonly Guid   _dataType;

    public string SourceId => _sourceId;

    public Guid SourceRole => _sourceRole;

    public Guid DataType => _dataType;

    /// <summary>
    /// Newtonsoft.Json binds constructor parameters by name, so the parameter order here, which
    /// differs from DatumTypeKey's, does not affect deserialization.
    /// </summary>
    [JsonConstructor]
    public DatumKey(Guid dataType, Guid sourceRole, string sourceId)
    {
        _sourceRole = sourceRole;
        _sourceId   = sourceId;
        _dataType   = dataType;
    }

    public DatumKey(IDatum datum)
        : this(datum.DataType, datum.SourceRole, datum.SourceId)
    {
    }

    public DatumKey(CorrelatedDatum datum)
        : this(datum.CorrelatedDatumType, datum.SourceRole, datum.SourceId)
    {
    }

    public bool Equals(DatumKey other)
    {
        // The source identifier compares case-insensitively with the invariant culture, so "CamA"
        // and "cama" give equal keys, and two null identifiers are equal.
        return string.Equals(_sourceId, other._sourceId, StringComparison.InvariantCultureIgnoreCase) && _sourceRole.Equals(other._sourceRole) && _dataType.Equals(other._dataType);
    }

    public override bool Equals(object obj)
    {
        return obj is DatumKey other && Equals(other);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Hashes the identifier with the same case-insensitive comparer that Equals uses, so
            // equal keys always hash alike; a null identifier contributes 0.
            return (_sourceId != null ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(_sourceId) : 0) * 397 ^ _sourceRole.GetHashCode() ^ _dataType.GetHashCode();
        }
    }

    /// <summary>
    /// Formats both Guids as 32 digits without hyphens and joins them to the identifier with
    /// underscores.
    /// </summary>
    public override string ToString() => $"{_dataType:N}_{_sourceRole:N}_{_sourceId}";

    public static bool operator ==(DatumKey left, DatumKey right) => left.Equals(right);

    public static bool operator !=(DatumKey left, DatumKey right) => !left.Equals(right);
}
