using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The predefined entity used to access patroller units.
    /// </summary>
    [EntityType("Patrollers", typeof(IPatrollerEntity), typeof(PatrollerEntity))]
    public class PatrollerEntity : LocatableEntity, IPatrollerEntity
    {
        #region Properties

        /// <summary>
        /// The software version. Expressed in the following format: [Major].[Branch or Minor].[Main(Build)].[Revision].
        /// Access restriction: None authenticated
        /// </summary>
        [Field("SoftwareVersion")]
        public string SoftwareVersion
        {
            // Read-only here: the value comes only from what the server loaded, and there is no
            // setter to write it back.
            get { return GetField("SoftwareVersion"); }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="PatrollerEntity"/> class.
        /// </summary>
        public PatrollerEntity() : base("Patrollers") { }

        /// <summary>
        /// Creates a new instance of the <see cref="PatrollerEntity"/> class.
        /// Source entity will be copied.
        /// </summary>
        public PatrollerEntity(IEntity source) : base(source) { }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sends a request to the server to move the current patroller unit to another vehicle.
        /// </summary>
        /// <param name="id">The Guid of the destination vehicle.</param>
        /// <param name="token">A nullable CancellationToken (Used for cancellation).</param>
        /// <returns>The <see cref="IRestResponse"/>.</returns>
        public Task<IRestResponse> MoveUnitAsync(Guid id, CancellationToken? token = null)
        {
            var body = new FieldObject();
            // The destination vehicle goes in the body under "Id", not in the route;
            // body.ToJson(false) serializes only this one field.
            body.SetField("Id", id);
            // The callback hands back the raw response whatever its status code, so callers must
            // check the status themselves; unlike the list fetches, nothing is thrown for a non-OK
            // reply.
            return this.ExecuteRequestTransactionAsync("MoveUnit", "POST", body.ToJson(false), response => Task.FromResult(response), token);
        }


        /// <summary>
        /// Retrieves the units currently associated to this patroller.
        /// </summary>
        /// <param name="query">The <see cref="IQueryFilter"/>.</param>
        /// <returns>An <see cref="ObservableCollection{IEntity}"/> or null if there is nothing related</returns>
        public Task<System.Collections.ObjectModel.ObservableCollection<IEntity>> GetUnitsAsync(IQueryFilter query = null)
        {
            // Same relation lookup as the other GUID relations, so this can return null rather
            // than an empty collection when no units are linked.
            return GetGuidRelationAsync("Units", "Id", true, query);
        }

        #endregion
    }
}
