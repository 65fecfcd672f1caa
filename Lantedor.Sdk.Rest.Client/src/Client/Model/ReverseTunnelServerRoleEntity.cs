#nullable enable

using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The connection entity of the main machine definition
    /// </summary>
    [EntityType(typeof(IReverseTunnelServerRoleEntity), typeof(ReverseTunnelServerRoleEntity))]
    public class ReverseTunnelServerRoleEntity : RoleEntity, IReverseTunnelServerRoleEntity
    {
        [Field("GlobalEncryptionMode")]
        public string GlobalEncryptionMode
        {
            get => GetField("GlobalEncryptionMode");
            set => SetField(value, "GlobalEncryptionMode");
        }

        /// <summary>
        /// End of the TCP port range shared by the sites. It is a plain int, and nothing here
        /// checks it against the start value.
        /// </summary>
        [Field("GlobalTcpPortRangeEnd")]
        public int GlobalTcpPortRangeEnd
        {
            get => GetField<int>("GlobalTcpPortRangeEnd");
            set => SetField(value, "GlobalTcpPortRangeEnd");
        }

        /// <summary>
        /// Define the range of ports that can be used. This is required when adding sites, you must select a range of ports over 2 limit defined in the range of 50000 ports.
        /// </summary>
        [Field("GlobalTcpPortRangeStart")]
        public int GlobalTcpPortRangeStart
        {
            get => GetField<int>("GlobalTcpPortRangeStart");
            set => SetField(value, "GlobalTcpPortRangeStart");
        }

        /// <summary>
        /// Create a new empty entity. This is meant to be used when creating a new entity.
        /// </summary>
        public ReverseTunnelServerRoleEntity()
        {
        }


        ///<inheritdoc cref="ReverseTunnelServerRoleEntity" />
        public ReverseTunnelServerRoleEntity(IEntity source) : base(source)
        {
        }

        /// <summary>
        /// Add a remote machine definition that allow remote connections with the main definition.
        /// </summary>
        /// <param name="value">
        /// The connection entity of the remote machine definition
        /// </param>
        /// <returns>
        /// The resource path to the created resource
        /// </returns>
        public Task<string> AddSitesAsync(ISite value, CancellationToken? token = null)
        {
            // Created and OK are both treated as success and return the response body. Any other
            // status returns null rather than throwing, so callers must check for null.
            var tExecute = new Func<IRestResponse, Task<string>>((IRestResponse response) =>
            {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                    return Task.FromResult(response.Body);
                return Task.FromResult<string>(null);
            });
            // The site is sent as its JSON form to the Sites resource under this role. Passing a
            // null value throws before any request is made.
            return ExecuteRequestTransactionAsync("Sites", "POST", value.ToJson(), tExecute, token);
        }

        /// <summary>
        /// Remove a remote machine definition that allow remote connections with this definition.
        /// </summary>
        /// <returns>
        /// The response of the request
        /// </returns>
        public Task<IRestResponse> DeleteSitesAsync(string name, CancellationToken? token = null)
        {
            // The response is passed back unchanged, whatever its status code, so the caller
            // decides whether the delete succeeded.
            var tExecute = new Func<IRestResponse, Task<IRestResponse>>((IRestResponse response) =>
            {
                return Task.FromResult(response);
            });
            // The name goes straight into the path without escaping. A name containing a slash or
            // other reserved characters changes the target path.
            return ExecuteRequestTransactionAsync<IRestResponse>($"Sites/{name}", "DELETE", null, tExecute, token);
        }

        /// <summary>
        /// A remote connection definition that is connecting to the main machine definition. Each remote definition represent a remote peer.
        /// </summary>
        public class Site : FieldObject, ISite
        {
            /// <summary>
            /// Name of the remote definition of the machine
            /// </summary>
            [Field("Name")]
            public string Name
            {
                get => GetField("Name");
                set => SetField(value, "Name");
            }

            /// <summary>
            /// Nullable on read. InitializeAllFields stores Guid.Empty here rather than null.
            /// </summary>
            [Field("MandatoryExistingEntity")]
            public Guid? MandatoryExistingEntity
            {
                get => GetField<Guid?>("MandatoryExistingEntity");
                set => SetField(value, "MandatoryExistingEntity");
            }

            /// <summary>
            /// For internal use
            /// </summary>
            [Field("FriendlyDescription")]
            public string FriendlyDescription
            {
                get => GetField("FriendlyDescription");
                set => SetField(value, "FriendlyDescription");
            }

            [Field("EncryptionMode")]
            public string EncryptionMode
            {
                get => GetField("EncryptionMode");
                set => SetField(value, "EncryptionMode");
            }

            /// <summary>
            /// If true, force the new remote definition to be created by mapping on an existing orphan state file. This parameter should only be used when you want to reuse state file from the removed site.
            /// </summary>
            [Field("ForceReset")]
            public bool ForceReset
            {
                get => GetField<bool>("ForceReset");
                set => SetField(value, "ForceReset");
            }

            /// <summary>
            /// Gives every site field a value, so the serialized site carries every key: empty
            /// strings, an empty Guid and false.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Name", "");
                // Guid.Empty is stored here, not null, so a freshly initialized site reads back a
                // non-null empty Guid.
                SetField("MandatoryExistingEntity", Guid.Empty);
                SetField("FriendlyDescription", "");
                SetField("EncryptionMode", "");
                SetField("ForceReset", false);
            }
        }
    }
}
