/*
 * Represents one correlation reading: a location, a UTC timestamp, the source role, source id and
 * data type that identify it, and a string-to-string bag of extra parameters. Several constructors
 * and two FromPlugin factories build it from server results, REST datums and plugin models, while
 * ToPlugin and ToRestDatum convert it back out. ToDictionary and ToExpando flatten the fixed
 * fields and extra parameters into one key-value view, and IsSameValue compares two datums through
 * that view. Every property has a setter, so a datum's contents can change after construction.
 */
using System;
using Lantedor.Client;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Dynamic;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Coordinate = Lantedor.Sdk.Rest.Client.Client.Model.MapEntity.Coordinate;
using CorrelatedDatum = Lantedor.Plugins.Correlation.Models.CorrelatedDatum;
using IDatum = Lantedor.Mobile.Interfaces.Data.IDatum;

namespace Lantedor.Mobile.Correlation.Common
{
    /// <summary>
    /// This class holds correlation data as queried from the server or calculated on the device
    /// </summary>
    [DataContract(Namespace = @"http://schemas.datacontract.org/2004/07/Lantedor.Correlation")]
    public sealed class Datum : IDatum
    {
        [Required]
        [DataMember]
        public GeoCoordinate Location { get; set; }
        [Required]
        [DataMember]
        public DateTime TimestampUtc { get; set; }
        [Required]
        [DataMember]
        public Guid SourceRole { get; set; }
        [Required]
        [DataMember]
        [MinLength(1)]
        public string SourceId { get; set; }
        [Required]
        [DataMember]
        public Guid DataType { get; set; }
        [Required]
        [DataMember]
        public IDictionary<string, string> AdditionalParameters { get; set; }

        /// <summary>
        /// DatumKey and TypeKey are built anew on each read from the current values, so they follow
        /// later changes. Both are kept out of JSON and data-contract output.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public DatumKey DatumKey => new(this);

        [JsonIgnore]
        [IgnoreDataMember]
        public DatumTypeKey TypeKey => new(this);

        /// <summary>
        /// Identity fields start at Guid.Empty (SourceId as its string form) and parameters at an
        /// empty dictionary; Location and TimestampUtc are not set here.
        /// </summary>
        public Datum()
        {
            SourceId = Guid.Empty.ToString();
            DataType = Guid.Empty;
            SourceRole = Guid.Empty;
            AdditionalParameters = new Dictionary<string, string>();
        }

        /// <summary>
        /// Copies into a new GeoCoordinate and a new dictionary, so editing the copy's parameters
        /// leaves the reference untouched; Clone relies on this.
        /// </summary>
        public Datum(Datum reference)
        {
            DataType = reference.DataType;
            SourceRole = reference.SourceRole;
            SourceId = reference.SourceId;
            Location = new GeoCoordinate(reference.Location.Latitude, reference.Location.Longitude);
            TimestampUtc = reference.TimestampUtc;
            AdditionalParameters = new Dictionary<string, string>(reference.AdditionalParameters);
        }

        /// <summary>
        /// Location and TimestampUtc are left unset.
        /// </summary>
        public Datum(Guid dataType, Guid sourceRole, string sourceId)
        {
            DataType = dataType;
            SourceRole = sourceRole;
            SourceId = sourceId;
            AdditionalParameters = new Dictionary<string, string>();
        }

