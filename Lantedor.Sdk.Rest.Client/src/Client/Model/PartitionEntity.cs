using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Attributes;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Model 
{    
    #region Partition

    /// <summary>
    /// Represents a Partition entity.
    /// </summary>
    [EntityType("Partitions", typeof(IPartitionEntity), typeof(PartitionEntity))]
    public class PartitionEntity : Entity, IPartitionEntity
    {

        #region Properties
            
            
        /// <summary>
        /// CanBeShared's description
        /// </summary>
        [Field("CanBeShared")]   
        public bool CanBeShared 
        { 
            get { return GetField<bool>("CanBeShared"); } 
            set { SetField(value, "CanBeShared"); }  
        }

            
        #endregion 
        
            #region Constructors

        /// <summary>
        /// Creates a new empty <see cref="PartitionEntity"/>.
        /// </summary>
        public PartitionEntity() : base("Partitions")
        {
        }
        
        /// <summary>
        /// Creates a new <see cref="PartitionEntity"/> from another entity.
        /// </summary>
        /// <param name="source">The source.</param>
        public PartitionEntity(IEntity source) : base(source)
        {
        }
        
        #endregion
    
    #region Methods
    
              
        /// <summary>
        /// Gets a collection of users.<br/>
        /// Use this relation to get the administrators of the partition.
        /// </summary>
        /// <param name="query">Optional query filter</param>
        /// <returns> A collection of <see cref="IEntity"/> </returns>
        [FieldValidFlags(0x0080)]         
        public Task<ObservableCollection<IEntity>> GetAdministratorsAsync(IQueryFilter query = null)
        {
            return base.GetGuidRelationAsync("Administrators", "Id", true, query);
        }
    
              
        /// <summary>
        /// Gets a collection of partitions.<br/>
        /// Use this relation to get the partition children.
        /// </summary>
        /// <param name="query">Optional query filter</param>
        /// <returns> A collection of <see cref="IEntity"/> </returns>
        [FieldValidFlags(0x1000)]         
        public Task<ObservableCollection<IEntity>> GetChildPartitionsAsync(IQueryFilter query = null)
        {
            return base.GetGuidRelationAsync("ChildPartitions", "Id", true, query);
        }
    
              
        /// <summary>
        /// Gets a collection of entities.<br/>
        /// Use this relation to get the partition members.
        /// </summary>
        /// <param name="query">Optional query filter</param>
        /// <returns> A collection of <see cref="IEntity"/> </returns>
        [FieldValidFlags(0x0004)]         
        public Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null)
        {
            return base.GetGuidRelationAsync("Members", "Id", false, query);
        }
    
              
        /// <summary>
        /// Gets a list of privileges for the specified user on that entity.
        /// </summary>
        /// <param name="id"> Starting value for querying privileges </param>
        /// <returns> A collection of <see cref="IPrivilege"/> </returns>
        [FieldValidFlags(0x0080)]         
        public Task<ObservableCollection<IPrivilege>> GetUserPrivilegesAsync(Guid id)
        {
            // The user id is part of the relation path, so each user's privileges are fetched
            // separately; for example, id 1234… yields "UserPrivileges/1234…".
            return base.GetFieldObjectRelationAsync<PrivilegedEntity.Privilege, IPrivilege>($"UserPrivileges/{id}", "Id", false, true);
        }
    
              
        /// <summary>
        /// Gets a collection of users.<br/>
        /// Use this relation to get the users of the partition.
        /// </summary>
        /// <param name="query">Optional query filter</param>
        /// <returns> A collection of <see cref="IEntity"/> </returns>
        [FieldValidFlags(0x0080)]         
        public Task<ObservableCollection<IEntity>> GetUsersAsync(IQueryFilter query = null)
        {
            return base.GetGuidRelationAsync("Users", "Id", true, query);
        }
    
              
        /// <summary>
        /// Sets a list of privileges for the specified user on that entity.<br/>
        /// Will override any privileges applied to the specified user in the added entity
        /// </summary>
        /// <param name="user"> User id </param>
        /// <param name="privileges"> List of privilege Guids </param>
        /// <param name="state"> Privilege state (Allow/Deny/Unknown) </param>
        /// <returns> A result using <see cref="IRestResponse"/> </returns>
        public async Task<IRestResponse> SetUserPrivilegesAsync(Guid user, IEnumerable<Guid> privileges, string state)
        {
            // With no ambient transaction, the method builds its own, adding one PUT per privilege
            // and sending them all together in a single request.
            if (TransactionContext == null)
            {
                var transaction = Client.Rest.CreateTransaction();

                // If privileges is empty, the transaction is run with no operations, and its
                // result is still returned.
                foreach (var priv in privileges)
                {
                    var body = new JObject();
                    body.Add("Id",priv);
                    body.Add("State",state);
                    // Each privilege is sent as its own PUT with body {"Id": priv, "State":
                    // state}; three privileges give three operations in one batch.
                    transaction.AddTransactionOperation($"v2/Entities/{Id}/userprivileges/{user}", "PUT", body);
                }
                return await transaction.ExecuteTransactionAsync().ConfigureAwait(false);
            }
            else
            {
                // Inside an outer transaction nothing is sent yet, so a placeholder response
                // starting at OK is returned, and it changes only when the outer transaction runs.
                var commandResponse = new RestResponse(System.Net.HttpStatusCode.OK);
                Func<IRestResponse, Task<IRestResponse>> responseHandler = response =>
                {
                    // Any non-OK sub-response downgrades the shared result to InternalServerError;
                    // a later OK never resets it, so a single failure sticks.
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        commandResponse.StatusCode = System.Net.HttpStatusCode.InternalServerError;
                    }
                    // The handler passes each response through unchanged; it only records failures
                    // in commandResponse.
                    return Task.FromResult(response);
                };

                foreach (var priv in privileges)
                {
                    var body = new JObject();
                    body.Add("Id",priv);
                    body.Add("State",state);
                    TransactionContext.AddTransactionOperation<IRestResponse>($"v2/Entities/{Id}/userprivileges/{user}", "PUT", body, responseHandler);
                }
                // This response is returned before the outer transaction runs, so its status means
                // nothing until that transaction has executed.
                return commandResponse;
            }
        }
    
    #endregion
    }

    #endregion
}
