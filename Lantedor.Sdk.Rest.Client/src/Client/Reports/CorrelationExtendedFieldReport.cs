/*
 * Requests the v2/reports/CorrelationExtendedField endpoint with a list of extended-field
 * descriptors. Each CorrelationRoutedExtendedField stores its values through FieldObject's
 * GetField and SetField, keyed by property name. BuildQuery writes the Fields list after the base
 * parameters, and QueryAsync parses the reply into a CorrelationExtendedFieldReportResult.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;
public class CorrelationExtendedFieldReport : CorrelationQueryBaseReport, ICorrelationExtendedFieldReport
{
    /// <summary>
    /// The list of extended fields to query.
    /// </summary>
    public List<ICorrelationRoutedExtendedField> Fields { get; protected set; } = new();

    /// <inheritdoc cref="ICorrelationRoutedExtendedField"/>
    public class CorrelationRoutedExtendedField : FieldObject, ICorrelationRoutedExtendedField
    {
        /// <inheritdoc cref="ICorrelationExtendedField.SourceRole"/>
        [Field(nameof(SourceRole))]
        public Guid SourceRole { get => GetField<Guid>(); set => SetField(value); }

        /// <inheritdoc cref="ICorrelationExtendedField.DataType"/>
        [Field(nameof(DataType))]
        public Guid DataType { get => GetField<Guid>(); set => SetField(value); }

        /// <inheritdoc cref="ICorrelationRoutedExtendedField.OriginalId"/>
        [Field(nameof(OriginalId))]
        public string OriginalId { get => GetField(); set => SetField(value); }

        /// <inheritdoc cref="ICorrelationRoutedExtendedField.AcceptedKeys"/>
        [Field(nameof(AcceptedKeys))]
        public IList<string> AcceptedKeys { get => GetFieldArray<string>(); set => SetFieldArray(value); }

        /// <summary>
        /// Calls the base initializer first, then stores a default for each field so every getter
        /// finds a value. The nameof keys keep the stored names equal to the property and attribute
        /// names.
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
            SetField(nameof(SourceRole), Guid.Empty);
            SetField(nameof(DataType), Guid.Empty);
            SetField(nameof(OriginalId), "");
            // The explicit string type argument matches the GetFieldArray<string> call in
            // AcceptedKeys.
            SetFieldArray<string>(nameof(AcceptedKeys), new List<string>());
        }
    }
    public CorrelationExtendedFieldReport()
        : base("v2/reports/CorrelationExtendedField")
    {
        SupportStreamedResponse = true;
    }

    public async Task<ICorrelationExtendedFieldReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
    {
        // Unlike the datum reports, this report parses into its own result type.
        return await client.QueryAsync<CorrelationExtendedFieldReportResult>(this, token);
    }

    internal override void BuildQuery(ref StringBuilder query)
    {
        base.BuildQuery(ref query);
        // Each descriptor is written as a field object, in the same way as Keys in
        // CorrelationDatumsByIdReport.
        QueryHelper.BuildFieldObjectList(ref query, nameof(Fields), Fields);
    }
}
