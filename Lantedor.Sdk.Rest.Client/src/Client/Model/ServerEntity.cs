/*
 * Models a server entity of type "Servers". The EntityType attribute ties that type name to
 * IServerEntity and ServerEntity. Properties carry a Field attribute naming the server field and
 * are read and written through the LocatableEntity base's parameterless GetField and SetField.
 * Agents and roles are loaded as Guid relations that accept an optional query filter. Network
 * interfaces and available REST roles are loaded as field-object relations. Drives, directories
 * and files are plain GET requests that return string lists on 200 OK and throw
 * RestResponseException otherwise. The nested RestRoleConfig and NetworkInterface types give all
 * their fields starting values in InitializeAllFields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Describes a generic Server entity.
    /// </summary>
    [EntityType("Servers", typeof(IServerEntity), typeof(ServerEntity))]
    public class ServerEntity : LocatableEntity, IServerEntity
    {
        #region Public Properties

        /// <inheritdoc/>
        [Field("DefaultDatabaseServer")]
        public string DefaultDatabaseServer
        {
            // Only a few properties here have setters: DefaultDatabaseServer,
            // DescriptiveOSVersion, OSVersion, PrivatePort and RootWebApplicationPath. All the
            // others are read-only views of server fields.
            get => GetField();
            set => SetField(value);
        }

        /// <inheritdoc/>
        [Field("DescriptiveOSVersion")]
        public string DescriptiveOSVersion
        {
            get => GetField();
            set => SetField(value);
        }

        /// <inheritdoc/>
        [Field("DescriptiveProductVersion")]
        public string DescriptiveProductVersion => GetField();

        /// <inheritdoc/>
        [Field("ExactVersion")]
        public string ExactVersion => GetField();

        /// <inheritdoc/>
        [Field("FullyQualifiedName")]
        public string FullyQualifiedName => GetField();

        /// <inheritdoc/>
        [Field("IsInBackwardCompatibilityMode")]
        public bool IsInBackwardCompatibilityMode => GetField<bool>();

        /// <inheritdoc/>
        [Field("IsMainServer")]
        public bool IsMainServer => GetField<bool>();

        /// <inheritdoc/>
        [Field("IsProxy")]
        public bool IsProxy => GetField<bool>();

        /// <inheritdoc/>
        [Field("MajorVersion")]
        public string MajorVersion => GetField();

        /// <inheritdoc/>
        [Field("Network")]
        public Guid Network => GetField<Guid>();

        /// <inheritdoc/>
        [Field("OSVersion")]
        public string OSVersion
        {
            get => GetField();
            set => SetField(value);
        }

        /// <inheritdoc/>
        [Field("PrivateAddress")]
        [FieldValidFlags(2u)]
        public string PrivateAddress => GetField();

        /// <inheritdoc/>
        [Field("PrivateAddresses")]
        [FieldValidFlags(2u)]
        public IList<string> PrivateAddresses => GetFieldArray<string>();

        /// <inheritdoc/>
        [Field("PrivateLegacyPort")]
        public int PrivateLegacyPort => GetField<int>();

        /// <inheritdoc/>
        [Field("PrivatePort")]
        [FieldValidFlags(2u)]
        public int PrivatePort
        {
            // Of the members marked FieldValidFlags(2u), this is the only one with a setter;
            // PrivateAddress, PrivateAddresses, SecureWebPort, ServerCertificate,
            // ServerCertificateThumbprint and WebPort are read-only.
            get => GetField<int>();
            set => SetField(value);
        }

        /// <inheritdoc/>
        [Field("PublicAddress")]
        public string PublicAddress => GetField();

        /// <inheritdoc/>
        [Field("RestBaseEndpoint")]
        public string RestBaseEndpoint => GetField();

        /// <inheritdoc/>
        [Field("RootWebApplicationPath")]
        public string RootWebApplicationPath
        {
            // The path is kept as a plain string, and the getter and setter both go through the
            // field named "RootWebApplicationPath".
            get => GetField();
            set => SetField(value);
        }

        /// <inheritdoc/>
        [Field("SecureWebPort")]
        [FieldValidFlags(2u)]
        public int SecureWebPort => GetField<int>();

        /// <inheritdoc/>
        [Field("ServerCertificate")]
        [FieldValidFlags(2u)]
        public Guid ServerCertificate => GetField<Guid>();

        /// <inheritdoc/>
        [Field("ServerCertificateThumbprint")]
        [FieldValidFlags(2u)]
        public string ServerCertificateThumbprint => GetField();

        /// <inheritdoc/>
        [Field("ServerType")]
        public string ServerType => GetField();

        /// <inheritdoc/>
        [Field("WebPort")]
        [FieldValidFlags(2u)]
        public int WebPort => GetField<int>();

        #endregion

        #region Construct

        /// <summary>
        /// Instantiate a ServerEntity object
        /// </summary>
        public ServerEntity() : base("Servers") { }

        /// <summary>
        /// Instantiate a ServerEntity object
        /// </summary>
        /// <param name="source"> a entity object to copy it's data from</param>
        public ServerEntity(IEntity source) : base(source) { }

        #endregion

        /// <inheritdoc/>
        public Task<ObservableCollection<IEntity>> GetAgentsAsync(IQueryFilter query = null)
        {
            // Loads the "Agents" relation keyed on "Id" and yields generic IEntity objects. A null
            // query is passed through unchanged to GetGuidRelationAsync.
            return GetGuidRelationAsync("Agents", "Id", true, query);
        }

        /// <inheritdoc/>
        public Task<List<string>> GetDirectoriesAsync(string value)
        {
            // The value is URL-encoded before it goes into the query string, so a path holding '&',
            // '#' or spaces stays intact.
            return ExecuteRequestTransactionAsync<List<string>>("Directories?Parent=" + System.Net.WebUtility.UrlEncode(value), "GET", null, response =>
            {
                // WebUtility.UrlEncode uses upper-case hex, so "D:\Data Files" becomes
                // Parent=D%3A%5CData+Files. A null value encodes to null and leaves "Parent="
                // empty.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // On 200 OK the body is deserialized into a list of strings, one per
                    // directory.
                    return Task.FromResult(response.Get<List<string>>());
                }

                // Any other status is raised as a RestResponseException built from only the status
                // code, so callers must catch it instead of testing for an empty list. This
                // differs from ServerAdmin's existence checks, which return false.
                throw new RestResponseException(new RestResponse(response.StatusCode , false, null));
            });
        }

        /// <inheritdoc/>
        public Task<List<string>> GetDrivesAsync()
        {
            // The interpolated string has no placeholders, so the request is always a
            // parameterless GET on "Drives".
            return ExecuteRequestTransactionAsync<List<string>>(
                $"Drives", "GET", null, response =>
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        return Task.FromResult(response.Get<List<string>>());
                    }

                    throw new RestResponseException(new RestResponse(response.StatusCode, false, null));
                });
        }

        /// <inheritdoc/>
        public Task<List<string>> GetFilesAsync(string value)
        {
            // Same request and response handling as GetDirectoriesAsync, but against the "Files"
            // endpoint with the folder URL-encoded into Parent.
            return ExecuteRequestTransactionAsync<List<string>>(
                $"Files?Parent={System.Net.WebUtility.UrlEncode(value)}", "GET", null, response =>
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        return Task.FromResult(response.Get<List<string>>());
                    }

                    throw new RestResponseException(new RestResponse(response.StatusCode, false, null));
                });
        }

        /// <inheritdoc/>
        public Task<ObservableCollection<INetworkInterface>> GetNetworkInterfacesAsync()
        {
            // Each interface in the result is identified by its "MacAddress" field, which
            // NetworkInterface exposes as a property.
            return GetFieldObjectRelationAsync<NetworkInterface, INetworkInterface>("NetworkInterfaces", "MacAddress", true);
        }

        /// <inheritdoc/>
        public Task<ObservableCollection<IRestRoleConfig>> GetRestRoleAvailableAsync()
        {
            // Loads the "RestRoleAvailable" relation as RestRoleConfig objects exposed through
            // IRestRoleConfig, with "Id" passed as the key field name.
            return GetFieldObjectRelationAsync<RestRoleConfig, IRestRoleConfig>("RestRoleAvailable", "Id", true);
        }

        /// <inheritdoc/>
        public Task<ObservableCollection<IEntity>> GetRolesAsync(IQueryFilter query = null)
        {
            // Same as GetAgentsAsync but on the "Roles" relation; the returned items are generic
            // IEntity objects.
            return GetGuidRelationAsync("Roles", "Id", true, query);
        }

        /// <summary>
        /// Describes a roles configuration in the Restful API.
        /// </summary>
        public class RestRoleConfig : FieldObject, IRestRoleConfig
        {
            #region Public Properties

            /// <inheritdoc/>
            [Field("PluginType")]
            public Guid PluginType
            {
                // The plugin type is stored as a Guid, and InitializeAllFields starts it at
                // Guid.Empty.
                get => GetField<Guid>();
                set => SetField(value);
            }

            /// <inheritdoc/>
            [Field("Name")]
            public string Name
            {
                get => GetField();
                set => SetField(value);
            }

            /// <inheritdoc/>
            [Field("Description")]
            public string Description
            {
                get => GetField();
                set => SetField(value);
            }

            /// <inheritdoc/>
            [Field("Supports64Bits")]
            public bool Supports64Bits
            {
                get => GetField<bool>();
                set => SetField(value);
            }

            /// <inheritdoc/>
            [Field("ServiceDomain")]
            public string ServiceDomain
            {
                get => GetField();
                set => SetField(value);
            }

            /// <inheritdoc/>
            [Field("PluginAssemblyLocation")]
            public string PluginAssemblyLocation
            {
                get => GetField();
                set => SetField(value);
            }

            /// <inheritdoc/>
            [Field("PluginTypeFullName")]
            public string PluginTypeFullName
            {
                get => GetField();
                set => SetField(value);

            }

            #endregion

            #region Internals

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // Gives each of the seven fields a starting value: Guid.Empty, empty strings and
                // false. The names must match the Field attributes above, so renaming a field
                // means changing both places.
                SetField("PluginType", Guid.Empty);
                SetField("Name", "");
                SetField("Description", "");
                SetField("Supports64Bits", false);
                SetField("ServiceDomain", "");
                SetField("PluginAssemblyLocation", "");
                SetField("PluginTypeFullName", "");
            }

            #endregion
        }

        /// <summary>
        /// Network interface of a server
        /// </summary>
        public class NetworkInterface : FieldObject, INetworkInterface
        {
            #region Public Properties

            /// <inheritdoc/>
            [Field("MacAddress")]
            public string MacAddress
            {
                // This value is the key that GetNetworkInterfacesAsync uses to identify each
                // interface in the relation.
                get => GetField();
                set => SetField(value);
            }

            /// <inheritdoc/>
            [Field("Name")]
            public string Name
            {
                get => GetField();
                set => SetField(value);
            }

            /// <inheritdoc/>
            [Field("PhysicalAddress")]
            public string PhysicalAddress
            {
                get => GetField();
                set => SetField(value);
            }

            /// <inheritdoc/>
            [Field("IPv4")]
            public string IPv4
            {
                get => GetField();
                set => SetField(value);
            }

            /// <inheritdoc/>
            [Field("IPv6")]
            public string IPv6
            {
                get => GetField();
                set => SetField(value);
            }
            #endregion

            #region Internals

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // All five fields start as empty strings, so even before the server fills them
                // they hold "" rather than null.
                SetField("MacAddress", "");
                SetField("Name", "");
                SetField("PhysicalAddress", "");
                SetField("IPv4", "");
                SetField("IPv6", "");
            }

            #endregion
        }

    }
}
