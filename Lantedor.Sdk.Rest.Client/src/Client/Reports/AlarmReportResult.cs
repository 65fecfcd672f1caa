/*
 * Converts an alarm report response into AlarmInstance records. ParseSpecificResponse reads the
 * column set and the rows from the JSON body, builds one AlarmInstance per row by reading each
 * field by column name with GetSafeValue, and keeps the records in AlarmInstances. GetResults
 * returns those same objects under the common IReportInstanceResult type. AlarmInstances is
 * assigned only during parsing, so GetResults needs ParseSpecificResponse to have run.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

/// <summary>
/// This report returns the details about alarm instances.
/// </summary>
public class AlarmReportResult : ReportResult, IAlarmReportResult
{
    /// <summary>
    /// Null until ParseSpecificResponse assigns it. The protected setter stops outside code from
    /// replacing the list.
    /// </summary>
    public List<IAlarmInstance> AlarmInstances { get; protected set; }

    /// <summary>
    /// Leaves AlarmInstances null.
    /// </summary>
    public AlarmReportResult()
    {
    }

    /// <summary>
    /// Passes the JSON object to the ReportResult constructor and adds no parsing of its own here.
    /// </summary>
    public AlarmReportResult(JObject obj) : base(obj)
    {
    }

    /// <summary>
    /// Get report results.
    /// </summary>
    /// <returns>
    /// List of results.
    /// </returns>
    public override IList<Interfaces.IReportInstanceResult> GetResults()
    {
        // Returns a new list that holds the same instances. If AlarmInstances is null, Cast throws
        // ArgumentNullException.
        return AlarmInstances.Cast<IReportInstanceResult>().ToList();
    }

    protected override void ParseSpecificResponse(JObject body)
    {
        // The columns are read once and reused for every field of every row, so values are matched
        // by column name.
        var columns = GetColumn(body);
        var rows = GetRows(body);

        // The list is recreated on each parse, so a second call replaces the earlier instances.
        // Zero rows leave an empty list.
        AlarmInstances = [];
        foreach (var row in rows)
        {
            // The type argument of each GetSafeValue call fixes the field's type. OfflinePeriod is
            // read as byte, Latitude and Longitude as double, and times such as AckTime and
            // InvestigatedTime as non-nullable DateTime.
            var alarmInstance = new AlarmInstance
            {
                InstanceID = GetSafeValue<int>("InstanceID", row, columns),
                Guid = GetSafeValue<System.Guid>("Guid", row, columns),
                TriggerTime = GetSafeValue<System.DateTime>("TriggerTime", row, columns),
                TriggerEntity = GetSafeValue<System.Guid>("TriggerEntity", row, columns),
                TriggerEvent = GetSafeValue<string>("TriggerEvent", row, columns),
                CustomEventId = GetSafeValue<int>("CustomEventId", row, columns),
                CreationTime = GetSafeValue<System.DateTime>("CreationTime", row, columns),
                AckTime = GetSafeValue<System.DateTime>("AckTime", row, columns),
                AckBy = GetSafeValue<System.Guid>("AckBy", row, columns),
                AckReason = GetSafeValue<string>("AckReason", row, columns),
                ExternalInstanceID = GetSafeValue<int>("ExternalInstanceID", row, columns),
                OfflinePeriod = GetSafeValue<byte>("OfflinePeriod", row, columns),
                TriggerEventSubType = GetSafeValue<int>("TriggerEventSubType", row, columns),
                State = GetSafeValue<string>("State", row, columns),
                InvestigatedBy = GetSafeValue<System.Guid>("InvestigatedBy", row, columns),
                InvestigatedTime = GetSafeValue<System.DateTime>("InvestigatedTime", row, columns),
                HasSourceCondition = GetSafeValue<bool>("HasSourceCondition", row, columns),
                DynamicContent = GetSafeValue<string>("DynamicContent", row, columns),
                Priority = GetSafeValue<int>("Priority", row, columns),
                Latitude = GetSafeValue<double>("Latitude", row, columns),
                Longitude = GetSafeValue<double>("Longitude", row, columns),
                DynamicContextBy = GetSafeValue<System.Guid>("DynamicContextBy", row, columns),
                DynamicContextByString = GetSafeValue<string>("DynamicContextByString", row, columns),
                SourceDynamicContextBy = GetSafeValue<System.Guid>("SourceDynamicContextBy", row, columns),
                SourceDynamicContextByString = GetSafeValue<string>("SourceDynamicContextByString", row, columns),
                AckByString = GetSafeValue<string>("AckByString", row, columns),
                SourceAckBy = GetSafeValue<System.Guid>("SourceAckBy", row, columns),
                SourceAckByString = GetSafeValue<string>("SourceAckByString", row, columns),
            };

            // The instances keep the order in which GetRows returns the rows.
            AlarmInstances.Add(alarmInstance);
        }
    }

    /// <summary>
    /// One row of the alarm report. Deriving from ReportInstanceResult lets GetResults expose it
    /// through the shared result type.
    /// </summary>
    public class AlarmInstance : ReportInstanceResult, IAlarmInstance
    {
        public int InstanceID { get; set; }
        public System.Guid Guid { get; set; }
        public System.DateTime TriggerTime { get; set; }
        public System.Guid TriggerEntity { get; set; }
        public string TriggerEvent { get; set; }
        public int CustomEventId { get; set; }
        public System.DateTime CreationTime { get; set; }
        public System.DateTime AckTime { get; set; }
        public System.Guid AckBy { get; set; }
        public string AckReason { get; set; }
        public int ExternalInstanceID { get; set; }
        public byte OfflinePeriod { get; set; }
        public int TriggerEventSubType { get; set; }
        public string State { get; set; }
        public System.Guid InvestigatedBy { get; set; }
        public System.DateTime InvestigatedTime { get; set; }
        public bool HasSourceCondition { get; set; }
        public string DynamicContent { get; set; }
        public int Priority { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// Several identity fields come in pairs, a Guid and a string read from separate columns,
        /// such as DynamicContextBy with DynamicContextByString and AckBy with AckByString.
        /// </summary>
        public System.Guid DynamicContextBy { get; set; }
        public string DynamicContextByString { get; set; }
        public System.Guid SourceDynamicContextBy { get; set; }
        public string SourceDynamicContextByString { get; set; }
        public string AckByString { get; set; }
        public System.Guid SourceAckBy { get; set; }
        public string SourceAckByString { get; set; }
    }
}
