namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Client.Manager;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Represents a custom Entity. Implements the <see cref="Lantedor.Sdk.Rest.Client.Client.Interfaces.ICustomEntity" />.
    /// </summary>
    [EntityType("CustomEntities", typeof(ICustomEntity), typeof(CustomEntity))]
    public class CustomEntity : Entity, ICustomEntity
    {
        #region Properties. CRUD/Query 

        /// <inheritdoc />
        [Field(nameof(CustomEntityTypeDescriptorId))]
        public Guid CustomEntityTypeDescriptorId
        {
            // Non-nullable Guid, so an unset descriptor id reads as the Guid default rather than
            // null.
            get { return GetField<Guid>(); }
            set { SetField((JToken)value); }
        }
        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomEntity" /> class.
        /// </summary>
        public CustomEntity() : base("CustomEntities")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomEntity" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public CustomEntity(IEntity source) : base(source)
        {
        }
        #endregion

        #region Methods

        #region Field objects

        /// <summary>
        /// Get custom Infos of the entity.
        /// </summary>
        /// <returns>Task instance with ICustomInfo.</returns>
        public Task<ICustomInfo> GetInfosAsync()
        {
            // Infos are loaded as a single data object with the flag set to true, unlike the type
            // descriptor call.
            return GetDataRelationAsync<CustomInfo, ICustomInfo>("Infos", true);
        }

        /// <summary>
        /// Get members of the entity.
        /// </summary>
        /// <returns>Task instance with list of IEntity data.</returns>
        public Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null)
        {
            // Members are fetched as Guid relations keyed by Id; a null filter is forwarded
            // unchanged.
            return GetGuidRelationAsync("Members", nameof(Id), false, query);
        }

        /// <summary>
        /// Get custom states of the entity.
        /// </summary>
        /// <returns>Task instance with ICustomState.</returns>
        public Task<ICustomState> GetStatesAsync()
        {
            // States use the same flag as Infos (true), unlike the type descriptor call which
            // passes false.
            return GetDataRelationAsync<CustomState, ICustomState>("States", true);
        }

        /// <summary>
        /// Get typeDescriptor of the entity.
        /// </summary>
        /// <returns>Task instance with CustomEntityTypeDescriptor.</returns>
        public Task<ICustomEntityTypeDescriptor> GetTypeDescriptorAsync()
        {
            // The descriptor type comes from CustomEntitiesManager and is requested with the flag
            // set to false, unlike Infos and States.
            return GetDataRelationAsync<CustomEntitiesManager.CustomEntityTypeDescriptor, ICustomEntityTypeDescriptor>("TypeDescriptor", false);
        }
        #endregion

        #region Relations
        /// <summary>
        /// Represents CustomState. Implements the <see cref="Lantedor.Sdk.Rest.Client.Helpers.FieldObject" />.
        /// Implements the <see cref="Lantedor.Sdk.Rest.Client.Client.Interfaces.ICustomState" />.
        /// </summary>
        /// <seealso cref="Lantedor.Sdk.Rest.Client.Helpers.FieldObject" />
        /// <seealso cref="Lantedor.Sdk.Rest.Client.Client.Interfaces.ICustomState" />
        public class CustomState : FieldObject, ICustomState
        {
            #region Properties

            /// <inheritdoc />
            [Field("0")]
            public string State0
            {
                // The field key is the literal "0", not the property name, so renaming State0 does
                // not change the stored key.
                get { return GetField(); }
                set { SetField((JToken)value); }
            }

            /// <inheritdoc />
            [Field("1")]
            public string State1
            {
                get { return GetField(); }
                set { SetField((JToken)value); }
            }

            #endregion
            #region Methods

            /// <inheritdoc/>
            public override void InitializeAllFields()
            {
                // Defers to the base defaults; no per-field seeding happens here, unlike
                // ActionPlanCoverage.
                base.InitializeAllFields();
            }
            #endregion
        }

        /// <summary>
        /// Represents CustomInfo. Implements the <see cref="Lantedor.Sdk.Rest.Client.Helpers.FieldObject" />.
        /// Implements the <see cref="Lantedor.Sdk.Rest.Client.Client.Interfaces.ICustomInfo" />.
        /// </summary>
        /// <seealso cref="Lantedor.Sdk.Rest.Client.Helpers.FieldObject" />
        /// <seealso cref="Lantedor.Sdk.Rest.Client.Client.Interfaces.ICustomInfo" />
        public class CustomInfo : FieldObject, ICustomInfo
        {
            #region Properties

            /// <inheritdoc />
            [Field("0")]
            public string Info0
            {
                // Stored under the literal key "0"; the property name Info0 plays no part in the
                // field lookup.
                get { return GetField(); }
                set { SetField((JToken)value); }
            }

            /// <inheritdoc />
            [Field("1")]
            public string Info1
            {
                get { return GetField(); }
                set { SetField((JToken)value); }
            }
            #endregion
            #region Methods

            /// <inheritdoc/>
            public override void InitializeAllFields()
            {
                // Defers to the base defaults; no per-field seeding happens here, unlike
                // ActionPlanCoverage.
                base.InitializeAllFields();
            }
            #endregion
        }
        #endregion
        #endregion
    }
}
