namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;

    /// <summary>
    /// License Plate Manager (LPM) Role instances
    /// </summary>
    [EntityType(typeof(ILicensePlateManagerRoleEntity), typeof(LicensePlateManagerRoleEntity))]
    public class LicensePlateManagerRoleEntity : RoleEntity, ILicensePlateManagerRoleEntity
    {
        /// <summary>
        /// Indicates the GUID of the archiver configured for iso-archive.
        /// </summary>
        [Field("ArchiverId")]
        public Guid ArchiverId { get => this.GetField<Guid>(); set => this.SetField(value); }
        /// <summary>
        /// Indicates the number of days to keep the events in the LPM's database
        /// for iso-archive.
        /// </summary>
        [Field("EventRetentionInDays")]
        public int EventRetentionInDays { get => this.GetField<int>(); set => this.SetField(value); }
        /// <summary>
        /// Indicates the duration in days the engine hosted by the
        /// License Plate Manager will keep hit reference images that are
        /// matching against the hot-lists cached on the Client.
        /// </summary>
        [Field("HitImageRetentionInDays")]
        public int HitImageRetentionInDays { get => this.GetField<int>(); set => this.SetField(value); }
        /// <summary>
        /// Indicates the number of days to keep the hits in the LPM's database
        /// for iso-archive.
        /// </summary>
        [Field("HitRetentionInDays")]
        public int HitRetentionInDays { get => this.GetField<int>(); set => this.SetField(value); }
        /// <summary>
        /// Indicates the number of days to keep the occupancies in the LPM's
        /// database for iso-archive.
        /// </summary>
        [Field("OccupancyRetentionInDays")]
        public int OccupancyRetentionInDays { get => this.GetField<int>(); set => this.SetField(value); }
        /// <summary>
        /// Indicates the number of days to keep the LPR occupancy sessions
        /// in the License Plate Manager database.
        /// </summary>
        [Field("ParkingZoneDataRetentionInDays")]
        public int ParkingZoneDataRetentionInDays { get => this.GetField<int>(); set => this.SetField(value); }
        /// <summary>
        /// Indicates the number of days to keep the positions in the LPM's
        /// database for iso-archive.
        /// </summary>
        [Field("PositionRetentionInDays")]
        public int PositionRetentionInDays { get => this.GetField<int>(); set => this.SetField(value); }
        /// <summary>
        /// Indicates the duration in days the engine hosted by the
        /// License Plate Manager will keep read images.
        /// </summary>
        [Field("ReadImageRetentionInDays")]
        public int ReadImageRetentionInDays { get => this.GetField<int>(); set => this.SetField(value); }
        /// <summary>
        /// Indicates the duration in days the engine hosted by the
        /// License Plate Manager will keep LPR reads.
        /// </summary>
        [Field("ReadRetentionInDays")]
        public int ReadRetentionInDays { get => this.GetField<int>(); set => this.SetField(value); }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicensePlateManagerRoleEntity"/> class.
        /// </summary>
        public LicensePlateManagerRoleEntity()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicensePlateManagerRoleEntity"/> class from another entity
        /// </summary>
        public LicensePlateManagerRoleEntity(IEntity source) : base(source) { }

        /// <summary>
        /// Gets the association entities.
        /// </summary>
        /// <returns>ObservableCollection&lt;IEntity&gt;.</returns>
        public Task<ObservableCollection<IEntity>> GetAssociationAsync(IQueryFilter query = null)
        {
            // Associations are resolved as entity identifiers through the Id key. The optional
            // query filter is passed through unchanged, and null means no filtering is applied.
            return this.GetGuidRelationAsync("Associations", "Id", false, query);
        }

        /// <summary>
        /// Gets the modules.
        /// </summary>
        /// <returns>ObservableCollection&lt;IModuleConfig&gt;.</returns>
        public Task<ObservableCollection<IModuleConfig>> GetModulesAsync()
        {
            // Modules are read as embedded field objects keyed by Id, and each item is built as a
            // ModuleConfig. The two flags differ from the rule attribute read, where the second
            // flag is false.
            return this.GetFieldObjectRelationAsync<ModuleConfig, IModuleConfig>("Modules", "Id", true, true);
        }

        /// <summary>
        /// Class ModuleConfig.
        /// </summary>
        public class ModuleConfig : FieldObject, IModuleConfig
        {
            /// <summary>
            /// Gets or sets the module identifier.
            /// </summary>
            /// <value>The identifier.</value>
            [Field("Id")]
            public string Id { get => this.GetField(); set => this.SetField(value); }
            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="LicensePlateManagerRoleEntity.ModuleConfig"/> is actived.
            /// </summary>
            /// <value><c>true</c> if actived; otherwise, <c>false</c>.</value>
            [Field("IsActive")]
            public bool IsActive { get => this.GetField<bool>(); set => this.SetField(value); }

            /// <summary>
            /// Initializes all fields to their default values.
            /// </summary>
            public override void InitializeAllFields()
            {
                // An empty Id is written at initialization, so a new module config never carries a
                // null identifier. IsActive starts false, so a module stays inactive until it is
                // set explicitly.
                this.SetField("Id", "");
                this.SetField("IsActive", false);
            }
        }
    }
}
