/*
 * Three report result types parse a response body into typed health, alarm and access control
 * records by overriding ParseSpecificResponse. All three carry the same pair of version strings in
 * their attribute. Each one gets positional rows from the inherited GetRows, builds one record per
 * row, and converts every column with ToSafeValue into the type of the matching property. The
 * mapping is purely by index, so the column order in the response must match the order read here.
 * An inserted or missing column shifts every later value into the wrong property.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.Client.BackwardReportResults
{
    [BackwardReportResult("5.8.0.0", "5.12.0.0")]
    public class BackwardHealthReportResult : HealthReportResult
    {
        public BackwardHealthReportResult() : base()
        {
        }

        public BackwardHealthReportResult(JObject obj) : base(obj)
        {
        }

        protected override void ParseSpecificResponse(JObject body)
        {
            var rows = GetRows(body);
            // The list is created fresh on each call, so parsing replaces earlier entries instead
            // of appending to them. An empty row set leaves an empty list, not a null one.
            HealthEvents = new List<IHealthEntry>();

            foreach (var row in rows)
            {
                var entry = new HealthEntry();

                // Each health row is read at indices 0 to 12, so it must hold at least 13 columns
                // in this exact order.
                entry.HealthEventId = row[0].ToSafeValue<string>();
                entry.EventSourceTypeId = row[1].ToSafeValue<string>();
                entry.SourceEntityGuid = row[2].ToSafeValue<Guid>();
                entry.EventDescription = row[3].ToSafeValue<string>();
                entry.MachineName = row[4].ToSafeValue<string>();
                entry.Timestamp = row[5].ToSafeValue<DateTime>();
                entry.SeverityId = row[6].ToSafeValue<string>();
                entry.ErrorNumber = row[7].ToSafeValue<int>();
                entry.Occurrence = row[8].ToSafeValue<long>();
                entry.IsActive = row[9].ToSafeValue<bool>();
                entry.TimeZone = row[10].ToSafeValue<string>();
                entry.ObserverEntity = row[11].ToSafeValue<Guid>();
                entry.ObservedResource = row[12].ToSafeValue<Guid>();
                HealthEvents.Add(entry);
            }
        }
    }

    [BackwardReportResult("5.8.0.0", "5.12.0.0")]
    public class BackwardAlarmReportResult : AlarmReportResult
    {
        public BackwardAlarmReportResult() : base()
        {
        }

        public BackwardAlarmReportResult(JObject obj) : base(obj)
        {
        }

        protected override void ParseSpecificResponse(JObject body)
        {
            var rows = GetRows(body);
            // The list is recreated on each call, as in the health parser. Each alarm row is read
            // at indices 0 to 20, ending with latitude and longitude as doubles.
            AlarmInstances = new List<IAlarmInstance>();
            foreach (var row in rows)
            {
                var instance = new AlarmInstance();
                instance.InstanceID = row[0].ToSafeValue<int>();
                instance.Guid = row[1].ToSafeValue<Guid>();
                instance.TriggerTime = row[2].ToSafeValue<DateTime>();
                instance.TriggerEntity = row[3].ToSafeValue<Guid>();
                instance.TriggerEvent = row[4].ToSafeValue<string>();
                instance.CustomEventId = row[5].ToSafeValue<int>();
                instance.CreationTime = row[6].ToSafeValue<DateTime>();
                instance.AckTime = row[7].ToSafeValue<DateTime>();
                instance.AckBy = row[8].ToSafeValue<Guid>();
                instance.AckReason = row[9].ToSafeValue<string>();
                instance.ExternalInstanceID = row[10].ToSafeValue<int>();
                // OfflinePeriod is read as a byte here, while the access control parser reads its
                // OfflinePeriod column as an int.
                instance.OfflinePeriod = row[11].ToSafeValue<byte>();
                instance.TriggerEventSubType = row[12].ToSafeValue<int>();
                instance.State = row[13].ToSafeValue<string>();
                instance.InvestigatedBy = row[14].ToSafeValue<Guid>();
                instance.InvestigatedTime = row[15].ToSafeValue<DateTime>();
                instance.HasSourceCondition = row[16].ToSafeValue<bool>();
                instance.DynamicContent = row[17].ToSafeValue<string>();
                instance.Priority = row[18].ToSafeValue<int>();
                instance.Latitude = row[19].ToSafeValue<double>();
                instance.Longitude = row[20].ToSafeValue<double>();
                AlarmInstances.Add(instance);
            }
        }
    }

    [BackwardReportResult("5.8.0.0", "5.12.0.0")]
    public class BackwardAccessControlReportResult : AccessControlReportResult
    {
        public BackwardAccessControlReportResult() : base()
        {
        }

        public BackwardAccessControlReportResult(JObject obj) : base(obj)
        {
        }

        protected override void ParseSpecificResponse(JObject body)
        {
            var rows = GetRows(body);
            // The list is recreated on each call. Each access control row is read at indices 0 to
            // 23, so it needs at least 24 columns.
            Events = new List<IAccessControlEvent>();
            foreach (var row in rows)
            {
                var instance = new AccessControlEvent();
                instance.EventID = row[0].ToSafeValue<int>();
                instance.EventTimestamp = row[1].ToSafeValue<DateTime>();
                instance.EventType = row[2].ToSafeValue<string>();
                instance.CustomEventId = row[3].ToSafeValue<int>();
                instance.LocalEventTimestamp = row[4].ToSafeValue<DateTime>();
                instance.TimeZone = row[5].ToSafeValue<string>();
                instance.UnitGuid = row[6].ToSafeValue<Guid>();
                instance.DeviceGuid = row[7].ToSafeValue<Guid>();
                instance.AccessPointGuid = row[8].ToSafeValue<Guid>();
                instance.AccessPointGroupGuid = row[9].ToSafeValue<Guid>();
                instance.CredentialGuid = row[10].ToSafeValue<Guid>();
                instance.CredentialGuid2 = row[11].ToSafeValue<Guid>();
                instance.CardholderGuid = row[12].ToSafeValue<Guid>();
                instance.RuleGuid = row[13].ToSafeValue<Guid>();
                instance.CredentialUniqueID = row[14].ToSafeValue<string>();
                instance.Status = row[15].ToSafeValue<byte>();
                instance.SourceEntityGuid = row[16].ToSafeValue<Guid>();
                instance.XmlData = row[17].ToSafeValue<string>();
                instance.OfflinePeriod = row[18].ToSafeValue<int>();
                instance.EscortCredentialGuid = row[19].ToSafeValue<Guid>();
                instance.EscortCredentialGuid2 = row[20].ToSafeValue<Guid>();
                instance.EscortCardholderGuid = row[21].ToSafeValue<Guid>();
                instance.LicensePlateMatch = row[22].ToSafeValue<bool>();
                instance.UnderDuress = row[23].ToSafeValue<bool>();
                Events.Add(instance);
            }
        }
    }
}
