/*
 * Identifies a kind of data by source role and datum type alone, with no source identifier, so
 * every source of one type under one role shares the same key. It can be built from an IDatum,
 * from a CorrelatedDatum using its correlated type, or from a data-source registration.
 */
using System;
using Lantedor.Plugins.Correlation.Models;

namespace Lantedor.Mobile.Interfaces.Data;

public readonly struct DatumTypeKey : IEquatable<DatumTypeKey>
{
    private readonly Guid _correlatedDatumType;
    private readonly Guid _sourceRole;

    public Guid CorrelatedDatumType => _correlatedDatumType;

    public Guid SourceRole => _sourceRole;

    /// <summary>
    /// Takes the role first and the type second, the reverse of DatumKey's constructor; swapping
    /// the arguments silently produces a different key.
    /// </summary>
    public DatumTypeKey(Guid sourceRole, Guid correlatedDatumType)
    {
        _sourceRole          = sourceRole;
        _correlatedDatumType = correlatedDatumType;
    }

    public DatumTypeKey(IDatum datum)
        : this(datum.SourceRole, datum.DataType)
    {
    }

    public DatumTypeKey(CorrelatedDatum datum)
        : this(datum.SourceRole, datum.CorrelatedDatumType)
    {
    }

    public DatumTypeKey(IDataSourceRegistration registration)
        : this(registration.SourceRole, registration.DataType)
    {
    }

    public bool Equals(DatumTypeKey other)
    {
        // Both Guids must match exactly.
        return _correlatedDatumType.Equals(other._correlatedDatumType) && _sourceRole.Equals(other._sourceRole);
    }

    public override bool Equals(object obj)
    {
        return obj is DatumTypeKey other && Equals(other);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Only the type is scaled before the XOR, so two keys whose role and type values are
            // swapped usually hash differently.
            return _correlatedDatumType.GetHashCode() * 397 ^ _sourceRole.GetHashCode();
        }
    }

    public static bool operator ==(DatumTypeKey left, DatumTypeKey right)
    {
        return (left.Equals(right));
    }

    public static bool operator !=(DatumTypeKey left, DatumTypeKey right)
    {
        return (!left.Equals(right));
    }
}