        public Datum(Lantedor.Sdk.Rest.Client.Client.Interfaces.IDatum datum)
        {
            DataType = datum.DataType;
            SourceRole = datum.SourceRole;
            SourceId = datum.SourceId;
            Location = new GeoCoordinate(datum.Location.Latitude, datum.Location.Longitude);
            TimestampUtc = datum.TimestampUtc;
            // A null parameter map on the REST datum becomes an empty dictionary rather than null.
            AdditionalParameters = datum.AdditionalParameters?.ToDictionary(a => a.Key, a => a.Value) ?? new Dictionary<string, string>();
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        public Datum(IDatumResult datum)
        {
            DataType = datum.DataType;
            SourceRole = datum.SourceRole;
            SourceId = datum.SourceId;
            Location = new GeoCoordinate(datum.Latitude, datum.Longitude);
            TimestampUtc = datum.TimestampUtc;

            AdditionalParameters = new Dictionary<string, string>();
            try
            {
                // Each top-level property of the JSON object becomes one entry holding the token's
                // ToString text. For example, {"speed":12,"tag":"a"} gives speed="12" and tag="a",
                // and a nested object becomes its JSON text. A null, malformed or non-object
                // string throws inside Parse; the exception is swallowed and the dictionary stays
                // empty.
                var jObj = JObject.Parse(datum.AdditionalParameters);
                if (jObj != null)
                {
                    foreach (var (key, value) in jObj)
                        AdditionalParameters.Add(key, value.ToString());
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Same mapping as the string FromPlugin overload, with CorrelatedDatumType becoming
        /// DataType.
        /// </summary>
        public Datum(CorrelatedDatum datum)
        {
            SourceId = datum.SourceId;
            SourceRole = datum.SourceRole;
            DataType = datum.CorrelatedDatumType;
            TimestampUtc = datum.TimestampUtc;
            Location = new GeoCoordinate(datum.Location.Latitude, datum.Location.Longitude);
            AdditionalParameters = new Dictionary<string, string>(datum.AdditionalParameters);
        }

        /// <summary>
        /// Creates a datum object from a legacy plugin payload (Without the use of DataTable providers)
        /// </summary>
        /// <param name="json">The Json containing the plugin data</param>
        /// <returns>The decoded datum</returns>
        public static Datum FromPlugin(string json)
        {
            Datum result = null;
            // Returns null for an empty string, for JSON that deserializes to null, and for any
            // exception, which is traced rather than thrown.
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    var datum = JsonConvert.DeserializeObject<CorrelatedDatum>(json);
                    if (datum != null)
                    {
                        result = new Datum
                        {
                            SourceId = datum.SourceId,
                            SourceRole = datum.SourceRole,
                            DataType = datum.CorrelatedDatumType,
                            TimestampUtc = datum.TimestampUtc,
                            Location = new GeoCoordinate(datum.Location.Latitude, datum.Location.Longitude),
                            AdditionalParameters = new Dictionary<string, string>(datum.AdditionalParameters)
                        };
                    }
                }
                catch (Exception ex)
                {
                    Microsoft.Maui.Controls.Application.Current.Trace("Error occured while deserializing legacy datum", ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Creates a datum object from a JObject payload (with the use of Plugin Datatables)
        /// </summary>
        /// <param name="jObj">The JObject instance that contains the plugin data</param>
        /// <returns>The decoded datum</returns>
        public static Datum FromPlugin(JObject jObj)
        {
            Datum result = null;
            if (jObj != null)
            {
                // Populate fills the plugin model from the JObject through the loader. Unlike the
                // string overload, nothing here catches a failure, so it reaches the caller.
                var loader = new JObjectLoader(jObj);
                var datum = new CorrelatedDatum();
                datum.Populate(loader);
                result = new Datum(datum);
            }
            return result;
        }

        /// <summary>
        /// Creates a deep copy of the current datum
        /// </summary>
        /// <returns>The deep copy of the current datum</returns>
        public Datum Clone()
        {
            return new Datum(this);
        }

        /// <summary>
        /// Creates a dictionary from the datum's properties and extended properties
        /// </summary>
        /// <returns>The dictionary that contains the properties of the current datum and additional parameters</returns>
        public IDictionary<string, object> ToDictionary()
        {
            // Capacity covers the seven fixed entries plus each extra parameter.
            var result = new Dictionary<string, object>((AdditionalParameters?.Count ?? 0) + 7)
            {
                { "DataType", DataType },
                { "Location", Location },
                { "SourceRole", SourceRole },
                { "SourceId", SourceId },
                { "TimestampUtc", TimestampUtc },
                { "Latitude", Location.Latitude },
                { "Longitude", Location.Longitude },
            };
            foreach (var kv in AdditionalParameters ?? Enumerable.Empty<KeyValuePair<string, string>>())
            {
                var key = kv.Key;
                // Fixed entries go in first and win on a clash. An extra parameter named
                // "Latitude" is skipped and the numeric latitude stays, while "latitude" is added
                // because keys are case-sensitive. Fixed values keep their types; extra values
                // stay strings.
                if (result.ContainsKey(key) == false)
                {
                    result.Add(key, kv.Value);
                }
            }
            return result;
        }
        public ExpandoObject ToExpando()
        {
            // Built through the ExpandoObject's dictionary interface so members can be added by
            // name, with the same fixed-first, skip-on-clash rule as ToDictionary.
            IDictionary<string, object> result = new ExpandoObject();
            result.Add("DataType", DataType);
            result.Add("Location", Location);
            result.Add("SourceRole", SourceRole);
            result.Add("SourceId", SourceId);
            result.Add("TimestampUtc", TimestampUtc);
            result.Add("Latitude", Location.Latitude);
            result.Add("Longitude", Location.Longitude);

            foreach (var kv in AdditionalParameters ?? Enumerable.Empty<KeyValuePair<string, string>>())
            {
                var key = kv.Key;
                if (result.ContainsKey(key) == false)
                {
                    result.Add(key, kv.Value);
                }
            }

            return (ExpandoObject)result;
        }

        /// <summary>
        /// Copies the parameters into a new dictionary and converts the location to the plugin's
        /// coordinate type; DataType goes out as CorrelatedDatumType, mirroring the plugin
        /// constructor.
        /// </summary>
        public CorrelatedDatum ToPlugin()
        {
            var datum = new CorrelatedDatum();
            datum.SourceId = this.SourceId;
            datum.SourceRole = this.SourceRole;
            datum.CorrelatedDatumType = this.DataType;
            datum.TimestampUtc = this.TimestampUtc;
            datum.Location = new Lantedor.Plugins.Correlation.Models.GeoCoordinate(this.Location.Latitude, this.Location.Longitude);
            datum.AdditionalParameters = new Dictionary<string, string>(this.AdditionalParameters);

            return datum;
        }

        public override string ToString()
        {
            return $"{GetType().Name} : (Id: {SourceId}) (Type: {DataType})";
        }

        /// <summary>
        /// Compares the flattened dictionaries, so fixed fields and extra parameters count
        /// together; the same instance short-circuits to true and null to false.
        /// </summary>
        public bool IsSameValue(IDatum other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            var lhs = ToDictionary();
            var rhs = other.ToDictionary();
            return lhs.CollectionEquals(rhs);
        }

        public Lantedor.Sdk.Rest.Client.Client.Event.CorrelationEvent.Datum ToRestDatum()
        {
            // The coordinate is initialised through its FieldObject base before latitude and
            // longitude are set.
            var location = new Coordinate();
            ((Lantedor.Sdk.Rest.Client.Helpers.FieldObject)location).InitializeAllFields();
            location.Latitude = this.Location.Latitude;
            location.Longitude = Location.Longitude;

            var nexusDatum = new Lantedor.Sdk.Rest.Client.Client.Event.CorrelationEvent.Datum
            {
                DataType = DataType,
                SourceRole = SourceRole,
                SourceId = SourceId,
                TimestampUtc = TimestampUtc,
                Location = location,
            };
            // Emptied first so the REST datum ends up holding exactly this datum's parameters; a
            // null AdditionalParameters leaves it empty.
            nexusDatum.AdditionalParameters.Clear();
            foreach (var a in AdditionalParameters ?? new Dictionary<string, string>())
            {
                nexusDatum.AdditionalParameters.Add(a.Key, a.Value);
            }
            return nexusDatum;
        }
    }
}
