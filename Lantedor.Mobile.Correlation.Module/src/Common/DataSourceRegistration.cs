/*
 * Holds the metadata the server returns for one correlation data type: its identity (data type and
 * source role), search capabilities, geofence map, display descriptor, state model, and the
 * extended fields and search parameters it supports. One constructor reads a server result whose
 * descriptor, search parameters, extended fields and state model arrive as JSON strings. The other
 * maps a plugin registration object, and ToPlugin maps back to that shape. Equality and hashing
 * compare values rather than references, so two registrations built separately from the same data
 * compare equal. FilterSupportedSearchParameters narrows a caller's search parameters to those
 * this data type declares.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Plugins.Correlation.Models;
using Lantedor.Plugins.Correlation.Searching;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json;
using DatumTypeKey = Lantedor.Plugins.Correlation.Models.DatumTypeKey;
using SupportedExtendedAttributeSearchTerm =
    Lantedor.Plugins.Correlation.Searching.SupportedExtendedAttributeSearchTerm;

namespace Lantedor.Mobile.Correlation.Common
{
    /// <summary>
    /// This class holds metadata related to correlation data as returned by the server
    /// </summary>
    public sealed class DataSourceRegistration : IDataSourceRegistration, IEquatable<IDataSourceRegistration>, IEquatable<DataSourceRegistration>
    {
        [Required] public Guid DataType { get; }
        [Required] public Guid SourceRole { get; }
        [Required, MinLength(1)] public string DataTypeName { get; }
        [Required] public bool SupportsTemporalSearch { get; }
        [Required] public bool IsEventDriven { get; }
        [Required] public bool SupportsSpatialSearch { get; }
        [Required] public Guid GeofenceMapId { get; }
        [Required] public int Version { get; }
        /// <summary>
        /// Both constructors set this to true and nothing here changes it afterwards; it takes no
        /// part in equality or hashing.
        /// </summary>
        [Required] public bool RenderDefaultView { get; }
        public IDatumDescriptor Descriptor { get; }
        /// <summary>
        /// Null whenever no descriptor was parsed or mapped.
        /// </summary>
        public string ResourceDictionary => Descriptor?.ResourceDictionary;
        public IList<string> SupportedExtendedFields { get; }
        public IList<ICorrelationSupportedSearchParameter> SupportedSearchParameters { get; }
        public IDatumStateModel StateModel { get; }
        
        /// <summary>
        /// A new key is built from SourceRole and DataType on every read; nothing is cached.
        /// </summary>
        [Required]
        public DatumTypeKey Key => new DatumTypeKey(SourceRole, DataType);

        public DataSourceRegistration(ISourceResult result)
        {
            RenderDefaultView = true;

            // result
            DataType = result.DataType;
            DataTypeName = result.DataTypeName;
            SourceRole = result.SourceRole;
            IsEventDriven = result.IsEventDriven;

            // The server's IsDynamic flag becomes temporal-search support and SupportsCorrelation
            // becomes spatial-search support; the plugin constructor and ToPlugin use the same
            // IsDynamic mapping.
            SupportsTemporalSearch = result.IsDynamic;
            SupportsSpatialSearch = result.SupportsCorrelation;

            // descriptor
            Descriptor = null;
            // Each JSON section below is parsed on its own and any failure is swallowed. One bad
            // section leaves only that property at its default (null here, the empty lists below)
            // while the others still load.
            if (!string.IsNullOrWhiteSpace(result.Descriptor))
            {
                try
                {
                    // Deserializes straight into the mobile descriptor type, so JSON properties
                    // such as ResourceDictionary are read directly, unlike the plugin mapping used
                    // by the other constructor.
                    Descriptor = JsonConvert.DeserializeObject<DatumDescriptor>(result.Descriptor) as DatumDescriptor;
                }
                catch
                {
                    // ignored
                }
            }


            // supported search parameters
            SupportedSearchParameters = new List<ICorrelationSupportedSearchParameter>();
            if (!string.IsNullOrWhiteSpace(result.SupportedSearchParameters))
            {
                try
                {
                   // If the string is the JSON literal null, DeserializeObject returns null and
                   // Cast throws; the catch then keeps the empty list assigned above.
                   var searchParameters = JsonConvert.DeserializeObject<IList<CorrelationSupportedSearchParameter>>(result.SupportedSearchParameters)
                        .Cast<ICorrelationSupportedSearchParameter>();
                    SupportedSearchParameters = searchParameters.ToList();
                }
                catch
                {
                    // ignored
                }
            }

            // extended fields
            SupportedExtendedFields = new List<string>();
            if (!string.IsNullOrWhiteSpace(result.SupportedExtendedFields))
            {
                try
                {
                    // Unlike the search parameters, a JSON literal null here is assigned as is, so
                    // SupportedExtendedFields can end up null; GetHashCode and ToPlugin allow for
                    // a null list.
                    SupportedExtendedFields = JsonConvert.DeserializeObject<List<string>>(result.SupportedExtendedFields);
                }
                catch
                {
                    // ignored
                }
            }

            // data expiration
            StateModel = null;
            if (!string.IsNullOrWhiteSpace(result.StateManagement))
            {
                try
                {
                    // A failure leaves StateModel null, which Equals treats as matching only
                    // another null state model.
                    StateModel = JsonConvert.DeserializeObject<DatumStateModel>(result.StateManagement) as DatumStateModel;
                }
                catch
                {
                    // ignored
                }
            }

            GeofenceMapId = result.GeofenceMapId;
            Version = result.Version;
        }
        /// <summary>
        /// Maps a plugin registration field by field. Version is not assigned here, so it stays 0,
        /// and such a registration equals one built from a server result only when that result's
        /// Version is also 0.
        /// </summary>
        public DataSourceRegistration(DatasourceRegistration registration)
        {
            RenderDefaultView = true;

            DataType = registration.PluginDatasourceType;
            SourceRole = registration.PluginId;
            DataTypeName = registration.PluginDatatypeName;

            SupportsTemporalSearch = registration.IsDynamic;
            IsEventDriven = registration.IsEventDriven;
            SupportsSpatialSearch = registration.SupportsSpatialQueries;
            GeofenceMapId = registration.GeofenceId;

            // Assigned as returned by the registration, with no copy made here.
            SupportedExtendedFields = registration.SupportedExtendedInformationKeys;

            // DatumDescriptor.FromPlugin returns null for an empty or unreadable descriptor
            // string, which leaves Descriptor null.
            Descriptor = DatumDescriptor.FromPlugin(registration.Descriptor);

            var searchParameters = new List<ICorrelationSupportedSearchParameter>();
            // Each plugin search term is wrapped in a CorrelationSupportedSearchParameter, keeping
            // the plugin's order, which hashing depends on.
            foreach (SupportedExtendedAttributeSearchTerm searchTerm in registration.SupportedSearchTerms)
            {
                var searchParameter = new CorrelationSupportedSearchParameter(searchTerm);
                searchParameters.Add(searchParameter);
            }

            SupportedSearchParameters = searchParameters;

            StateModel = DatumStateModel.FromPlugin(registration.StateManagement);
        }

        /// <summary>
        /// The hash is built from field values only, so registrations with equal fields hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // Lets the repeated multiply and XOR wrap on overflow instead of throwing when the
            // build checks arithmetic.
            unchecked
            {
                var hash = 0;
                // Each value folds in as hash*397 XOR valueHash, so the order of fields and of
                // list items changes the result. Descriptor, StateModel and RenderDefaultView are
                // left out, and Equals checks a superset of the hashed values, so equal
                // registrations still hash alike.
                hash = (hash * 397) ^ DataType.GetHashCode();
                hash = (hash * 397) ^ SourceRole.GetHashCode();
                hash = (hash * 397) ^ EqualityComparer<string>.Default.GetHashCode(DataTypeName);
                hash = (hash * 397) ^ SupportsTemporalSearch.GetHashCode();
                hash = (hash * 397) ^ IsEventDriven.GetHashCode();
                hash = (hash * 397) ^ SupportsSpatialSearch.GetHashCode();
                hash = (hash * 397) ^ GeofenceMapId.GetHashCode();
                hash = (hash * 397) ^ Version.GetHashCode();

                // A null list still shifts the hash by one multiply, while an empty list leaves it
                // unchanged. With a running hash h, null gives h*397 and an empty list gives h, so
                // the two usually hash differently.
                if (SupportedExtendedFields == null)
                {
                    hash = (hash * 397) ^ 0;
                }
                else
                {
                    foreach (var i in SupportedExtendedFields)
                        hash = (hash * 397) ^ i.GetHashCode();
                }

                if (SupportedSearchParameters == null)
                {
                    hash = (hash * 397) ^ 0;
                }
                else
                {
                    // Depends on each parameter's GetHashCode agreeing with the object.Equals used
                    // for the same list in Equals.
                    foreach (var i in SupportedSearchParameters)
                        hash = (hash * 397) ^ i.GetHashCode();
                }

                return hash;
            }
        }

        /// <summary>
        /// Compares field by field and returns on the first mismatch, cheapest checks first. A null
        /// Descriptor or StateModel on this side matches only a null on the other side.
        /// </summary>
        public bool Equals(IDataSourceRegistration rule)
        {
            if (rule != null)
            {
                var result = Version == rule.Version;
                if (result == false) return result;
                result &= DataType == rule.DataType;
                if (result == false) return result;
                result &= SourceRole == rule.SourceRole;
                if (result == false) return result;
                result &= string.Equals(DataTypeName, rule.DataTypeName);
                if (result == false) return result;
                result &= SupportsTemporalSearch == rule.SupportsTemporalSearch;
                if (result == false) return result;
                result &= IsEventDriven == rule.IsEventDriven;
                if (result == false) return result;
                result &= SupportsSpatialSearch == rule.SupportsSpatialSearch;
                if (result == false) return result;
                result &= Descriptor?.Equals(rule.Descriptor) ?? rule.Descriptor == null;
                if (result == false) return result;
                result &= StateModel?.Equals(rule.StateModel) ?? rule.StateModel == null;
                if (result == false) return result;
                result &= GeofenceMapId == rule.GeofenceMapId;
                if (result == false) return result;

                // Extended field names are compared with string.Equals, which is ordinal and
                // case-sensitive.
                result &= SupportedExtendedFields.CollectionEquals(rule.SupportedExtendedFields, (a, b) => string.Equals(a, b), false);
                if (result == false) return result;
                // Parameters are matched with the values' own Equals, so equal-valued copies made by
                // separate deserialisations match.
                result &= SupportedSearchParameters.CollectionEquals(rule.SupportedSearchParameters, (a, b) => object.Equals(a, b), false);
                return result;
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            // Requires the exact runtime type; other IDataSourceRegistration implementations are
            // compared only through the interface overload.
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((DataSourceRegistration)obj);
        }

        public bool Equals(DataSourceRegistration obj)
        {
            // Routes to the interface overload, which returns false for a null argument.
            return Equals((IDataSourceRegistration)obj);
        }

        public static bool operator ==(DataSourceRegistration lhs, DataSourceRegistration rhs)
        {
            // Two nulls are equal and a null left side never equals a non-null right. A non-null
            // left side goes through Equals(object), which returns false for a null right side.
            if (lhs is null)
            {
                if (rhs is null) { return true; }
                return false;
            }

            return lhs.Equals((object)rhs);
        }

        public static bool operator !=(DataSourceRegistration lhs, DataSourceRegistration rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Uses this registration's own SupportedSearchParameters as the allowed set.
        /// </summary>
        public IList<ICorrelationSearchParameter> FilterSupportedSearchParameters(IList<ICorrelationSearchParameter> incoming)
        {
            return FilterSupportedSearchParameters(SupportedSearchParameters, incoming);
        }

        /// <summary>
        /// Returns a new list, empty when either input is null or empty. It holds the incoming
        /// parameters that match a supported one by field name and value type, in incoming order
        /// and with duplicates kept.
        /// </summary>
        internal static IList<ICorrelationSearchParameter> FilterSupportedSearchParameters(IList<ICorrelationSupportedSearchParameter> parameters, IList<ICorrelationSearchParameter> incoming)
        {
            var results = new List<ICorrelationSearchParameter>();
            if (incoming == null || incoming.Count == 0 || parameters == null || parameters.Count == 0) return results;
            var supportedSearchParameters = parameters;
            foreach (ICorrelationSearchParameter parameter in incoming)
            {
                // The incoming name is trimmed and lowercased and the supported name only trimmed;
                // the comparison ignores case anyway. Example: incoming " Speed " matches
                // supported "speed " when both have the same ValueType.
                var shorter = parameter.FieldName.Trim().ToLowerInvariant();
                // The as cast turns a match of any other ICorrelationSupportedSearchParameter type
                // into null, so only CorrelationSupportedSearchParameter entries can admit an
                // incoming parameter.
                var found = supportedSearchParameters
                    .FirstOrDefault(f => string.Equals(f.FieldName.Trim(), shorter, StringComparison.OrdinalIgnoreCase) && f.ValueType == parameter.ValueType) as CorrelationSupportedSearchParameter;
                if (found != null)
                {
                    results.Add(parameter);
                }
            }
            return results;
        }
        /// <summary>
        /// Maps back to a plugin registration; Version and RenderDefaultView are not carried over
        /// here.
        /// </summary>
        public DatasourceRegistration ToPlugin()
        {
            var registration = new DatasourceRegistration();
            registration.PluginDatasourceType = DataType;
            registration.PluginDatatypeName = DataTypeName;
            registration.PluginId = SourceRole;

            registration.IsEventDriven = IsEventDriven;
            registration.IsDynamic = SupportsTemporalSearch;
            registration.SupportsSpatialQueries = SupportsSpatialSearch;
            registration.GeofenceId = GeofenceMapId;

            // Copies the list; a null SupportedExtendedFields gives an empty list.
            registration.SupportedExtendedInformationKeys = new List<string>(SupportedExtendedFields ?? new List<string>());
            registration.GeofenceId = GeofenceMapId;
            // Descriptor and state model are converted only when they are the concrete mobile
            // types; any other implementation becomes null in the plugin registration.
            registration.Descriptor = (Descriptor as DatumDescriptor)?.ToPlugin();
            registration.StateManagement = (StateModel as DatumStateModel)?.ToPlugin();

            var searchTerms = new List<SupportedExtendedAttributeSearchTerm>();
            // Parameters that are not CorrelationSupportedSearchParameter, or whose conversion
            // returns null, are left out.
            foreach (ICorrelationSupportedSearchParameter parameter in SupportedSearchParameters)
            {
                var searchTerm = (parameter as CorrelationSupportedSearchParameter)?.ToPlugin();
                if (searchTerm != null)
                {
                    searchTerms.Add(searchTerm);
                }
            }

            registration.SupportedSearchTerms = searchTerms;
            return registration;
        }
    }
}
