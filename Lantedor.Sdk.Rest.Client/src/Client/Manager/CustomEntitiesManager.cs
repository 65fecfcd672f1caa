/*
 * Talks to the custom-entity REST endpoints under the base path v2/entities/CustomEntities and
 * defines the field-backed models that those endpoints return. Both nested models store each
 * property as a named field through the FieldObject accessors, so a property's value is whatever
 * is held under its nameof key. InitializeAllFields fills each key with a default value. The
 * descriptor nests an access-privilege object and a free-form Properties object as child field
 * objects. GetTypeDescriptorsAsync is the single call that fetches data, and it returns
 * descriptors built as CustomEntityTypeDescriptor instances behind their interface.
 */
#nullable enable

using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Manager
{
    public class CustomEntitiesManager : EntityManager, ICustomEntitiesManager
    {
        /// <summary>
        /// Fixes the resource path handed to RestObject, so every instance of this manager targets
        /// the same custom-entities collection.
        /// </summary>
        public CustomEntitiesManager() : base("v2/entities/CustomEntities")
        {
        }

        /// <summary>
        /// Holds four Guid values under the keys Add, Delete, Modify and View. Through nameof, the
        /// Field attribute and the accessors of each property use the same key, so renaming a
        /// property changes the key in both places at once.
        /// </summary>
        public class CustomEntityTypeAccessPrivilege : FieldObject, ICustomEntityTypeAccessPrivilege
        {
            [Field(nameof(Add))]
            public Guid Add
            {
                get => GetField<Guid>(nameof(Add));
                set => SetField(value, nameof(Add));
            }

            [Field(nameof(Delete))]
            public Guid Delete
            {
                get => GetField<Guid>(nameof(Delete));
                set => SetField(value, nameof(Delete));
            }

            [Field(nameof(Modify))]
            public Guid Modify
            {
                get => GetField<Guid>(nameof(Modify));
                set => SetField(value, nameof(Modify));
            }

            [Field(nameof(View))]
            public Guid View
            {
                get => GetField<Guid>(nameof(View));
                set => SetField(value, nameof(View));
            }

            /// <summary>
            /// Gives every key the value Guid.Empty, so a freshly initialized instance carries all
            /// four keys rather than none.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField(nameof(Add), Guid.Empty);
                SetField(nameof(Delete), Guid.Empty);
                SetField(nameof(Modify), Guid.Empty);
                SetField(nameof(View), Guid.Empty);
            }
        }

        /// <summary>
        /// Describes one custom entity type: Guid identifiers, name and version strings, several
        /// lists, two nested field objects, a flag and two image strings, all stored as named
        /// fields.
        /// </summary>
        public class CustomEntityTypeDescriptor : FieldObject, ICustomEntityTypeDescriptor
        {
            [Field(nameof(Id))]
            public Guid Id
            {
                get => GetField<Guid>(nameof(Id));
                set => SetField(value, nameof(Id));
            }

            [Field(nameof(Icon))]
            public Guid Icon
            {
                get => GetField<Guid>(nameof(Icon));
                set => SetField(value, nameof(Icon));
            }

            [Field(nameof(SmallIcon))]
            public Guid SmallIcon
            {
                get => GetField<Guid>(nameof(SmallIcon));
                set => SetField(value, nameof(SmallIcon));
            }

            [Field(nameof(Name))]
            public string Name
            {
                get => GetField(nameof(Name));
                set => SetField(newValue: value, propertyName: nameof(Name));
            }

            [Field(nameof(Version))]
            public string Version
            {
                get => GetField(nameof(Version));
                set => SetField(newValue: value, propertyName: nameof(Version));
            }

            /// <summary>
            /// List properties go through GetFieldArray and SetFieldArray with the element type
            /// given explicitly, here string. SupportedCustomEvents uses int and
            /// ChildCustomEntityTypesSupported uses Guid.
            /// </summary>
            [Field(nameof(SupportedEvents))]
            public IList<string> SupportedEvents
            {
                get => GetFieldArray<string>(nameof(SupportedEvents));
                set => SetFieldArray(value, nameof(SupportedEvents));
            }

            [Field(nameof(SupportedCustomEvents))]
            public IList<int> SupportedCustomEvents
            {
                get => GetFieldArray<int>(nameof(SupportedCustomEvents));
                set => SetFieldArray(value, nameof(SupportedCustomEvents));
            }

            [Field(nameof(ChildEntityTypesSupported))]
            public IList<string> ChildEntityTypesSupported
            {
                get => GetFieldArray<string>(nameof(ChildEntityTypesSupported));
                set => SetFieldArray(value, nameof(ChildEntityTypesSupported));
            }

            [Field(nameof(ChildCustomEntityTypesSupported))]
            public IList<Guid> ChildCustomEntityTypesSupported
            {
                get => GetFieldArray<Guid>(nameof(ChildCustomEntityTypesSupported));
                set => SetFieldArray(value, nameof(ChildCustomEntityTypesSupported));
            }

            [Field(nameof(Capabilities))]
            public IList<string> Capabilities
            {
                get => GetFieldArray<string>(nameof(Capabilities));
                set => SetFieldArray(value, nameof(Capabilities));
            }

            /// <summary>
            /// The getter materializes the stored child as the concrete
            /// CustomEntityTypeAccessPrivilege and returns it through the interface. The declared
            /// type is nullable, so callers should allow for null.
            /// </summary>
            [Field(nameof(AccessPrivileges))]
            public ICustomEntityTypeAccessPrivilege? AccessPrivileges
            {
                get => GetFieldObject<CustomEntityTypeAccessPrivilege, ICustomEntityTypeAccessPrivilege>(nameof(AccessPrivileges));
                set => SetFieldObject<ICustomEntityTypeAccessPrivilege>(value, nameof(AccessPrivileges));
            }

            /// <summary>
            /// Uses the plain FieldObject as the concrete type, so Properties carries named fields
            /// with no schema fixed by this code.
            /// </summary>
            [Field(nameof(Properties))]
            public IFieldObject? Properties
            {
                get => GetFieldObject<FieldObject, IFieldObject>(nameof(Properties));
                set => SetFieldObject<IFieldObject>(value, nameof(Properties));
            }

            [Field(nameof(SingleInstance))]
            public bool SingleInstance
            {
                get => GetField<bool>(nameof(SingleInstance));
                set => SetField(value, nameof(SingleInstance));
            }

            [Field(nameof(IconImage))]
            public string IconImage
            {
                get => GetField(nameof(IconImage));
                set => SetField(newValue: value, propertyName: nameof(IconImage));
            }

            [Field(nameof(SmallIconImage))]
            public string SmallIconImage
            {
                get => GetField(nameof(SmallIconImage));
                set => SetField(newValue: value, propertyName: nameof(SmallIconImage));
            }

            /// <summary>
            /// Resets the descriptor to defaults: empty Guids, empty strings, empty lists, false
            /// for SingleInstance, and fresh child objects.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField(nameof(Id), Guid.Empty);
                SetField(nameof(Icon), Guid.Empty);
                SetField(nameof(SmallIcon), Guid.Empty);
                SetField(nameof(Name), "");
                SetField(nameof(Version), "");
                SetFieldArray(nameof(SupportedEvents), new List<string>());
                SetFieldArray(nameof(SupportedCustomEvents), new List<int>());
                SetFieldArray(nameof(ChildEntityTypesSupported), new List<string>());
                SetFieldArray(nameof(ChildCustomEntityTypesSupported), new List<Guid>());
                SetFieldArray(nameof(Capabilities), new List<string>());

                // The child is created and initialized before it is stored. After this method,
                // AccessPrivileges therefore holds an object whose four Guid keys are set to
                // Guid.Empty, instead of holding nothing.
                CustomEntityTypeAccessPrivilege accessPrivileges = new CustomEntityTypeAccessPrivilege();
                accessPrivileges.InitializeAllFields();
                SetFieldObject(nameof(AccessPrivileges), accessPrivileges);
                // Properties likewise gets its own new instance, so two descriptors initialized
                // here do not share a child object.
                FieldObject properties = new FieldObject();
                properties.InitializeAllFields();
                SetFieldObject(nameof(Properties), properties);
                SetField(nameof(SingleInstance), false);
                SetField(nameof(IconImage), "");
                SetField(nameof(SmallIconImage), "");
            }
        }

        /// <summary>
        /// Forwards to GetFieldObjectRelationAsync, passing the relation name typedescriptors, the
        /// field name Id and two flags, and returns its task directly without awaiting. Each
        /// element is built as a CustomEntityTypeDescriptor and exposed as
        /// ICustomEntityTypeDescriptor.
        /// </summary>
        public Task<ObservableCollection<ICustomEntityTypeDescriptor>> GetTypeDescriptorsAsync()
        {
            return GetFieldObjectRelationAsync<CustomEntityTypeDescriptor, ICustomEntityTypeDescriptor>("typedescriptors", "Id", false, true);
        }
    }
}
