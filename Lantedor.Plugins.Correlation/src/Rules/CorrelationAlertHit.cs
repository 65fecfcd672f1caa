/*
 * Represents one alert raised when a correlation rule fires, holding the triggering datum, the
 * related data and the hit time. It maps the alert to and from a flat six-column table row.
 * ColumnTypes, GetDataRow and Populate share one column order: id, rule name, rule id, triggered
 * datum, correlated events and time. The two complex members are stored as JSON text.
 */
using System;
using System.Collections.Generic;
using Lantedor.Plugins.Correlation.Contracts;
using Lantedor.Plugins.Correlation.Models;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Lantedor.Plugins.Correlation.Rules
{
    [DataContract]
    public sealed class CorrelationAlertHit : IDatatableBasedModel, IExtensibleDataObject {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public Guid HitId { get; set; }

        [DataMember]
        public string RuleName { get; set; }

        [DataMember]
        public Guid RuleId { get; set; }

        [DataMember]
        public CorrelatedDatum TriggeredDatum { get; set; }

        [DataMember]
        public IList<CorrelatedDatum> CorrelatedEvents { get; set; }
        
        [DataMember]
        public DateTime HitTimeUtc { get; set; }

        public CorrelationAlertHit() {
            // HitId starts empty and HitTimeUtc is stamped at construction; Populate overwrites
            // both when it loads a stored row.
            HitId = Guid.Empty;
            HitTimeUtc = DateTime.UtcNow;
        }

        #region IDatabaseModel Impl

        public IList<DataColumnSettings> ColumnTypes {
            get {
                var dataColumns = new List<DataColumnSettings>();

                dataColumns.Add(new DataColumnSettings(nameof(HitId), typeof(Guid)));
                dataColumns.Add(new DataColumnSettings(nameof(RuleName), typeof(string)));
                dataColumns.Add(new DataColumnSettings(nameof(RuleId), typeof(Guid)));
                // The datum and the event list are declared as string columns because GetDataRow
                // stores them as JSON text.
                dataColumns.Add(new DataColumnSettings(nameof(TriggeredDatum), typeof(string)));
                dataColumns.Add(new DataColumnSettings(nameof(CorrelatedEvents), typeof(string)));
                dataColumns.Add(new DataColumnSettings(nameof(HitTimeUtc), typeof(DateTime)));

                return dataColumns;
            }
        }

        public object[] GetDataRow(JsonSerializerSettings jsonSettings) {
            // Local Helper
            string Serialize(object o) {
                // Without settings the serializer's defaults apply. Populate also receives
                // settings, which it uses to read this text back.
                if (jsonSettings == null) {
                    return JsonConvert.SerializeObject(o);
                }

                return JsonConvert.SerializeObject(o, jsonSettings);
            }

            // Encode complex properties

            var triggeredDatumJson = default(string);
            var scoredEventsJson = default(string);

            if (TriggeredDatum != null) {
                triggeredDatumJson = Serialize(TriggeredDatum);
            }

            // An empty list is written the same way as a missing one, as a null column rather than
            // a JSON array.
            if (CorrelatedEvents != null && CorrelatedEvents.Count > 0) {
                scoredEventsJson = Serialize(CorrelatedEvents);
            }

            // Element order here must match ColumnTypes and the indexes that Populate reads.
            return new object[] { HitId, RuleName, RuleId, triggeredDatumJson, scoredEventsJson, HitTimeUtc};

        }

        public void Populate(IDatatableModelLoader loader, JsonSerializerSettings jsonSettings) {
            // Indexes 0 to 5 follow the column order written by GetDataRow.
            HitId = loader.GetGuid(0);
            RuleName = loader.GetString(1);
            RuleId = loader.GetGuid(2);
            // Settings passed in are used here for reading JSON back.
            TriggeredDatum = Helpers.ReadJsonNullable<CorrelatedDatum>(loader, 3, jsonSettings);            
            CorrelatedEvents = Helpers.ReadJsonNullable<List<CorrelatedDatum>>(loader, 4, jsonSettings);
            HitTimeUtc = loader.GetDateTime(5);
        }

        #endregion
    }
}
