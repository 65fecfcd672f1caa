/*
 * Models a body-wearable camera role as a RoleEntity whose settings are read and written through
 * the base class's field store, using the names given in the Field attributes. Two nested
 * FieldObject types describe single wearable cameras and stations, and each one's
 * InitializeAllFields seeds its named fields with empty defaults. Async methods load related data:
 * associated archivers as plain entities through a Guid relation, and cameras and stations as
 * collections of the nested types, each relation keyed on "Id".
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
// ReSharper disable once RedundantUsingDirective
// ReSharper disable once RedundantUsingDirective
// ReSharper disable once RedundantUsingDirective
// ReSharper disable once RedundantUsingDirective

// ReSharper disable once CheckNamespace
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Pairs the interface with this concrete class so the two types are linked through the
    /// EntityType attribute.
    /// </summary>
    [EntityType(typeof(IBodyWearableCameraRoleEntity), typeof(BodyWearableCameraRoleEntity))]
    public class BodyWearableCameraRoleEntity : RoleEntity, IBodyWearableCameraRoleEntity
    {
        // ReSharper disable once UnusedMember.Global
        public BodyWearableCameraRoleEntity() { }

        /// <summary>
        /// Builds this typed role view from an existing entity by handing the source to the
        /// RoleEntity constructor.
        /// </summary>
        public BodyWearableCameraRoleEntity(IEntity source) : base(source) { }

        /// <summary>
        /// These properties have no local backing field: each get and set goes through
        /// GetField/SetField, so the value lives in the shared field store under the name in its
        /// Field attribute.
        /// </summary>
        [Field("EnableMultiAgents")]
        public bool EnableMultiAgents { get=>GetField<bool>(); set => SetField(value); }
        /// <summary>
        /// As a ushort the port is limited to 0 through 65535.
        /// </summary>
        [Field("RestServerPort")]
        public ushort RestServerPort { get=>GetField<ushort>(); set => SetField(value); }
        [Field("UseHttps")]
        public bool UseHttps { get=>GetField<bool>(); set => SetField(value); }
        [Field("UsePublicAddress")]
        public bool UsePublicAddress { get=>GetField<bool>(); set => SetField(value); }


        /// <summary>
        /// Entity AssociatedArchivers
        /// </summary>
        /// <returns>Observable collection of associated archivers</returns>
        public async Task<ObservableCollection<IEntity>> GetAssociatedArchiversAsync(IQueryFilter query = null)
        {
            // The optional filter is passed through unchanged and is null when the caller omits
            // it.
            return await GetGuidRelationAsync("AssociatedArchivers", "Id", false, query);
        }

        /// <summary>
        /// Logical entity for Wearable Camera
        /// </summary>
        public class WearableCamera : FieldObject, IWearableCamera
        {
            /// <summary>
            /// Seeds every camera field so a new object starts with each key present, for example
            /// Id as Guid.Empty and empty strings for the text fields.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Id", Guid.Empty);
                SetField("LastConfirmedPin", "");
                SetField("Manufacturer", "");
                SetField("Model", "");
                SetField("Name", "");
                // PinList is stored with SetFieldArray instead of SetField, which matches the
                // GetFieldArray/SetFieldArray accessors on the PinList property.
                SetFieldArray("PinList", new List<string>());
                SetField("SerialNumber", "");
            }

            [Field("Id")]
            public Guid Id { get=>GetField<Guid>(); set => SetField(value); }
            [Field("LastConfirmedPin")]
            public string LastConfirmedPin { get=>GetField(); set => SetField(value); }
            [Field("Manufacturer")]
            public string Manufacturer { get=>GetField(); set => SetField(value); }
            [Field("Model")]
            public string Model { get=>GetField(); set => SetField(value); }
            [Field("Name")]
            public string Name { get=>GetField(); set => SetField(value); }
            [Field("PinList")]
            public IList<string> PinList { get=>GetFieldArray<string>(); set => SetFieldArray(value); }
            [Field("SerialNumber")]
            public string SerialNumber { get=>GetField(); set => SetField(value); }

        }

        /// <summary>
        /// Associated entities for WearableCameras for role BodyWearableCameraRoleEntity
        /// </summary>
        /// <returns>Observable collection of logical entities: WearableCamera</returns>
        public async Task<ObservableCollection<IWearableCamera>> GetWearableCamerasAsync()
        {
            // The first type argument is the concrete class built for each item and the second is
            // the interface the returned collection exposes, so callers only see IWearableCamera.
            return await GetFieldObjectRelationAsync<WearableCamera, IWearableCamera>("WearableCameras", "Id", true, false);
        }

        /// <summary>
        /// Logical entity for StationConfiguration
        /// </summary>
        public class Station : FieldObject, IStation
        {
            /// <summary>
            /// Seeds the station fields: empty lists for thumbprints and addresses, empty strings
            /// for Name and PublicKey, and zero for PrincipalId.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetFieldArray("CertificateThumbprints", new List<string>());
                SetField("Name", "");
                SetField("PrincipalId", 0);
                SetField("PublicKey", "");
                SetFieldArray("ServerIPAddresses", new List<string>());
                SetField("ServerPort", null);
            }

            [Field("CertificateThumbprints")]
            public IList<string> CertificateThumbprints { get=>GetFieldArray<string>(); set => SetFieldArray(value); }
            [Field("Name")]
            public string Name { get=>GetField(); set => SetField(value); }
            [Field("PrincipalId")]
            public int PrincipalId { get=>GetField<int>(); set => SetField(value); }
            [Field("PublicKey")]
            public string PublicKey { get=>GetField(); set => SetField(value); }
            [Field("ServerIPAddresses")]
            public IList<string> ServerIPAddresses { get=>GetFieldArray<string>(); set => SetFieldArray(value); }
            [Field("ServerPort")]
            public ushort ServerPort { get=>GetField<ushort>(); set => SetField(value); }

        }

        /// <summary>
        /// Associated entities for CameraStations for role BodyWearableCameraRoleEntity
        /// </summary>
        /// <returns>Observable collection of logical entities: Station</returns>
        public async Task<ObservableCollection<IStation>> GetCameraStationsAsync()
        {
            // Uses the same relation call and flags as GetWearableCamerasAsync, but with the
            // "CameraStations" relation and Station/IStation as the item types.
            return await GetFieldObjectRelationAsync<Station, IStation>("CameraStations", "Id", true, false);
        }
    }
}
