using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Attributes;
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Entity: UserGroups.
    /// </summary>
    [EntityType("UserGroups", typeof(IUserGroupEntity), typeof(UserGroupEntity))]
    public partial class UserGroupEntity : PrivilegedEntity, IUserGroupEntity
    {
        /// <summary>
        /// Gets or sets the external unique ID
        /// </summary>
        [Field("ExternalUniqueId")]
        [FieldValidFlags((int)FieldFlags.Modifiable)]
        public string ExternalUniqueId
        {
            // The value is kept in the underlying record under the name given by the Field
            // attribute, not in a backing field on this class.
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the external unique ID provider
        /// </summary>
        [Field("ExternalUniqueIdProvider")]
        [FieldValidFlags((int)FieldFlags.Modifiable)]
        public string ExternalUniqueIdProvider
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the SkipPtzEvaluation value
        /// </summary>
        [Field("SkipPtzEvaluation")]
        [FieldValidFlags(262144u)]
        public bool SkipPtzEvaluation
        {
            // GetField<bool> converts the stored field to a bool on each read. The 262144u flag is
            // a raw number, unlike the Modifiable flag used on the other fields.
            get => GetField<bool>();
            set => SetField(value);
        }
        /// <summary>
        /// Initializes a new instance of the UserGroupEntity class.
        /// </summary>
        public UserGroupEntity() : base("UserGroups")
        {
        }

        /// <summary>
        /// Initializes a new instance of the UserGroupEntity class.
        /// </summary>
        /// <param name="source">The source entity to copy field and Guid from</param>
        public UserGroupEntity(IEntity source) : base(source)
        {
        }
        /// <summary>
        /// Query entities that are members of a UserGroup
        /// </summary>
        /// <param name="query">Query options to filter the result</param>
        /// <returns>List of entities that are members of the UserGroup</returns>
        public Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null)
        {
            // The third argument is false here and true in GetMembersRecursiveAsync; it is the
            // only difference between the two calls apart from the relation name. A null query is
            // passed on unchanged.
            return GetGuidRelationAsync("Members", "Id", false, query);
        }
        /// <summary>
        /// Query all entities that are recursively members of a UserGroup
        /// </summary>
        /// <param name="query">Query options to filter the result</param>
        /// <returns>List of entities that are recursively members of the UserGroup</returns>
        public Task<ObservableCollection<IEntity>> GetMembersRecursiveAsync(IQueryFilter query = null)
        {
            // This reads the MembersRecursive relation and passes true, so members of nested
            // groups are requested as well as direct members.
            return GetGuidRelationAsync("MembersRecursive", "Id", true, query);
        }
    }
}
