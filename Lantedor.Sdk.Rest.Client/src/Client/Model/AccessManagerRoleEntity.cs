using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Unlike the unit and access point models, no collection name is given here or to the base
    /// constructor.
    /// </summary>
    [EntityType(typeof(IAccessManagerRoleEntity), typeof(AccessManagerRoleEntity))]
    public class AccessManagerRoleEntity : RoleEntity, IAccessManagerRoleEntity
    {
        /// <summary>
        /// Indicates whether to activate global anti-passback.
        /// </summary>
        [Field(Constants.ActivateGlobalAntiPassback)]
        public bool ActivateGlobalAntiPassback
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// Indicates whether to activate peer-to-peer.
        /// </summary>
        [Field(Constants.ActivatePeerToPeer)]
        public bool ActivatePeerToPeer
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// Indicates whether to keep a history.
        /// </summary>
        [Field(Constants.KeepHistory)]
        public bool KeepHistory
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// Indicates how many days logs are kept.
        /// </summary>
        [Field(Constants.LogRetentionDays)]
        public int LogRetentionDays
        {
            // The value is passed through as is, with no check on its range.
            get => GetField<int>();
            set => SetField(value);
        }

        public AccessManagerRoleEntity()
        {
        }

        public AccessManagerRoleEntity(IEntity source) : base(source)
        {
        }

        /// <summary>
        /// Retrieve the data for the property <c>Extensions</c>.
        /// </summary>
        public Task<ObservableCollection<IAccessControlExtension>> GetExtensionsAsync()
        {
            // Each extension item is built as an AccessControlExtension and exposed through its
            // interface.
            return GetFieldObjectRelationAsync<AccessControlExtension, IAccessControlExtension>(Constants.Extensions, "Id", true, false);
        }
        public class AccessControlExtension : FieldObject, IAccessControlExtension
        {
            /// <summary>
            /// The type of the extension.
            /// </summary>
            [Field(Constants.ExtensionType)]
            public Guid ExtensionType
            {
                get => GetField<Guid>();
                set => SetField(value);
            }

            /// <summary>
            /// Setting ExtensionType to Guid.Empty gives a new extension a defined default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("ExtensionType", Guid.Empty);
            }
        }
    }
}
