/*
 * Describes one registered datasource and stores it as an eleven-column table row. It carries the
 * plugin and datasource-type Guids, the type name, capability flags, supported search terms,
 * extended-information keys, state-management text and a geofence Guid. ColumnTypes, GetDataRow
 * and Populate share one column order. Populate also accepts tables with as few as six columns and
 * fills the later fields with defaults, so new columns must only be appended at the end. IsEqualTo
 * compares two registrations field by field, treating the two lists as sets.
 */
namespace Lantedor.Plugins.Correlation.Models;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using global::Lantedor.Plugins.Correlation.Contracts;
using global::Lantedor.Plugins.Correlation.Searching;

using Newtonsoft.Json;

[DataContract]
public sealed class DatasourceRegistration : IDatatableBasedModel
{
    #region ctor

    /// <summary>
    /// IsDynamic already defaults to false. Every other property keeps its type default, so both
    /// lists stay null until they are set or populated.
    /// </summary>
    public DatasourceRegistration()
    {
        this.IsDynamic = false;
    }

    #endregion
    #region Properties
    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember]
    public string Descriptor { get; set; }

    [DataMember]
    public List<string> SupportedExtendedInformationKeys { get; set; }

    [DataMember]
    public bool IsDynamic { get; set; }

    [DataMember]
    public bool IsEventDriven { get; set; }

    [DataMember]
    public Guid PluginDatasourceType { get; set; }

    [DataMember]
    public string PluginDatatypeName { get; set; }

    [DataMember]
    public Guid PluginId { get; set; }

    [DataMember]
    public List<SupportedExtendedAttributeSearchTerm> SupportedSearchTerms { get; set; }

    [DataMember]
    public bool SupportsSpatialQueries { get; set; }

    [DataMember]
    public string StateManagement { get; set; }

    [DataMember]
    public Guid GeofenceId { get; set; }

    #endregion
    #region IDatatableBasedModel Implementations

    /// <summary>
    /// The index order here is the contract for GetDataRow and Populate; the two lists are kept as
    /// JSON text.
    /// </summary>
    public IList<DataColumnSettings> ColumnTypes
    {
        get
        {
            List<DataColumnSettings> retVal = new List<DataColumnSettings>();
            retVal.Add(new DataColumnSettings(nameof(this.IsDynamic),                  typeof(bool)));
            retVal.Add(new DataColumnSettings(nameof(this.PluginDatasourceType),       typeof(Guid)));
            retVal.Add(new DataColumnSettings(nameof(this.PluginDatatypeName),         typeof(string)));
            retVal.Add(new DataColumnSettings(nameof(this.PluginId),                   typeof(Guid)));
            retVal.Add(new DataColumnSettings(nameof(this.SupportedSearchTerms),       typeof(string)));
            retVal.Add(new DataColumnSettings(nameof(this.SupportsSpatialQueries),     typeof(bool)));
            retVal.Add(new DataColumnSettings(nameof(this.IsEventDriven),              typeof(bool)));
            retVal.Add(new DataColumnSettings(nameof(this.Descriptor),                 typeof(string)));
            retVal.Add(new DataColumnSettings(nameof(this.SupportedExtendedInformationKeys), typeof(string)));
            retVal.Add(new DataColumnSettings(nameof(this.StateManagement), typeof(string)));
            retVal.Add(new DataColumnSettings(nameof(this.GeofenceId), typeof(Guid)));
            return retVal;
        }
    }

    /// <summary>
    /// SupportedExtendedInformationKeys is always serialized, so a null list is stored as the text
    /// "null", which Populate turns back into an empty list. Search terms go through
    /// GetSearchTermsString instead.
    /// </summary>
    public object[] GetDataRow(JsonSerializerSettings jsonSettings)
    {
        return new object[]
               {
                   this.IsDynamic,
                   this.PluginDatasourceType,
                   this.PluginDatatypeName,
                   this.PluginId,
                   GetSearchTermsString(),
                   this.SupportsSpatialQueries,
                   this.IsEventDriven,
                   this.Descriptor,
                   JsonConvert.SerializeObject(this.SupportedExtendedInformationKeys),
                   this.StateManagement,
                   this.GeofenceId
               };
    }

    /// <summary>
    /// Null and empty search-term lists both give an empty string; otherwise the result is the
    /// list's JSON.
    /// </summary>
    public string GetSearchTermsString()
    {
        string extractedSearchTerms = string.Empty;
        if(this.SupportedSearchTerms?.Count > 0)
        {
            extractedSearchTerms = JsonConvert.SerializeObject(this.SupportedSearchTerms);
        }
        return extractedSearchTerms;
    }

    /// <summary>
    /// Returns true only when both lists hold the same elements as sets and every scalar field
    /// matches. Each list is checked in both directions using element equality through Contains, so
    /// order and duplicates do not matter: [a, a, b] equals [b, a]. A null list equals only another
    /// null list, so null and empty count as different. PluginDatatypeName and Descriptor use
    /// invariant-culture comparison, and StateManagement uses ordinal equality.
    /// </summary>
    public bool IsEqualTo(DatasourceRegistration other)
    {
        // Each pair of flags records whether one list contains every element of the other; both
        // flags true means the two lists are equal as sets.
        bool allSearchTermsOnLeftRightIsSuperSet = false;
        bool allSearchTermsOnRightLeftIsSuperSet = false;

        bool allEnumKeysOnLeftRightIsSuperSet = false;
        bool allEnumKeysOnRightLeftIsSuperSet = false;

        //compare the search terms here
        if((other.SupportedSearchTerms == null) && (this.SupportedSearchTerms == null))
        {
            //both are equal
            allSearchTermsOnLeftRightIsSuperSet = true;
            allSearchTermsOnRightLeftIsSuperSet = true;
        }
        else if((other.SupportedSearchTerms == null) && (this.SupportedSearchTerms != null))
        {
            //this means other is not equal to this
            allSearchTermsOnLeftRightIsSuperSet = false;
            allSearchTermsOnRightLeftIsSuperSet = false;
        }
        else if((this.SupportedSearchTerms == null) && (other.SupportedSearchTerms != null))
        {
            //this means this is not equal to other
            allSearchTermsOnLeftRightIsSuperSet = false;
            allSearchTermsOnRightLeftIsSuperSet = false;
        }
        else if((other.SupportedSearchTerms != null) && (this.SupportedSearchTerms != null))
        {
            //both are not null
            allSearchTermsOnLeftRightIsSuperSet = other.SupportedSearchTerms.TrueForAll(oi => this.SupportedSearchTerms.Contains(oi));
            allSearchTermsOnRightLeftIsSuperSet = this.SupportedSearchTerms.TrueForAll(i => other.SupportedSearchTerms.Contains(i));
        }

        //compare the enum keys here
        if((other.SupportedExtendedInformationKeys == null) && (this.SupportedExtendedInformationKeys == null))
        {
            //both are equal
            allEnumKeysOnLeftRightIsSuperSet = true;
            allEnumKeysOnRightLeftIsSuperSet = true;
        }
        else if((other.SupportedExtendedInformationKeys == null) && (this.SupportedExtendedInformationKeys != null))
        {
            //this means other is not equal to this
            allEnumKeysOnLeftRightIsSuperSet = false;
            allEnumKeysOnRightLeftIsSuperSet = false;
        }
        else if((other.SupportedExtendedInformationKeys != null) && (this.SupportedExtendedInformationKeys == null))
        {
            //this means this is not equal to other
            allEnumKeysOnLeftRightIsSuperSet = false;
            allEnumKeysOnRightLeftIsSuperSet = false;
        }
        else if((other.SupportedExtendedInformationKeys != null) && (this.SupportedExtendedInformationKeys != null))
        {
            //both are not null
            allEnumKeysOnLeftRightIsSuperSet = other.SupportedExtendedInformationKeys.TrueForAll(oi => this.SupportedExtendedInformationKeys.Contains(oi));
            allEnumKeysOnRightLeftIsSuperSet = this.SupportedExtendedInformationKeys.TrueForAll(i => other.SupportedExtendedInformationKeys.Contains(i));
        }

        // The four set flags are joined with non-short-circuit &, and the result then gates the
        // scalar comparisons through &&, so the first false among those ends evaluation.
        var isEqual = allSearchTermsOnLeftRightIsSuperSet &
               allSearchTermsOnRightLeftIsSuperSet &
               allEnumKeysOnLeftRightIsSuperSet &
               allEnumKeysOnRightLeftIsSuperSet &&
               other.PluginId                      == this.PluginId &&
               other.PluginDatasourceType          == this.PluginDatasourceType &&
               string.Equals(other.PluginDatatypeName, this.PluginDatatypeName, StringComparison.InvariantCulture) &&
               other.SupportsSpatialQueries        == this.SupportsSpatialQueries &&
               other.IsDynamic                     == this.IsDynamic &&
               other.IsEventDriven                 == this.IsEventDriven &&
               other.StateManagement == this.StateManagement &&
               string.Equals(other.Descriptor, this.Descriptor, StringComparison.InvariantCulture) &&
               other.GeofenceId == this.GeofenceId
               ;
        return isEqual;
    }

    /// <summary>
    /// Columns 0 to 5 are read unconditionally, and each later column is read only if the table is
    /// wide enough. For example, an eight-column table sets IsEventDriven and Descriptor from the
    /// row and gives an empty key list. In that case StateManagement and GeofenceId keep their
    /// current values.
    /// </summary>
    public void Populate(IDatatableModelLoader loader, JsonSerializerSettings jsonSettings)
    {
        this.IsDynamic               = loader.GetBool(0);
        this.PluginDatasourceType    = loader.GetGuid(1);
        this.PluginDatatypeName      = loader.GetString(2);
        this.PluginId                = loader.GetGuid(3);
        // A null result from ReadJsonNullable is replaced by an empty list, so after Populate this
        // list is never null.
        this.SupportedSearchTerms    
            = Helpers.ReadJsonNullable<List<SupportedExtendedAttributeSearchTerm>>(loader, 4) ?? new List<SupportedExtendedAttributeSearchTerm>();
        
        this.SupportsSpatialQueries  = loader.GetBool(5);
        if(loader.GetFieldCount() > 6)
        {
            this.IsEventDriven = loader.GetBool(6);
        }
        else
        {
            this.IsEventDriven = false;
        }
        if(loader.GetFieldCount() > 7)
        {
            this.Descriptor          = loader.GetString(7);
        }
        else
        {
            this.Descriptor = "";
        }

        // Blank text, text that deserializes to null (such as "null") and a missing column all
        // give an empty key list.
        if(loader.GetFieldCount() > 8)
        {
            string enumKeysString = loader.GetString(8);
            if(string.IsNullOrWhiteSpace(enumKeysString))
            {
                this.SupportedExtendedInformationKeys = new List<string>();
            }
            else
            {
                var extractedEnum = JsonConvert.DeserializeObject<List<string>>(enumKeysString);
                if(extractedEnum == null)
                {
                    this.SupportedExtendedInformationKeys = new List<string>();
                }
                else
                {
                    this.SupportedExtendedInformationKeys = extractedEnum;
                }
            }
        }
        else
        {
            this.SupportedExtendedInformationKeys = new List<string>();
        }
        // Unlike the earlier optional columns, these two have no else branch, so a narrow table
        // leaves them unchanged instead of resetting them.
        if(loader.GetFieldCount() > 9)
        {
            this.StateManagement = loader.GetString(9);
        }
        if(loader.GetFieldCount() > 10)
        {
            this.GeofenceId = loader.GetGuid(10);
        }
    }

    /// <summary>
    /// Produces, for example, "DatasourceRegistration : Name (guid)", using the runtime type name.
    /// </summary>
    public override string ToString()
    {
        return $"{this.GetType().Name} : {this.PluginDatatypeName} ({this.PluginDatasourceType})";
    }

    #endregion
}
