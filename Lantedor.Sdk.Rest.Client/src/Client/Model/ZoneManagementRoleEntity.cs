using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Registers this class as the concrete type created for IZoneManagementRoleEntity.
    /// </summary>
    [EntityType(typeof(IZoneManagementRoleEntity), typeof(ZoneManagementRoleEntity))]
    public class ZoneManagementRoleEntity : RoleEntity, IZoneManagementRoleEntity
    {
        #region Fields

        /// <summary>
        /// Indicates whether the role will keep zone traffic.
        /// </summary>
        [Field("KeepHistory")]
        public bool KeepHistory
        {
            // Controls whether zone traffic is kept at all; LogRetentionDays sets how long it is
            // kept.
            get { return GetField<bool>("KeepHistory"); }
            set { SetField(value, "KeepHistory"); }
        }

        /// <summary>
        /// Number of days to keep the log
        /// </summary>
        [Field("LogRetentionDays")]
        public long LogRetentionDays
        {
            // Stored as a long count of whole days, e.g. 30 keeps thirty days of log.
            get { return GetField<long>("LogRetentionDays"); }
            set { SetField(value, "LogRetentionDays"); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Create a new ZoneManagementRoleEntity
        /// </summary>
        public ZoneManagementRoleEntity()
            : base() { }

        /// <summary>
        /// Copy a new ZoneManagementRoleEntity from an IEntity
        /// </summary>
        /// <param name="source">The entity to copy</param>
        public ZoneManagementRoleEntity(IEntity source)
            : base(source) { }
        #endregion
    }
}
