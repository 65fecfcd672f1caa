/*
 * Holds one correlated data point (a location, a UTC time, a source role and id, a type Guid and
 * free-form string parameters) and converts it to and from a flat six-column table row.
 * ColumnTypes, GetDataRow and Populate share one column order: location text, time, role, id,
 * type, then parameter JSON. A change to one of them must be mirrored in the other two. DatumKey,
 * Clone, ToExpando and ToDictionary give other views of the same data: an identity key, a copy,
 * and two name-to-value maps that merge the parameters in beside the fixed fields.
 */
namespace Lantedor.Plugins.Correlation.Models;

using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Runtime.Serialization;
using Contracts;
using global::System;
using Newtonsoft.Json;

[DataContract]
public sealed class CorrelatedDatum : IDatatableBasedModel
{
    /// <summary>
    /// Built anew on each read from CorrelatedDatumType, SourceRole and SourceId. Two data with the
    /// same type and role and the same id, ignoring case, give equal keys. It is left out of JSON
    /// and XML output because it carries nothing beyond those three properties.
    /// </summary>
    [JsonIgnore]
    [System.Xml.Serialization.XmlIgnore]
    public DatumKey DatumKey => new DatumKey(this);

    #region Properties
    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember]
    public GeoCoordinate Location { get; set; }

    [DataMember]
    public DateTime TimestampUtc { get; set; }

    [DataMember]
    public Guid SourceRole { get; set; }

    [DataMember]
    public string SourceId { get; set; }

    [DataMember]
    public Guid CorrelatedDatumType { get; set; }

    [DataMember]
    public IDictionary<string, string> AdditionalParameters { get; set; }

    #endregion
    #region IDatatableBasedModel Implementations

    /// <summary>
    /// Declares the table columns in the index order that GetDataRow writes and Populate reads;
    /// Location and AdditionalParameters are stored as text.
    /// </summary>
    public IList<DataColumnSettings> ColumnTypes
    {
        get
        {
            List<DataColumnSettings> retVal = new List<DataColumnSettings>();
            retVal.Add(new DataColumnSettings(nameof(this.Location),              typeof(string)));
            retVal.Add(new DataColumnSettings(nameof(this.TimestampUtc),          typeof(DateTime)));
            retVal.Add(new DataColumnSettings(nameof(this.SourceRole),            typeof(Guid)));
            retVal.Add(new DataColumnSettings(nameof(this.SourceId),              typeof(string)));
            retVal.Add(new DataColumnSettings(nameof(this.CorrelatedDatumType),   typeof(Guid)));
            retVal.Add(new DataColumnSettings(nameof(this.AdditionalParameters),  typeof(string)));
            return retVal;
        }
    }

    public object[] GetDataRow(JsonSerializerSettings jsonSettings)
    {
        string extractedAdditionalParameters = string.Empty;
        // Null and empty parameter maps both become an empty string, so after a round trip the two
        // cases can no longer be told apart.
        if(this.AdditionalParameters?.Count > 0)
        {
            extractedAdditionalParameters = JsonConvert.SerializeObject(this.AdditionalParameters);
        }
        // Location is written as invariant-culture "latitude,longitude". For example, 45.5 and
        // -73.25 give "45.5,-73.25", which is the form Populate splits on the comma.
        return new object[]
               {
                   this.Location.Latitude.ToString(CultureInfo.InvariantCulture) + "," + this.Location.Longitude.ToString(CultureInfo.InvariantCulture),
                   this.TimestampUtc,
                   this.SourceRole,
                   this.SourceId,
                   this.CorrelatedDatumType,
                   extractedAdditionalParameters
               };
    }

    public void Populate(IDatatableModelLoader loader)
    {
        Populate(loader, new JsonSerializerSettings());
    }

    public void Populate(IDatatableModelLoader loader, JsonSerializerSettings jsonSettings)
    {
        string latlon = loader.GetString(0);
        // A blank cell maps to (0, 0). Text that does not split into exactly two parts, or whose
        // parts fail to parse, leaves Location at whatever value it already had.
        if(string.IsNullOrWhiteSpace(latlon))
        {
            this.Location = new GeoCoordinate(0d, 0d);
        }
        else
        {
            string[] latlonSplit = latlon.Split(',');
            if(latlonSplit.Length == 2)
            {
                if(double.TryParse(latlonSplit[0], NumberStyles.Any, CultureInfo.InvariantCulture, out double latitude) && double.TryParse(latlonSplit[1], NumberStyles.Any, CultureInfo.InvariantCulture, out double longitude))
                {
                    this.Location = new GeoCoordinate(latitude, longitude);
                }
            }
        }
        // The remaining columns are read by fixed index 1 to 5, matching ColumnTypes.
        this.TimestampUtc = loader.GetDateTime(1);
        this.SourceRole = loader.GetGuid(2);
        this.SourceId = loader.GetString(3);
        this.CorrelatedDatumType = loader.GetGuid(4);
        this.AdditionalParameters = Helpers.ReadJsonNullable<Dictionary<string,string>>(loader, 5);
    }

    #endregion

    public CorrelatedDatum Clone()
    {
        // The parameter dictionary and the coordinate are newly created, so changing them on the
        // copy leaves the source untouched; the string keys and values themselves are shared.
        return new CorrelatedDatum
               {
                   AdditionalParameters = this.AdditionalParameters == null ? null : new Dictionary<string, string>(this.AdditionalParameters), Location = new GeoCoordinate(this.Location.Latitude, this.Location.Longitude), CorrelatedDatumType = this.CorrelatedDatumType, SourceId = this.SourceId, SourceRole = this.SourceRole, TimestampUtc = this.TimestampUtc
               };
    }

    public ExpandoObject ToExpando()
    {
        // Fixed fields go in first and parameters afterwards. A parameter whose key already
        // exists, such as "Latitude" or "SourceId", is skipped rather than overwriting the fixed
        // value.
        IDictionary<string, object> expando = new ExpandoObject();

        expando.Add(nameof(this.CorrelatedDatumType), this.CorrelatedDatumType);
        expando.Add(nameof(this.Location), this.Location);
        expando.Add(nameof(this.SourceRole), this.SourceRole);
        expando.Add(nameof(this.SourceId), this.SourceId);
        expando.Add(nameof(this.TimestampUtc), this.TimestampUtc);

        expando.Add("Latitude", this.Location.Latitude);
        expando.Add("Longitude", this.Location.Longitude);

        if(this.AdditionalParameters is { } parameters)
        {
            foreach(KeyValuePair<string, string> param in parameters)
            {
                string key = param.Key;
                if(!expando.ContainsKey(key))
                {
                    expando.Add(key, param.Value);
                }
            }
        }
        return (ExpandoObject)expando;
    }

    public Dictionary<string, object> ToDictionary()
    {
        // Uses the same layout and key-collision rule as ToExpando, but fills a plain dictionary
        // whose initial capacity is sized from the parameter count.
        Dictionary<string, object> result = new Dictionary<string, object>((this.AdditionalParameters?.Count ?? 0) + 5);
        result.Add(nameof(this.CorrelatedDatumType), this.CorrelatedDatumType);
        result.Add(nameof(this.Location), this.Location);
        result.Add(nameof(this.SourceRole), this.SourceRole);
        result.Add(nameof(this.SourceId), this.SourceId);
        result.Add(nameof(this.TimestampUtc), this.TimestampUtc);
        result.Add("Latitude", this.Location.Latitude);
        result.Add("Longitude", this.Location.Longitude);
            
        
        if(this.AdditionalParameters is { } parameters)
        {
            foreach (var param in parameters)
            {
                string key = param.Key;
                if (!result.ContainsKey(key))
                {
                    result.Add(key, param.Value);
                }
            }
        }
        return result;
    }
}
