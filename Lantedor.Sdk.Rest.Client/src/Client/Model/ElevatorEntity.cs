/*
 * Maps an elevator record onto a typed entity. It has one read-only field, the CabinReader Guid,
 * and two relations, Floors and Members, each loaded as generic entities through
 * GetGuidRelationAsync with an optional query filter.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    [EntityType("Elevators", typeof(IElevatorEntity), typeof(ElevatorEntity))]
    public class ElevatorEntity: Entity, IElevatorEntity
    {
        #region FIELDS
        /// <summary>
        /// Only a getter is declared, so this class gives no way to change the cabin reader.
        /// </summary>
        [Field("CabinReader")]
        public  Guid CabinReader {
            get
            {
                return GetField<Guid>("CabinReader");
            }
        }

        #endregion
        #region CONSTRUCTORS

        public ElevatorEntity(): base("Elevators") { }
        public ElevatorEntity(IEntity source): base(source) { }

        #endregion
        #region RELATIONS

        public Task<ObservableCollection<IEntity>> GetFloorsAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("Floors", "Id", true, query);
        }

        public Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("Members", "Id", true, query);
        }
        #endregion
    }
}
