/*
 * Extends AccessPointEntity with a read-only Area Guid and two relation lookups, AccessPoints and
 * Rules, both resolved by Id through GetGuidRelationAsync.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    [EntityType(typeof(IAreaAccessPointEntity), typeof(AreaAccessPointEntity))]
    public class AreaAccessPointEntity : AccessPointEntity, IAreaAccessPointEntity
    {
        /// <summary>
        /// Relies on the parameterless AccessPointEntity constructor; unlike the EntityType
        /// attributes on the other entities, this one gives no type name.
        /// </summary>
        public AreaAccessPointEntity()
        { }

        public AreaAccessPointEntity(IEntity source)
            : base(source)
        { }
        [Field(nameof(Area))]
        public Guid Area
        {
            get { return GetField<Guid>(); }
        }

        public Task<ObservableCollection<IEntity>> GetAccessPointsAsync(IQueryFilter query = null)
            => GetGuidRelationAsync("AccessPoints", nameof(Id), false, query);

        public Task<ObservableCollection<IEntity>> GetRulesAsync(IQueryFilter query = null)
            => GetGuidRelationAsync("Rules", nameof(Id), false, query);
    }
}
