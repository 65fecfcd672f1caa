/*
 * Wraps the Devices resource as an entity. DeviceType, PhysicalName, UniqueId and Unit have
 * getters only, so they are read-only, and IsDisabled is the one writable field. Two relation
 * methods fetch AccessPoint and Members as Guid relations keyed on "Id", each with an optional
 * query filter.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Represents a <see cref="Entity" />.
    /// Implements the <see cref="IDeviceEntity" />.
    /// </summary>
    [EntityType("Devices", typeof(IDeviceEntity), typeof(DeviceEntity))]
    public class DeviceEntity : Entity, IDeviceEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceEntity"/> class.
        /// </summary>
        public DeviceEntity() : base("Devices")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceEntity" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public DeviceEntity(IEntity source) : base(source)
        {
        }

        #region Properties. CRUD/Query 

#pragma warning disable CS1591
        [Field(nameof(DeviceType))]
        public string DeviceType
        {
            // With no setter here, this class offers no way to change the device type.
            get { return GetField(); }
        }

        [Field(nameof(IsDisabled))]
        public bool IsDisabled
        {
            get { return GetField<bool>(); }
            // IsDisabled is the only writable field, and it goes through a JToken cast like other
            // value types.
            set { SetField((JToken)value); }
        }

        [Field(nameof(PhysicalName))]
        public string PhysicalName
        {
            get { return GetField(); }
        }

        [Field(nameof(UniqueId))]
        public string UniqueId
        {
            get { return GetField(); }
        }

        [Field(nameof(Unit))]
        public Guid Unit
        {
            get { return GetField<Guid>(); }
        }
        #endregion
        #region Methods

        #region Relations
        /// <summary>
        /// This call passes true as the third argument, whereas Members passes false; the relation
        /// name is all that differs otherwise.
        /// </summary>
        public Task<ObservableCollection<IEntity>> GetAccessPointAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("AccessPoint", nameof(Id), true, query);
        }

        public Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("Members", nameof(Id), false, query);
        }
        #endregion

        #endregion
    }
}
