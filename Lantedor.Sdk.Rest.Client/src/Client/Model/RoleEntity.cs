/*
 * Maps a role record of the REST API onto a typed client object: each property reads or writes one
 * named field through the inherited GetField and SetField accessors, and the Roles resource name
 * goes to the base constructor. The nested FieldObject classes are the shapes of request and
 * response bodies: a database connection, a database to create, a secure data entry and a role
 * server link. Each nested class sets its own defaults in InitializeAllFields. The async methods
 * hand a relative sub-path such as CreateDatabase or SecureData/{id} to inherited relation and
 * transaction helpers. The database actions post a JSON body, or none, and return the server's
 * response unchanged through a pass-through callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Registers the entity under the Roles name with its interface and concrete type; the
    /// parameterless constructor passes the same literal, so keep the two in step when renaming.
    /// </summary>
    [EntityType("Roles", typeof(IRoleEntity), typeof(RoleEntity))]
    public class RoleEntity : Entity, IRoleEntity
    {
        #region Constructors

        /// <summary>
        /// Starts a new role bound to the Roles resource name and holding no data of its own yet.
        /// </summary>
        public RoleEntity() : base("Roles")
        {
        }

        /// <summary>
        /// Builds a role from an existing entity and passes no resource name, leaving that to the
        /// base constructor's handling of the source.
        /// </summary>
        public RoleEntity(IEntity source) : base(source)
        {
        }

        #endregion

        #region Fields

        /// <summary>
        /// The only list-valued field, so it uses the array accessors instead of GetField like the
        /// scalar properties below.
        /// </summary>
        [Field("ApiUrlPrefixes")]
        public IList<string> ApiUrlPrefixes
        {
            get { return GetFieldArray<string>(); }
            set { SetFieldArray(value); }
        }
        [Field("AutomaticBackupFileCount")]
        public int AutomaticBackupFileCount
        {
            get { return GetField<int>(); }
            set { SetField(value); }
        }
        [Field("AutomaticBackupFrequency")]
        public string AutomaticBackupFrequency
        {
            get { return GetField(); }
            set { SetField(value); }
        }
        /// <summary>
        /// Stored and read back as a TimeSpan, so callers give a time of day as an offset from
        /// midnight.
        /// </summary>
        [Field("AutomaticBackupTime")]
        public TimeSpan AutomaticBackupTime
        {
            get { return GetField<TimeSpan>(); }
            set { SetField(value); }
        }
        [Field("BackupFolder")]
        public string BackupFolder
        {
            get { return GetField(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Body for SetDatabaseAsync, holding the connection target and credentials; its Server is
        /// a plain string name, unrelated to the role's own Guid Server field.
        /// </summary>
        public class DatabaseInfo : FieldObject, IDatabaseInfo
        {
            [Field("Database")]
            public string Database
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            [Field("Server")]
            public string Server
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            [Field("Username")]
            public string Username
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            [Field("Password")]
            public string Password
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Sets all four fields to empty strings, so a fresh instance has every key present
            /// with a value; unlike DatabaseCreateInfo and RoleServer, it does not call the base
            /// implementation first.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Database", "");
                SetField("Server", "");
                SetField("Username", "");
                SetField("Password", "");
            }
        }

        [Field("DatabaseFolder")]
        public string DatabaseFolder
        {
            get { return GetField(); }
            set { SetField(value); }
        }
        [Field("DatabaseInstance")]
        public string DatabaseInstance
        {
            get { return GetField(); }
            set { SetField(value); }
        }
        [Field("DatabaseName")]
        public string DatabaseName
        {
            get { return GetField(); }
            set { SetField(value); }
        }
        [Field("Disabled")]
        public bool Disabled
        {
            get { return GetField<bool>(); }
            set { SetField(value); }
        }
        [Field("EnableAutomaticBackup")]
        public bool EnableAutomaticBackup
        {
            get { return GetField<bool>(); }
            set { SetField(value); }
        }
        [Field("EnableBackupCompression")]
        public bool EnableBackupCompression
        {
            get { return GetField<bool>(); }
            set { SetField(value); }
        }
        [Field("EncryptDatabaseConnection")]
        public bool EncryptDatabaseConnection
        {
            get { return GetField<bool>(); }
            set { SetField(value); }
        }
        [Field("EnforceDatabaseServerCertificate")]
        public bool EnforceDatabaseServerCertificate
        {
            get { return GetField<bool>(); }
            set { SetField(value); }
        }
        [Field("ForceExecutionByPriority")]
        public bool ForceExecutionByPriority
        {
            get { return GetField<bool>(); }
            set { SetField(value); }
        }
        [Field("Group")]
        public string Group
        {
            get { return GetField(); }
            set { SetField(value); }
        }
        [Field("NotificationsDatabaseUsage")]
        public bool NotificationsDatabaseUsage
        {
            get { return GetField<bool>(); }
            set { SetField(value); }
        }
        /// <summary>
        /// No range is enforced here, so any int, including values above 100 or below 0, is stored
        /// as given and left to the server to judge.
        /// </summary>
        [Field("NotificationsDatabaseUsageAsPercentage")]
        public int NotificationsDatabaseUsageAsPercentage
        {
            get { return GetField<int>(); }
            set { SetField(value); }
        }
        [Field("NotificationsDiskSpace")]
        public bool NotificationsDiskSpace
        {
            get { return GetField<bool>(); }
            set { SetField(value); }
        }
        /// <summary>
        /// Like the percentage above, this threshold is passed through unchecked.
        /// </summary>
        [Field("NotificationsRemainingGb")]
        public int NotificationsRemainingGb
        {
            get { return GetField<int>(); }
            set { SetField(value); }
        }
        [Field("NotifyOnlyWhenLimitIsReached")]
        public bool NotifyOnlyWhenLimitIsReached
        {
            get { return GetField<bool>(); }
            set { SetField(value); }
        }
        [Field("OverriddenLoadingStrategy")]
        public string OverriddenLoadingStrategy
        {
            get { return GetField(); }
            set { SetField(value); }
        }
        /// <summary>
        /// Both this and RoleTypeId are Guids; an unset value reads back as whatever
        /// GetField&lt;Guid&gt; yields for a missing field.
        /// </summary>
        [Field("RoleSubType")]
        public Guid RoleSubType
        {
            get { return GetField<Guid>(); }
            set { SetField(value); }
        }
        [Field("RoleTypeId")]
        public Guid RoleTypeId
        {
            get { return GetField<Guid>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Among the properties, only this field and SpecificXml carry FieldValidFlags, each with
        /// its own flag; the flag is attached here and acted on by the base class.
        /// </summary>
        [FieldValidFlags(FieldValidFlag.IncludeLoadBalancing)]
        [Field("Server")]
        public Guid Server
        {
            get { return GetField<Guid>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Carried as a raw string; nothing here parses or checks the XML.
        /// </summary>
        [FieldValidFlags(FieldValidFlag.IncludeSpecificXmlUpdate)]
        [Field("SpecificXml")]
        public string SpecificXml
        {
            get { return GetField(); }
            set { SetField(value); }
        }

        #endregion

        #region Relations        
        #region Property Child

        /// <summary>
        /// Carries the server-role relationship flag, and reads the RoleServers list as RoleServer
        /// objects exposed through IRoleServer.
        /// </summary>
        [FieldValidFlags(FieldValidFlag.IncludeServerRoleRelationships)]
        public async Task<ObservableCollection<IRoleServer>> GetRoleServersAsync()
        {
            return (await GetFieldObjectRelationAsync<RoleServer, IRoleServer>($"RoleServers", "Id", false, true));
        }

        #endregion

        #region Data Child

        /// <summary>
        /// Body for CreateDatabaseAsync: the same connection fields as DatabaseInfo plus an
        /// Overwrite switch and the data and log folders.
        /// </summary>
        public class DatabaseCreateInfo : FieldObject, IDatabaseCreateInfo
        {
            [Field("Overwrite")]
            public bool Overwrite
            {
                get { return GetField<bool>(); }
                set { SetField(value); }
            }
            [Field("Folder")]
            public string Folder
            {
                get { return GetField(); }
                set { SetField(value); }
            }
            [Field("LogFolder")]
            public string LogFolder
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            [Field("Database")]
            public string Database
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            [Field("Server")]
            public string Server
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            [Field("Username")]
            public string Username
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            [Field("Password")]
            public string Password
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Runs the base defaults first, then sets Overwrite to false and every string to
            /// empty, so an untouched instance asks for no overwrite.
            /// </summary>
            public override void InitializeAllFields()
            {
                base.InitializeAllFields();
                SetField("Overwrite", false);
                SetField("Folder", "");
                SetField("LogFolder", "");

                SetField("Database", "");
                SetField("Server", "");
                SetField("Username", "");
                SetField("Password", "");
            }
        }

        #endregion

        #region Property Child

        /// <summary>
        /// An entry exchanged with the SecureData/{id} endpoints; Id and Payload are both plain
        /// strings.
        /// </summary>
        public class SecureData : FieldObject, ISecureData
        {
            [Field("Id")]
            public string Id
            {
                get { return GetField(); }
                set { SetField(value); }
            }
            [Field("Payload")]
            public string Payload
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            public override void InitializeAllFields()
            {
                SetField("Id", "");
                SetField("Payload", "");
            }
        }

        #endregion

        #region Property One to Many

        /// <summary>
        /// Get agents
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public virtual async Task<ObservableCollection<IEntity>> GetAgentsAsync(IQueryFilter query = null)
        {
            // The query is optional; null is passed straight to the helper. The result holds
            // untyped IEntity objects related by Id.
            return (await GetGuidRelationAsync($"Agents", "Id", true, query).ConfigureAwait(false));
        }

        #endregion

        #region Data One To One

        /// <summary>
        /// CreateDatabase
        /// </summary>
        /// <param name="value"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<IRestResponse> CreateDatabaseAsync(IDatabaseCreateInfo value, CancellationToken? token = null)
        {
            // Serializes the caller's object with ToJson(false) and posts it to CreateDatabase;
            // the callback only wraps the response in a completed task, so the caller gets exactly
            // what the transaction helper produced.
            var response = await ExecuteRequestTransactionAsync<IRestResponse>($"CreateDatabase", "POST",
                value.ToJson(false), response =>
                {
                    return Task.FromResult(response);
                }, token);

            return response;

        }

        /// <summary>
        /// CreateDatabaseBackup
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="enableCompression"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<IRestResponse> CreateDatabaseBackupAsync(string folder, bool? enableCompression, CancellationToken? token = null)
        {
            // Builds the body field by field: Folder is set unconditionally, while
            // EnableCompression is set only when the caller gave a value. For example,
            // ("D:\Backups", null) sets only Folder, and ("D:\Backups", true) sets both.
            var body = new FieldObject();
            body.SetField("Folder", folder);
            if (enableCompression.HasValue)
            {
                body.SetField("EnableCompression", enableCompression);
            }

            // Same pass-through pattern as CreateDatabaseAsync, posting the assembled body to
            // CreateDatabaseBackup.
            var response = await ExecuteRequestTransactionAsync<IRestResponse>($"CreateDatabaseBackup", "POST", body.ToJson(false), response =>
            {
                return Task.FromResult(response);
            }, token);

            return response;

        }

        /// <summary>
        /// DatabaseStatus
        /// </summary>
        /// <returns></returns>
        public async Task<IFieldObject> GetRoleDatabaseStatusAsync()
        {
            // Status comes back as a generic FieldObject with no typed class, so callers read its
            // fields by name.
            return (await GetDataRelationAsync<FieldObject, IFieldObject>("DatabaseStatus").ConfigureAwait(false));
        }

        /// <summary>
        /// DeleteDatabase
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<IRestResponse> DeleteDatabaseAsync(CancellationToken? token = null)
        {
            // Posts with a null body; the action is named by the sub-path alone.
            var response = await ExecuteRequestTransactionAsync<IRestResponse>($"DeleteDatabase", "POST", null, response =>
            {
                return Task.FromResult(response);
            }, token);

            return response;

        }

        #endregion

        #region Property Many to Many

        /// <summary>
        /// Get ownershipentities
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public async Task<ObservableCollection<IEntity>> GetOwnershipEntitiesAsync(IQueryFilter query = null)
        {
            // Same shape as GetAgentsAsync: optional query, untyped IEntity results related by Id.
            return (await GetGuidRelationAsync($"OwnershipEntities", "Id", true, query).ConfigureAwait(false));
        }

        #endregion

        #region Data One To One

        /// <summary>
        /// RestoreDatabaseBackup
        /// </summary>
        /// <param name="file"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<IRestResponse> RestoreDatabaseBackupAsync(string file, CancellationToken? token = null)
        {
            // Wraps the single file argument in a one-field body under the key File.
            var body = new FieldObject();
            body.SetField("File", file);

            var response = await ExecuteRequestTransactionAsync<IRestResponse>($"RestoreDatabaseBackup", "POST", body.ToJson(false), response =>
            {
                return Task.FromResult(response);
            }, token);

            return response;

        }

        /// <summary>
        /// DeleteSecureData
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<IRestResponse> DeleteSecureDataAsync(string id)
        {
            // The helper's returned entry is discarded. Once the call completes without throwing,
            // the method returns a locally built 200 OK rather than the server's own response, and
            // unlike the database actions it takes no cancellation token.
            await UpdateDataRelation2Async<SecureData, ISecureData>($"SecureData/{id}", "DELETE");
            return new RestResponse(System.Net.HttpStatusCode.OK);

        }

        /// <summary>
        /// SecureData
        /// </summary>
        /// <returns></returns>
        public async Task<ISecureData> GetSecureDataAsync(string id)
        {
            // The id is inserted into the path exactly as passed, and the entry comes back typed
            // as SecureData.
            return (await GetDataRelationAsync<SecureData, ISecureData>($"SecureData/{id}").ConfigureAwait(false));
        }

        /// <summary>
        /// SecureData
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task<ISecureData> AddSecureDataAsync(string id, ISecureData value)
        {
            // The id in the path is separate from value.Id, and nothing here checks that the two
            // match; the helper's result is returned as the stored entry.
            return (await UpdateDataRelation2Async<SecureData, ISecureData>($"SecureData/{id}", "POST", value: value));
        }

        /// <summary>
        /// SetDatabase
        /// </summary>
        /// <param name="value"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<IRestResponse> SetDatabaseAsync(IDatabaseInfo value, CancellationToken? token = null)
        {
            // Posts the serialized DatabaseInfo to SetDatabase and returns the response through
            // the same pass-through callback.
            var response = await ExecuteRequestTransactionAsync<IRestResponse>($"SetDatabase", "POST",
                value.ToJson(false), response =>
                {
                    return Task.FromResult(response);
                }, token);

            return response;

        }

        /// <summary>
        /// UpgradeDatabase
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<IRestResponse> UpgradeDatabaseAsync(CancellationToken? token = null)
        {
            // Like DeleteDatabaseAsync, it sends no body; only the sub-path selects the action.
            var response = await ExecuteRequestTransactionAsync<IRestResponse>($"UpgradeDatabase", "POST", null, response =>
            {
                return Task.FromResult(response);
            }, token);

            return response;

        }

        #endregion

        #region Property Child

        /// <summary>
        /// One item of the RoleServers list read by GetRoleServersAsync: a Guid id, a network
        /// interface name and an optional order.
        /// </summary>
        public class RoleServer : FieldObject, IRoleServer
        {
            [Field("Id")]
            public Guid Id
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }
            [Field("RoleServerNetworkInterface")]
            public string RoleServerNetworkInterface
            {
                get { return GetField(); }
                set { SetField(value); }
            }
            [Field("RoleServerOrder")]
            public int? RoleServerOrder
            {
                get { return GetField<int?>(); }
                set { SetField(value); }
            }

            public override void InitializeAllFields()
            {
                base.InitializeAllFields();
                SetField("Id", Guid.Empty);
                SetField("RoleServerNetworkInterface", "");
                // RoleServerOrder is nullable but defaults to 0, not null, so a fresh instance
                // carries an explicit order value.
                SetField("RoleServerOrder", 0);
            }
        }

        #endregion

        #region Action Collection

        /// <summary>
        /// Add a diagnostic message to the diagnostic service.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message"></param>
        /// <param name="details"></param>
        /// <param name="isWarning"></param>
        /// <returns></returns>
        public Task<IRestResponse> SendDiagnosticAsync(string context, string message, string details, bool isWarning)
        {
            // Builds the body directly as a JObject with lowercase keys instead of a FieldObject.
            // This overload sends the caller's warning flag and no result key.
            var obj = new JObject();
            obj.Add("warning", isWarning);
            obj.Add("context", context);
            obj.Add("message", message);
            obj.Add("details", details);
            // Uses the overload of the transaction helper that takes the JObject and no response
            // callback or token.
            return ExecuteRequestTransactionAsync($"Diagnostics", "POST", obj);
        }

        /// <summary>
        /// Add a diagnostic message to the diagnostic service.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message"></param>
        /// <param name="details"></param>
        /// <param name="diagnosticResult"></param>
        /// <returns></returns>
        public Task<IRestResponse> SendDiagnosticAsync(string context, string message, string details, string diagnosticResult)
        {
            // Sends the result text as given and derives warning from it by exact, case-sensitive
            // comparison: "Warning" gives true, while "warning", "Error" or null give false.
            var obj = new JObject();
            obj.Add("result", diagnosticResult);
            obj.Add("warning", diagnosticResult == "Warning");
            obj.Add("context", context);
            obj.Add("message", message);
            obj.Add("details", details);
            return ExecuteRequestTransactionAsync($"Diagnostics", "POST", obj);
        }

        #endregion
        #endregion
    }
}
