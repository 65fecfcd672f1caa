using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Manager;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Manager
{
    #region PartitionManager

    /// <summary>
    /// Class PartitionManager.
    /// Implements the <see cref="EntityManager" />
    /// Implements the <see cref="IPartitionManager" />
    /// </summary>
    /// <seealso cref="EntityManager" />
    /// <seealso cref="Interfaces.IPartitionManager" />
    public class PartitionManager : EntityManager, IPartitionManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PartitionManager"/> class.
        /// </summary>
        public PartitionManager()
            : base("v2/entities/Partitions")
        {
        }

        

        /// <summary>
        /// Command that returns the list of granted privileged partitions for the given privileges.
        /// The privileges use an AND logic when there are multiple inputs.
        /// </summary>
        /// <param name="privilege">The privileges.</param>
        /// <param name="token">A <see cref="CancellationToken" /> to observe while waiting for the task to complete.</param>
        /// <returns>The <see cref="Task" /> object representing the asynchronous operation.
        /// <br /><remarks>GWA Rest API is 5.8.2973.7670+.</remarks></returns>
        public Task<List<IEntity>> GetGrantedPrivilegedPartitionsAsync(Guid privilege, CancellationToken? token = null)
        {
            var action = new Func<IRestResponse, Task<List<IEntity>>>(
                (IRestResponse response) =>
                {
                    // Both 201 and 200 count as success here. Any other status, including a
                    // successful code other than these two, is raised as a RestResponseException
                    // that carries only the status code.
                    if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                    {
                        var list = new List<IEntity>();
                        // Each array element is cast to JObject below. A non-object element, such
                        // as a bare string, would make the cast throw an InvalidCastException.
                        var items = response.GetArray();
                        foreach (var item in items)
                        {
                            // A fresh Entity is built per element, so the returned list never
                            // shares instances between items. An empty array gives an empty list,
                            // not null.
                            var entity = new global::Lantedor.Sdk.Rest.Client.Client.Model.Entity();
                            entity.LoadFields((JObject)item);
                            list.Add(entity);
                        }
                        return Task.FromResult(list);
                    }
                    throw new RestResponseException(new RestResponse(response.StatusCode));
                });

            // Only one privilege is sent, as the single "Privilege" field. For example, {
            // "Privilege": "<guid>" } is the whole request body.
            FieldObject fieldObject = new FieldObject();
            fieldObject.SetField("Privilege", privilege);
            return ExecuteRequestTransactionAsync(
                "privilegedpartitions", "POST", fieldObject.ToJson(), action, token);
        }

        #endregion
    }
}
