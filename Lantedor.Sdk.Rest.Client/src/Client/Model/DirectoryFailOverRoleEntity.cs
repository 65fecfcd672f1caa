using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

// ReSharper disable once CheckNamespace
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Role entity for the Directory Failover Role
    /// </summary>
    [EntityType(typeof(IDirectoryFailoverRoleEntity), typeof(DirectoryFailoverRoleEntity))]
    public class DirectoryFailoverRoleEntity : RoleEntity, IDirectoryFailoverRoleEntity
    {
        // ReSharper disable once UnusedMember.Global
        public DirectoryFailoverRoleEntity() { }

        /// <summary>
        /// Wraps an existing entity to expose failover settings through typed properties.
        /// </summary>
        public DirectoryFailoverRoleEntity(IEntity source) : base(source) { }

        /// <summary>
        /// Should the manager be forced on the master server
        /// </summary>
        [Field("ForceDirectoryOnMaster")]
        public bool ForceDirectoryOnMaster { get => GetField<bool>(); set => SetField(value); }

        /// <summary>
        /// Logical entity for DirectoryFailoverRoleServer
        /// </summary>
        public class DirectoryFailoverRoleServer : FieldObject, IDirectoryFailoverRoleServer
        {
            public override void InitializeAllFields()
            {
                // Keeps whatever the base class initializes before adding the server fields.
                base.InitializeAllFields();
                SetField("Id", Guid.Empty);
                SetField("IsGatewayOnly", false);
                // Starts as false even though the property is bool?, so a new server object reads
                // false, not null.
                SetField("IsDisasterRecovery", false);
            }    

            /// <summary>
            /// Server Guid
            /// </summary>
            [Field("Id")]
            public Guid Id { get => GetField<Guid>(); set => SetField(value); }

            /// <summary>
            /// Indicates if this server is connected to a gateway
            /// </summary>
            [Field("IsGatewayOnly")]
            public bool IsGatewayOnly { get => GetField<bool>(); set => SetField(value); }

            /// <summary>
            /// Server Disaster Recovery flag
            /// </summary>
            [Field("IsDisasterRecovery")]
            public bool? IsDisasterRecovery { get => GetField<bool?>(); set => SetField(value); }
        }

        /// <summary>
        /// Get all connected servers to the Directory alng with the status and if they are the master or the vice master server
        /// </summary>
        public async Task<ObservableCollection<IDirectoryFailoverRoleServer>> GetServersAsync()
        {
            // Items are keyed by "Id"; the flags false, true are the reverse of the camera and
            // station relations.
            return await GetFieldObjectRelationAsync<DirectoryFailoverRoleServer, IDirectoryFailoverRoleServer>("Servers", "Id", false, true);
        }

        /// <summary>Generates a validation key.</summary>
        /// <param name="servers">List of the Ids of the server generating the key.</param>
        /// <param name="token">A <see cref="CancellationToken">cancellation token</see> to observe.</param>
        /// <returns><see cref="Task{TResult}"/> will succeed with a validation key if successful. <see langword="null"/> otherwise.</returns>
        public async Task<string> GetValidationKeyAsync(System.Collections.Generic.IList<Guid> servers, CancellationToken? token = default)
        {
            // Any status other than 200 or 201 yields null instead of throwing, so callers must
            // check for null.
            static async Task<string> HandleResponse(IRestResponse response)
            {
                if (response.StatusCode == System.Net.HttpStatusCode.Created ||
                    response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    return await Task.FromResult(response.Body);
                }

                return await Task.FromResult((string)null);
            }

            // The body is a single object whose "Servers" field holds the array of server Ids.
            FieldObject fieldObject = new FieldObject();
            fieldObject.SetFieldArray("Servers", servers);

            // Posts to the role's ValidationKey resource; the response body is returned as the key
            // string.
            return await ExecuteRequestTransactionAsync<string>(
                uri: "ValidationKey",
                verb: "POST",
                body: fieldObject.ToJson(false),
                responseHandler: HandleResponse,
                token: token);
        }
    }
}
