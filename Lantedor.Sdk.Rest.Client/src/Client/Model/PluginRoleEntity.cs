/*
 * Client model for a plugin role. It extends RoleEntity with methods that read relations (database
 * connection, diagnostics, plugin configuration, agent applications, slot counts) and methods that
 * POST JSON bodies to named endpoints (database scripts, diagnostics, slot reservation and
 * release, license items, OpenId server start). Every POST method serializes a value or a freshly
 * built FieldObject, passes the JSON and the optional cancellation token to
 * ExecuteRequestTransactionAsync, and returns the IRestResponse unchanged. The nested FieldObject
 * types give the shapes of those payloads and results. Each one reads and writes its values
 * through the inherited field store under the property's own name, and seeds defaults in
 * InitializeAllFields.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using static Lantedor.Sdk.Rest.Client.Client.Model.Entity;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Pairs the IPluginRoleEntity interface with this concrete class.
    /// </summary>
    [EntityType(typeof(IPluginRoleEntity), typeof(PluginRoleEntity))]
    public class PluginRoleEntity : RoleEntity, IPluginRoleEntity
    {
        public PluginRoleEntity() : base() { }

        /// <summary>
        /// Wraps an existing IEntity by handing it to the RoleEntity constructor, so a generic
        /// entity can be used through the plugin-role methods.
        /// </summary>
        public PluginRoleEntity(IEntity source) : base(source) { }
        
        [FieldValidFlags(2u)]
        public Task<IDatabaseConnectionInfo> GetDatabaseConfigurationAsync()
        {
            // The relation name comes from nameof on the nested DatabaseConnectionInfo class, so
            // renaming that class also changes the relation this call requests.
            return GetDataRelationAsync<DatabaseConnectionInfo, IDatabaseConnectionInfo>(nameof(DatabaseConnectionInfo), false);
        }
        
        
        public Task<IRestResponse> SetDatabaseScriptsAsync(IDatabaseScript value, CancellationToken? token = null)
        {
            // The completion lambda wraps the response in an already completed task, so the
            // returned task yields the transaction's response without inspecting or transforming
            // it.
            return ExecuteRequestTransactionAsync<IRestResponse>("DatabaseScripts", "POST", value.ToJson(false), response => Task.FromResult(response), token);
        }

        public override Task<ObservableCollection<IDiagnostic>> GetDiagnosticsAsync()
        {
            // Overrides the inherited diagnostics read: it loads the "Diagnostics" relation keyed
            // by "Id" and materializes each item as Entity.Diagnostic.
            return GetFieldObjectRelationAsync<Entity.Diagnostic, IDiagnostic>("Diagnostics", "Id", false, false);
        }

        public Task<IRestResponse> SetDiagnosticListAsync(List<IRoleDiagnostic> value, CancellationToken? token = null)
        {
            // Writes go to "DiagnosticsEx" with IRoleDiagnostic items, while reads use
            // "Diagnostics" with IDiagnostic. The two directions differ in both endpoint and item
            // type, and this call uses the parameterless ToJson overload, unlike the other POST
            // methods here.
            return ExecuteRequestTransactionAsync<IRestResponse>("DiagnosticsEx", "POST", value.ToJson(), response => Task.FromResult(response), token);
        }


        /// <summary>
        /// Result shape for GetFreeSlotAsync, holding a single integer count.
        /// </summary>
        public class SlotInfo : FieldObject, ISlotInfo
        {
            /// <summary>
            /// The Field attribute, the getter key and the nameof all come from the property name,
            /// so renaming a property here renames its serialized field too; the same pattern holds
            /// for every nested model below.
            /// </summary>
            [Field(nameof(Count))]
            public int Count
            {
                get => GetField<int>(nameof(Count));
                set => SetField(value);
            }
            /// <summary>
            /// Seeds Count with 0, so a newly initialized SlotInfo reports zero rather than an
            /// absent field.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField(nameof(Count), 0);
            }
        }

        /// <summary>
        /// Delete a slot that the client or role had reserved to provide that slot to another client
        /// </summary>
        /// <param name="groupId">Identifier of the group of slots</param>
        /// <param name="slotId">Identifier of the specific slot within the group</param>
        /// <param name="token">Token used for asynchronous operations</param>
        public Task<IRestResponse> FreeSlotAsync(string groupId, string slotId, CancellationToken? token = null)
        {
            // The body is an untyped FieldObject with literal keys, so "GroupId" and "SlotId" must
            // match the server's field names exactly; the arguments are stored as passed, with no
            // checks in this method.
            var body = new FieldObject();
            body.SetField("GroupId", groupId);
            body.SetField("SlotId", slotId);
            return ExecuteRequestTransactionAsync<IRestResponse>("FreeSlot", "POST", body.ToJson(false), response => Task.FromResult(response), token);
        }

        public Task<IRestResponse> ModifyLicenseItemAsync(string item, int count, string tag, CancellationToken? token = null)
        {
            // Builds a three-field body. This method applies no range or sign check to count and
            // passes it through as given.
            var body = new FieldObject();
            body.SetField("Item", item);
            body.SetField("Count", count);
            body.SetField("Tag", tag);
            return ExecuteRequestTransactionAsync<IRestResponse>("LicenseItem", "POST", body.ToJson(false), response => Task.FromResult(response), token);
        }


        /// <summary>
        /// Retrieve plugin configuration of role
        /// </summary>
        public Task<IPluginRoleConfig> GetPluginRoleConfigAsync()
        {
            // Reads the "PluginRoleConfig" relation into the nested PluginRoleConfig type. It
            // passes true as the flag argument, while the database configuration read passes
            // false.
            return GetDataRelationAsync<PluginRoleConfig, IPluginRoleConfig>(nameof(PluginRoleConfig), true);
        }

        /// <summary>
        /// One application entry returned by GetRoleAgentApplicationsAsync, identified by two
        /// Guids.
        /// </summary>
        public class RoleAgentApplication : FieldObject, IRoleAgentApplication
        {
            [Field(nameof(AppId))]
            public Guid AppId
            {
                get => GetField<Guid>(nameof(AppId));
                set => SetField(value);
            }

            [Field(nameof(ServerId))]
            public Guid ServerId
            {
                get => GetField<Guid>(nameof(ServerId));
                set => SetField(value);
            }

            /// <summary>
            /// Both ids start as Guid.Empty until they are set or loaded.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField(nameof(AppId), Guid.Empty);
                SetField(nameof(ServerId), Guid.Empty);
            }
        }

        /// <summary>
        /// Reserve the specified slot.SynergisObject is available for this request
        /// </summary>
        /// <param name="maxCountAllowed">Maximum number of slots that are allowed to be reserved for one client application</param>
        /// <param name="groupId">Identifier of the group of slots</param>
        /// <param name="slotId">Identifier of the specific slot within the group</param>
        /// <param name="token">Token used for asynchronous operations</param>
        public Task<IRestResponse> ReserveSlotAsync(int maxCountAllowed, string groupId, string slotId, CancellationToken? token = null)
        {
            // Sends MaxCountAllowed together with the slot identifiers in one body. No limit is
            // enforced locally, so the value of maxCountAllowed is passed through unchecked.
            var body = new FieldObject();
            body.SetField("MaxCountAllowed", maxCountAllowed);
            body.SetField("GroupId", groupId);
            body.SetField("SlotId", slotId);
            return ExecuteRequestTransactionAsync<IRestResponse>("ReserveSlot", "POST", body.ToJson(false), response => Task.FromResult(response), token);
        }

        /// <summary>
        /// Get applications of the current role
        /// </summary>
        public Task<ObservableCollection<IRoleAgentApplication>> GetRoleAgentApplicationsAsync()
        {
            // Loads the "RoleAgentApplication" relation keyed by "Id" into a collection of nested
            // RoleAgentApplication objects.
            return GetFieldObjectRelationAsync<RoleAgentApplication, IRoleAgentApplication>(nameof(RoleAgentApplication), "Id", true, false);
        }

        /// <summary>
        /// Get slot information of slot group identified by specified ID. LicenseObject is available for this request and SynergisObject is available for this request
        /// </summary>
        /// <param name="id">Identifier of the current plugin which can be store in config file</param>
        public Task<ISlotInfo> GetFreeSlotAsync(string id)
        {
            // The relation path is built by string interpolation with no escaping: id "abc"
            // requests "SlotCount/abc", and a null id becomes an empty string, giving
            // "SlotCount/".
            return GetDataRelationAsync<SlotInfo, ISlotInfo>($"SlotCount/{id}", false);
        }

        /// <summary>
        /// Start current plugin as OpenId server service(If the role is hosted ServerService then three configs(ServerName/Port/HttpsPort) in service needs to be configured successfully.)
        /// </summary>
        /// <param name="applicationPath">Path-related information of the plugin can be obtained from IRoleAgentApplication.ApplicationPath</param>
        /// <param name="authCallbackUri">When users login with openId after redirecting to Authentication Server for the role, they will be redirected to this URL. A common value is the SW server name, port number, and API access name</param>
        /// <param name="port">OpenId server listening port</param>
        public Task<IRestResponse> StartOpenIdServerAsync(string applicationPath, string authCallbackUri, int port, CancellationToken? token = null)
        {
            // Packs the path, callback URI and port into one body. The port is sent as an int with
            // no range check in this method.
            var body = new FieldObject();
            body.SetField("ApplicationPath", applicationPath);
            body.SetField("AuthCallbackUri", authCallbackUri);
            body.SetField("Port", port);
            return ExecuteRequestTransactionAsync<IRestResponse>("StartOpenIdServer", "POST", body.ToJson(false), response => Task.FromResult(response), token);
        }

        /// <summary>
        /// Result shape for GetPluginRoleConfigAsync. It combines scalar settings with a nested
        /// version object and a list of agent URLs.
        /// </summary>
        public class PluginRoleConfig : FieldObject, IPluginRoleConfig
        {
            [Field(nameof(Version))]
            public IRestVersion Version
            {
                // Materializes the stored nested object as RestVersion and exposes it through
                // IRestVersion.
                get => GetFieldObject<RestVersion, IRestVersion>(nameof(Version));
                set => SetFieldObject(value);
            }

            [Field(nameof(Urls))]
            public IList<IAgentUrl> Urls
            {
                // Materializes the stored array as AgentUrl items and exposes them through
                // IAgentUrl.
                get => GetFieldObjectArray<AgentUrl, IAgentUrl>(nameof(Urls));
                set => SetFieldArray(value);
            }

            [Field(nameof(ExternalPlugin))]
            public bool ExternalPlugin
            {
                get => GetField<bool>(nameof(ExternalPlugin));
                set => SetField(value);
            }

            [Field(nameof(ConfigToolData))]
            public string ConfigToolData
            {
                get => GetField<string>(nameof(ConfigToolData));
                set => SetField(value);
            }

            [Field(nameof(ConfigToolHtml))]
            public string ConfigToolHtml
            {
                get => GetField<string>(nameof(ConfigToolHtml));
                set => SetField(value);
            }

            [Field(nameof(ConfigToolHtmlZip))]
            public Guid ConfigToolHtmlZip
            {
                get => GetField<Guid>(nameof(ConfigToolHtmlZip));
                set => SetField(value);
            }

            [Field(nameof(ConfigToolHtmlZipMd5))]
            public string ConfigToolHtmlZipMd5
            {
                get => GetField<string>(nameof(ConfigToolHtmlZipMd5));
                set => SetField(value);
            }

            [Field(nameof(RoleCustomData))]
            public string RoleCustomData
            {
                get => GetField<string>(nameof(RoleCustomData));
                set => SetField(value);
            }

            [Field(nameof(SupportDatabase))]
            public bool SupportDatabase
            {
                get => GetField<bool>(nameof(SupportDatabase));
                set => SetField(value);
            }

            [Field(nameof(NameSpace))]
            public string NameSpace
            {
                get => GetField<string>(nameof(NameSpace));
                set => SetField(value);
            }

            public override void InitializeAllFields()
            {
                // Version is stored as a fully seeded RestVersion rather than left unset, so after
                // initialization all four version numbers read 0 instead of being missing.
                var version = new RestVersion();
                version.InitializeAllFields();
                this.SetFieldObject(nameof(Version), version);
                // Urls starts as an empty list rather than null, and the strings start empty, the
                // Guid as Guid.Empty and both flags false.
                this.SetFieldArray(nameof(Urls), new List<IAgentUrl>());
                SetField(nameof(ExternalPlugin), false);
                SetField(nameof(ConfigToolData), "");
                SetField(nameof(ConfigToolHtml), "");
                SetField(nameof(ConfigToolHtmlZip), Guid.Empty);
                SetField(nameof(ConfigToolHtmlZipMd5), "");
                SetField(nameof(RoleCustomData), "");
                SetField(nameof(SupportDatabase), false);
                SetField(nameof(NameSpace), "");
            }
        }

        /// <summary>
        /// One URL entry inside PluginRoleConfig.Urls. It ties a server id to an application path
        /// and a REST URL.
        /// </summary>
        public class AgentUrl : FieldObject, IAgentUrl
        {
            [Field(nameof(ServerId))]
            public Guid ServerId
            {
                get => GetField<Guid>(nameof(ServerId));
                set => SetField(value);
            }

            [Field(nameof(ApplicationPath))]
            public string ApplicationPath
            {
                get => GetField<string>(nameof(ApplicationPath));
                set => SetField(value);
            }

            [Field(nameof(RestUrl))]
            public string RestUrl
            {
                get => GetField<string>(nameof(RestUrl));
                set => SetField(value);
            }

            /// <summary>
            /// All three fields start at empty values: Guid.Empty and two empty strings.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField(nameof(ServerId), Guid.Empty);
                SetField(nameof(ApplicationPath), "");
                SetField(nameof(RestUrl), "");
            }
        }

        /// <summary>
        /// Four-part version number nested in PluginRoleConfig.Version.
        /// </summary>
        public class RestVersion : FieldObject, IRestVersion
        {
            [Field(nameof(Minor))]
            public int Minor
            {
                get => GetField<int>(nameof(Minor));
                set => SetField(value);
            }

            [Field(nameof(Major))]
            public int Major
            {
                get => GetField<int>(nameof(Major));
                set => SetField(value);
            }

            [Field(nameof(Build))]
            public int Build
            {
                get => GetField<int>(nameof(Build));
                set => SetField(value);
            }

            [Field(nameof(Revision))]
            public int Revision
            {
                get => GetField<int>(nameof(Revision));
                set => SetField(value);
            }

            /// <summary>
            /// All four parts start at 0, so an initialized RestVersion reads as 0.0.0.0.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField(nameof(Minor), 0);
                SetField(nameof(Major), 0);
                SetField(nameof(Build), 0);
                SetField(nameof(Revision), 0);
            }
        }
        
        /// <summary>
        /// Item type sent in the list passed to SetDiagnosticListAsync. It is distinct from the
        /// Entity.Diagnostic type returned by GetDiagnosticsAsync.
        /// </summary>
        public class RoleDiagnostic : FieldObject, IRoleDiagnostic
        {
            [Field(nameof(Context))]
            public string Context
            {
                get => GetField<string>(nameof(Context));
                set => SetField(value);
            }

            [Field(nameof(Warning))]
            public bool Warning
            {
                get => GetField<bool>(nameof(Warning));
                set => SetField(value);
            }


            [Field(nameof(Result))]
            public string Result
            {
                get => GetField<string>(nameof(Result));
                set => SetField(value);
            }

            [Field(nameof(Message))]
            public string Message
            {
                get => GetField<string>(nameof(Message));
                set => SetField(value);
            }

            [Field(nameof(Details))]
            public string Details
            {
                get => GetField<string>(nameof(Details));
                set => SetField(value);
            }

            /// <summary>
            /// The strings start as String.Empty and Warning starts false.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField(nameof(Context), String.Empty);
                SetField(nameof(Warning), false);
                SetField(nameof(Result), String.Empty);
                SetField(nameof(Message), String.Empty);
                SetField(nameof(Details), String.Empty);
            }
        }

        /// <summary>
        /// One entry of DatabaseScript.UpgradeItems. It carries a source version, a target version
        /// and the script text for that step.
        /// </summary>
        public class DbUpgradeItem: FieldObject, IDbUpgradeItem
        {
            [Field(nameof(SourceVersion))]
            public int SourceVersion
            {
                get => GetField<int>(nameof(SourceVersion));
                set => SetField(value);
            }

            [Field(nameof(TargetVersion))]
            public int TargetVersion
            {
                get => GetField<int>(nameof(TargetVersion));
                set => SetField(value);
            }

            [Field(nameof(UpgradeScript))]
            public string UpgradeScript
            {
                get => GetField<string>(nameof(UpgradeScript));
                set => SetField(value);
            }

            /// <summary>
            /// Both versions start at 0 and the script starts empty.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField(nameof(SourceVersion), 0);
                SetField(nameof(TargetVersion), 0);
                SetField(nameof(UpgradeScript), String.Empty);
            }
        }
        
        /// <summary>
        /// Payload of SetDatabaseScriptsAsync. It combines an expected version and a creation
        /// script with a list of upgrade items.
        /// </summary>
        public class DatabaseScript: FieldObject, IDatabaseScript
        {
            [Field(nameof(ExpectedVersion))]
            public int ExpectedVersion
            {
                get => GetField<int>(nameof(ExpectedVersion));
                set => SetField(value);
            }

            [Field(nameof(CreationScript))]
            public string CreationScript
            {
                get => GetField<string>(nameof(CreationScript));
                set => SetField(value);
            }

            [Field(nameof(UpgradeItems))]
            public IList<IDbUpgradeItem> UpgradeItems
            {
                // Materializes the stored array as DbUpgradeItem objects behind the IDbUpgradeItem
                // interface.
                get => GetFieldObjectArray<DbUpgradeItem, IDbUpgradeItem>(nameof(UpgradeItems));
                set => SetFieldArray(value);
            }

            public override void InitializeAllFields()
            {
                SetField(nameof(ExpectedVersion), 0);
                SetField(nameof(CreationScript), String.Empty);
                // UpgradeItems starts as an empty list, so a script with no upgrades serializes an
                // empty array rather than omitting the field.
                SetFieldArray(nameof(UpgradeItems), new List<IDbUpgradeItem>());
            }
        }
        
        /// <summary>
        /// Result shape for GetDatabaseConfigurationAsync, made up of three connection strings.
        /// </summary>
        public class DatabaseConnectionInfo: FieldObject, IDatabaseConnectionInfo
        {
            [Field(nameof(DatabaseInstance))]
            public string DatabaseInstance
            {
                get => GetField<string>(nameof(DatabaseInstance));
                set => SetField(value);
            }

            [Field(nameof(DatabaseName))]
            public string DatabaseName
            {
                get => GetField<string>(nameof(DatabaseName));
                set => SetField(value);
            }

            [Field(nameof(ConnectionString))]
            public string ConnectionString
            {
                get => GetField<string>(nameof(ConnectionString));
                set => SetField(value);
            }

            /// <summary>
            /// All three strings start as String.Empty until they are loaded or set.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField(nameof(DatabaseInstance), String.Empty);
                SetField(nameof(DatabaseName), String.Empty);
                SetField(nameof(ConnectionString), String.Empty);
            }
        }
    }
}
