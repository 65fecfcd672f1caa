using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

/// <summary>
/// An abstract report type which can be used to search & filter datums that match given parameters.
/// </summary>
public abstract class CorrelationDataSourceReport : CorrelationQueryBaseReport, ICorrelationDataSourceReport
{
    /// <summary>
    /// The key-value pairs you want to use to filter your search.
    /// </summary>
    public List<ICorrelationSearchParameter> AdditionalParameters { get; protected set; } = new();

    /// <summary>
    /// The optional search center of your query.
    /// </summary>
    public ICoordinate CenterPoint { get; set; }

    /// <summary>
    /// The data types of the datum
    /// </summary>
    public Guid? DataType { get; set; }

    /// <summary>
    /// The radius in meters around the latitude & longitude where the search is made.
    /// </summary>
    public double? Radius { get; set; }

    /// <summary>
    /// The timestamp used as the midpoint of your search.
    /// </summary>
    public DateTime? ReferenceTimeUtc { get; set; }

    /// <summary>
    /// The time window around search reference time.
    /// Represents a search interval (between ReferenceTimeUtc - TimeWindow/2 and ReferenceTimeUtc + TimeWindow/2).
    /// </summary>
    public TimeSpan? TimeWindow { get; set; }

    /// <summary>
    /// The endpoint url comes from the concrete subclass, which also sets whether streaming is
    /// used.
    /// </summary>
    public CorrelationDataSourceReport(string url) : base(url)
    {
    }

    internal override void BuildQuery(ref StringBuilder query)
    {
        base.BuildQuery(ref query);

        // The centre and radius make up the spatial filter; radius is in meters around the centre
        // point.
        QueryHelper.BuildFieldObjectElem(ref query, nameof(CenterPoint), CenterPoint);
        QueryHelper.BuildNullableElem(ref query, nameof(ReferenceTimeUtc), ReferenceTimeUtc);
        QueryHelper.BuildNullableElem(ref query, nameof(Radius), Radius);
        QueryHelper.BuildNullableElem(ref query, nameof(TimeWindow), TimeWindow);
        // Key-value filters are serialised as field objects through their Field attributes.
        QueryHelper.BuildFieldObjectList(ref query, nameof(AdditionalParameters), AdditionalParameters);
        QueryHelper.BuildNullableElem(ref query, nameof(DataType), DataType);
    }

    /// <summary>
    /// Filter entry sent as a field object; every property is kept in the field store, not in
    /// backing fields.
    /// </summary>
    public class CorrelationSearchParameter : FieldObject, ICorrelationSearchParameter
    {
        /// <inheritdoc cref="ICorrelationSearchParameter.FieldName"/>
        [Field(nameof(FieldName))]
        public string FieldName { get => GetField(); set => SetField(value); }

        /// <inheritdoc cref="ICorrelationSearchParameter.Value"/>
        [Field(nameof(Value))]
        public string Value { get => GetField(); set => SetField(value); }

        /// <inheritdoc cref="ICorrelationSearchParameter.VariableValueFieldName"/>
        [Field(nameof(VariableValueFieldName))]
        public string VariableValueFieldName { get => GetField(); set => SetField(value); }

        /// <inheritdoc cref="ICorrelationSearchParameter.Comparison"/>
        [Field(nameof(Comparison))]
        public string Comparison { get => GetField(); set => SetField(value); }

        /// <inheritdoc cref="ICorrelationSearchParameter.ValueType"/>
        [Field(nameof(ValueType))]
        public string ValueType { get => GetField(); set => SetField(value); }

        /// <summary>
        /// Every field starts as an empty string, so a parameter that is never assigned still sends
        /// each key with an empty value.
        /// </summary>
        public override void InitializeAllFields()
        {
            SetField(nameof(FieldName), "");
            SetField(nameof(Value), "");
            SetField(nameof(VariableValueFieldName), "");
            SetField(nameof(Comparison), "");
            SetField(nameof(ValueType), "");
        }
    }
}
