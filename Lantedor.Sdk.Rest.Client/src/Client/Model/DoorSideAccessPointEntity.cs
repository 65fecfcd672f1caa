/*
 * Adds two server calls to the door access point entity: fetching the Rules relation as a
 * filterable collection of entities, and posting a SetDeviceState request that carries a single
 * Shunt flag and returns the server's response.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Represents a door side access point entity with getter/setter for each field.
    /// </summary>
    [EntityType(typeof(IDoorSideAccessPointEntity), typeof(DoorSideAccessPointEntity))]
    public class DoorSideAccessPointEntity : DoorAccessPointEntity, IDoorSideAccessPointEntity
    {
        public DoorSideAccessPointEntity() : base() { }

        public DoorSideAccessPointEntity(IEntity source) : base(source)
        {
        }

        /// <summary>
        /// Get the Rules relation
        /// </summary>
        public Task<ObservableCollection<IEntity>> GetRulesAsync(IQueryFilter query = null)
        {
            // The third argument is false here, whereas the relation getters on DoorEntity pass
            // true.
            return GetGuidRelationAsync("Rules", "Id", false, query);
        }
        /// <summary>
        /// Execute the SetDeviceState method
        /// </summary>
        public Task<IRestResponse> SetDeviceStateAsync(bool shunt, CancellationToken? token = null)
        {
            // Identity callback: the transaction's response is handed back unchanged, so callers
            // read its status themselves.
            static Task<IRestResponse> responseFunc(IRestResponse response) => Task.FromResult(response);
            var request = new FieldObject();
            // The request body is a field object with one field, Shunt, set to the caller's value.
            request.SetField("Shunt", shunt);
            return ExecuteRequestTransactionAsync("SetDeviceState", "POST", request.ToJson(false), responseFunc, token);
        }
    }
}
