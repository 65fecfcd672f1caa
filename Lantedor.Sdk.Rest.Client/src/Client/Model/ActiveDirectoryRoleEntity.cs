/*
 * Exposes an Active Directory role as a typed entity on top of RoleEntity: each property reads or
 * writes one named field, and the generic getters return Guid, int and bool values in their own
 * types. Two methods go beyond plain fields. GetImportedGroupsAsync loads the ImportedGroups
 * relation, keyed by Id, as ImportedGroup field objects. TriggerSynchronizationAsync sends a POST
 * named TriggerSynchronization with no body and an optional cancellation token, and hands back the
 * response unchanged. The nested ImportedGroup class holds the sync settings for each group and
 * gives them defaults when its fields are initialized.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Pairs the IActiveDirectoryRoleEntity interface with this concrete class through the
    /// attribute's two type arguments.
    /// </summary>
    [EntityType(typeof(IActiveDirectoryRoleEntity), typeof(ActiveDirectoryRoleEntity))]
    public class ActiveDirectoryRoleEntity : RoleEntity, IActiveDirectoryRoleEntity
    {
        #region Fields
        ///<inheritdoc/>
        [Field("ConnectionStatus")]
        public string ConnectionStatus => GetField();

        ///<inheritdoc/>
        [Field("DC")]
        public string DC
        {
            // ConnectionStatus above and Status further down have only getters, so those two
            // fields can be read but not assigned through this class. Every other field here has
            // both.
            get => GetField();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("DefaultBadgeTemplate")]
        public Guid DefaultBadgeTemplate
        {
            // Guid fields use the generic getter, so the stored value comes back as a Guid and not
            // a string; the setter takes the typed value directly.
            get => GetField<Guid>();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("DefaultCardFormat")]
        public Guid DefaultCardFormat
        {
            get => GetField<Guid>();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("Domain")]
        public string Domain
        {
            get => GetField();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("ExternalAddress")]
        public string ExternalAddress
        {
            get => GetField();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("MaxPictureSize")]
        public int MaxPictureSize
        {
            // Read as an int through the generic getter, like MaxPictureSizeLimit below. This
            // class applies no range check between the two values.
            get => GetField<int>();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("MaxPictureSizeLimit")]
        public int MaxPictureSizeLimit
        {
            get => GetField<int>();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("NetBiosName")]
        public string NetBiosName
        {
            get => GetField();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("PartitionGuid")]
        public Guid PartitionGuid
        {
            get => GetField<Guid>();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("Password")]
        public string Password
        {
            get => GetField();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("Status")]
        public string Status => GetField();

        ///<inheritdoc/>
        [Field("UploadPicturesToActiveDirectory")]
        public bool UploadPicturesToActiveDirectory
        {
            // Each bool switch on this entity uses the same pattern: a typed getter, and a setter
            // that stores the value as given.
            get => GetField<bool>();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("UseApplicationCredentials")]
        public bool UseApplicationCredentials
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("UseDC")]
        public bool UseDC
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("UseGlobalCatalog")]
        public bool UseGlobalCatalog
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("Username")]
        public string Username
        {
            get => GetField();
            set => SetField(value);
        }

        ///<inheritdoc/>
        [Field("UseSSLConnection")]
        public bool UseSSLConnection
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        #endregion

        /// <summary>
        /// Builds an empty role. The second constructor instead passes an existing IEntity to
        /// RoleEntity.
        /// </summary>
        public ActiveDirectoryRoleEntity()
        {
        }

        public ActiveDirectoryRoleEntity(IEntity source) : base(source)
        {
        }

        #region Relations
        ///<inheritdoc/>
        public Task<ObservableCollection<IImportedGroup>> GetImportedGroupsAsync() =>
            GetFieldObjectRelationAsync<ImportedGroup, IImportedGroup>("ImportedGroups", "Id", false, true);

        ///<inheritdoc/>
        public Task<IRestResponse> TriggerSynchronizationAsync(CancellationToken? token = null) =>
                ExecuteRequestTransactionAsync<IRestResponse>("TriggerSynchronization", "POST", null,
                async (response) => { return await Task.FromResult(response); }
                , token);
        #endregion

        #region Classes
        ///<inheritdoc/>
        public class ImportedGroup : FieldObject, IImportedGroup
        {
            ///<inheritdoc/>
            [Field("GroupAccountGuid")]
            public Guid GroupAccountGuid
            {
                // ImportedGroup objects are the items GetImportedGroupsAsync returns from the
                // ImportedGroups relation. Like the outer entity, each one maps field names to
                // typed values.
                get => GetField<Guid>();
                set => SetField(value);
            }

            ///<inheritdoc/>
            [Field("GroupAccountName")]
            public string GroupAccountName
            {
                get => GetField();
                set => SetField(value);
            }

            ///<inheritdoc/>
            [Field("SynchronizeCardholders")]
            public bool? SynchronizeCardholders
            {
                // The sync flags are typed bool?, so the getter can return null as well as true or
                // false.
                get => GetField<bool?>();
                set => SetField(value);
            }

            ///<inheritdoc/>
            [Field("SynchronizeCredentials")]
            public bool? SynchronizeCredentials
            {
                get => GetField<bool?>();
                set => SetField(value);
            }

            ///<inheritdoc/>
            [Field("SynchronizeUserGroup")]
            public bool? SynchronizeUserGroup
            {
                get => GetField<bool?>();
                set => SetField(value);
            }

            ///<inheritdoc/>
            [Field("SynchronizeUsers")]
            public bool? SynchronizeUsers
            {
                get => GetField<bool?>();
                set => SetField(value);
            }

            /// <summary>
            /// Resets the group to defaults: the base fields first, then an empty Guid, an empty
            /// name and all four sync flags set to false.
            /// </summary>
            public override void InitializeAllFields()
            {
                // The base call comes first, so if it gives a value to any of these keys, the
                // assignments below overwrite it.
                base.InitializeAllFields();
                SetField("GroupAccountGuid", Guid.Empty);
                SetField("GroupAccountName", "");
                // Gives the nullable flags a concrete false, so a freshly initialized group reads
                // false and not null.
                SetField("SynchronizeCardholders", false);
                SetField("SynchronizeCredentials", false);
                SetField("SynchronizeUserGroup", false);
                SetField("SynchronizeUsers", false);
            }
        }
        #endregion
    }
}
