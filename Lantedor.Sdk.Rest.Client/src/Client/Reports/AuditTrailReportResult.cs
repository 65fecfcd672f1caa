using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

/// <summary>
/// Audit trail report result, contains a list of instances
/// Do not use this class as a model, it is part of the SDK
/// </summary>
public class AuditTrailReportResult : ReportResult, IAuditTrailReportResult
{
    /// <summary>
    /// List of Audit trails entities
    /// </summary>
    public List<IAuditTrail> AuditTrails { get; protected set; }

    /// <summary>
    /// Default constructor needed to build object manually if needed
    /// </summary>
    public AuditTrailReportResult()
    {
    }

    /// <summary>
    /// Constructor based on a body response which will fill all properties 
    /// </summary>
    /// <param name="obj">Body response</param>
    public AuditTrailReportResult(JObject obj) :
        base(obj)
    {
    }

    /// <inheritdoc cref="ReportResult.GetResults()"/>
    public override IList<IReportInstanceResult> GetResults()
    {
        // AuditTrails is only set by ParseSpecificResponse; on an instance built with the default
        // constructor it stays null until parsed, and this call then throws.
        return AuditTrails.Cast<IReportInstanceResult>().ToList();
    }

    /// <summary>
    /// Instance that hold a audit trail entity information
    /// </summary>
    public class AuditTrail : ReportInstanceResult, IAuditTrail
    {
        /// <inheritdoc cref="IAuditTrail.ID"/>
        public int ID { get; set; }
        /// <inheritdoc cref="IAuditTrail.Guid"/>
        public Guid Guid { get; set; }
        /// <inheritdoc cref="IAuditTrail.ModificationTimestamp"/>
        public DateTime ModificationTimestamp { get; set; }
        /// <inheritdoc cref="IAuditTrail.ModifiedBy"/>
        public Guid ModifiedBy { get; set; }
        /// <inheritdoc cref="IAuditTrail.SourceApp"/>
        public Guid SourceApp { get; set; }
        /// <inheritdoc cref="IAuditTrail.Name"/>
        public string Name { get; set; }
        /// <inheritdoc cref="IAuditTrail.ModifiedByString"/>
        public string ModifiedByString { get; set; }
        /// <inheritdoc cref="IAuditTrail.SourceAppString"/>
        public string SourceAppString { get; set; }
        /// <inheritdoc cref="IAuditTrail.Machine"/>
        public string Machine { get; set; }
        /// <inheritdoc cref="IAuditTrail.SourceAppVersion"/>
        public string SourceAppVersion { get; set; }
        /// <inheritdoc cref="IAuditTrail.PropertyId"/>
        public Guid PropertyId { get; set; }
        /// <inheritdoc cref="IAuditTrail.Value"/>
        public string Value { get; set; }
        /// <inheritdoc cref="IAuditTrail.TransactionId"/>
        public Guid TransactionId { get; set; }
        /// <inheritdoc cref="IAuditTrail.FederationMachineName"/>
        public string FederationMachineName { get; set; }
        /// <inheritdoc cref="IAuditTrail.FederationUserId"/>
        public Guid FederationUserId { get; set; }
        /// <inheritdoc cref="IAuditTrail.FederationUsername"/>
        public string FederationUsername { get; set; }
        /// <inheritdoc cref="IAuditTrail.ApplicationType"/>
        public string ApplicationType { get; set; }
        /// <inheritdoc cref="IAuditTrail.Type"/>
        public string Type { get; set; }
    }

    /// <inheritdoc cref="ReportResult.ParseSpecificResponse"/>
    protected override void ParseSpecificResponse(JObject body)
    {
        // Rows are read by column name through the header, so a value is found by name whatever
        // the column order in the response.
        var columnsHeader = GetColumn(body);
        var rows = GetRows(body);

        // The list is always replaced, so an empty row set leaves AuditTrails empty rather than
        // null.
        AuditTrails = new List<IAuditTrail>();

        foreach (var row in rows)
        {
            var auditTrail = new AuditTrail();

            // Each property is looked up by its own name as the column key; renaming a property
            // changes which column it reads, so names must keep matching the server columns.
            auditTrail.ID = GetSafeValue<int>(nameof(auditTrail.ID), row, columnsHeader!);
            auditTrail.Guid = GetSafeValue<Guid>(nameof(auditTrail.Guid), row, columnsHeader!);
            auditTrail.ModificationTimestamp = GetSafeValue<DateTime>(nameof(auditTrail.ModificationTimestamp), row, columnsHeader!);
            auditTrail.ModifiedBy = GetSafeValue<Guid>(nameof(auditTrail.ModifiedBy), row, columnsHeader!);
            auditTrail.SourceApp = GetSafeValue<Guid>(nameof(auditTrail.SourceApp), row, columnsHeader!);
            auditTrail.Name = GetSafeValue<string>(nameof(auditTrail.Name), row, columnsHeader!);
            auditTrail.ModifiedByString = GetSafeValue<string>(nameof(auditTrail.ModifiedByString), row, columnsHeader!);
            auditTrail.SourceAppString = GetSafeValue<string>(nameof(auditTrail.SourceAppString), row, columnsHeader!);
            auditTrail.Machine = GetSafeValue<string>(nameof(auditTrail.Machine), row, columnsHeader!);
            auditTrail.SourceAppVersion = GetSafeValue<string>(nameof(auditTrail.SourceAppVersion), row, columnsHeader!);
            auditTrail.PropertyId = GetSafeValue<Guid>(nameof(auditTrail.PropertyId), row, columnsHeader!);
            auditTrail.Value = GetSafeValue<string>(nameof(auditTrail.Value), row, columnsHeader!);
            auditTrail.TransactionId = GetSafeValue<Guid>(nameof(auditTrail.TransactionId), row, columnsHeader!);
            auditTrail.FederationMachineName = GetSafeValue<string>(nameof(auditTrail.FederationMachineName), row, columnsHeader!);
            auditTrail.FederationUserId = GetSafeValue<Guid>(nameof(auditTrail.FederationUserId), row, columnsHeader!);
            auditTrail.FederationUsername = GetSafeValue<string>(nameof(auditTrail.FederationUsername), row, columnsHeader!);
            auditTrail.ApplicationType = GetSafeValue<string>(nameof(auditTrail.ApplicationType), row, columnsHeader!);
            auditTrail.Type = GetSafeValue<string>(nameof(auditTrail.Type), row, columnsHeader!);

            AuditTrails.Add(auditTrail);
        }
    }
}
