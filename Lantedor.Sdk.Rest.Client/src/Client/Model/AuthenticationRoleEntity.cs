/*
 * Serves as the authentication role type that AdfsRoleEntity extends, adding two relations to
 * RoleEntity. GetNetworkEndPointsAsync loads network endpoints by Id as NetworkEndPoint field
 * objects. GetUsergroupsAsync loads user groups as plain entities, optionally narrowed by a query
 * filter that defaults to null. NetworkEndPoint holds three lists of URI strings and starts them
 * all empty.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;


namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    [EntityType(typeof(IAuthenticationRoleEntity), typeof(AuthenticationRoleEntity))]
    public class AuthenticationRoleEntity : RoleEntity, IAuthenticationRoleEntity
    {
        public AuthenticationRoleEntity()
        {
        }

        /// <summary>
        /// Passes the source entity to RoleEntity; the parameterless form above builds a new, empty
        /// role.
        /// </summary>
        public AuthenticationRoleEntity(IEntity source) : base(source)
        {
        }

        #region Relations
        ///<inheritdoc/>
        public Task<ObservableCollection<INetworkEndPoint>> GetNetworkEndPointsAsync() => GetFieldObjectRelationAsync<NetworkEndPoint, INetworkEndPoint>("NetworkEndPoints", "Id", true, false);
        ///<inheritdoc/>
        public Task<ObservableCollection<IEntity>> GetUsergroupsAsync(IQueryFilter query = null) => GetGuidRelationAsync("Usergroups", "Id", false, query);
        #endregion

        #region Classes

        ///<inheritdoc/>
        public class NetworkEndPoint : FieldObject, INetworkEndPoint
        {
            ///<inheritdoc/>
            [Field("MetadataEndpoints")]
            public IList<string> MetadataEndpoints
            {
                // Each list is read and written as a string array field, so these URIs are stored
                // as plain text and not as typed Uri values.
                get => GetFieldArray<string>();
                set => SetFieldArray<string>(value);
            }
            ///<inheritdoc/>
            [Field("RedirectUris")]
            public IList<string> RedirectUris
            {
                get => GetFieldArray<string>();
                set => SetFieldArray<string>(value);
            }
            ///<inheritdoc/>
            [Field("LogoutUris")]
            public IList<string> LogoutUris
            {
                get => GetFieldArray<string>();
                set => SetFieldArray<string>(value);
            }
            public override void InitializeAllFields()
            {
                // Gives all three lists empty defaults, so a new endpoint has zero entries in
                // each.
                SetFieldArray("MetadataEndpoints", new List<string>());
                SetFieldArray("RedirectUris", new List<string>());
                SetFieldArray("LogoutUris", new List<string>());
            }
        }
        #endregion
    }

}
