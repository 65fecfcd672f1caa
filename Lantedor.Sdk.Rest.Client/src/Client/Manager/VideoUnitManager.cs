using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using Lantedor.Sdk.Rest.Client.Attributes;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Connection;
using Newtonsoft.Json;

namespace Lantedor.Sdk.Rest.Client.Client.Manager
{
    /// <summary>
    /// The manager for Video units.
    /// </summary>
    public class VideoUnitManager : EntityManager, IVideoUnitManager
    {
        /// <summary>
        /// Constructor with a base URI
        /// </summary>
        public VideoUnitManager()
            : base("v2/entities/VideoUnits")
        {
        }

        /// <summary>
        /// Deletes a video unit from the system. This feature is only available for Omnicast unit. It allows selecting whether to delete the video archives or to make them orphans.
        /// </summary>
        /// <param name="videoUnitId">The Id of the video unit to be deleted.</param>
        /// <param name="deleteVideoArchives">The flag indicating whether to delete the archives from the video unit.</param>
        public Task<IRestResponse> DeleteVideoUnitAsync(Guid videoUnitId, Boolean deleteVideoArchives, CancellationToken? token = null)
        {
            // The response is returned as is; the caller must check the status to learn whether
            // the delete took effect.
            Func<IRestResponse, Task<IRestResponse>> handle = delegate(IRestResponse response)
            {
                return Task.FromResult(response);
            };

            FieldObject parameter = new FieldObject();
            // The field names here must match what the "deletevideounit" action reads, since the
            // body is plain field JSON.
            parameter.SetField("VideoUnitId", videoUnitId);
            parameter.SetField("DeleteVideoArchives", deleteVideoArchives);
            return this.ExecuteRequestTransactionAsync("deletevideounit", "POST", parameter.ToJson(), handle, token);
        }

        /// <summary>
        /// Enrolls a video unit. To do so, the server must have an extension (for that video unit) referenced in the Lantedor.Sdk.Rest.Client.Client.Interfaces.IVideoUnitExtensions. 
        /// To know what is the extension to define in the specific extension configuration, read the specific extension documentation.
        /// This query will return when the unit is completely enrolled with all information.
        /// </summary>
        public Task<IRestResponse> EnrollVideoUnitAsync(IEnrollVideoUnit value, CancellationToken? token = null)
        {
            Func<IRestResponse, Task<IRestResponse>> handle = delegate(IRestResponse response)
            {
                return Task.FromResult(response);
            };

            // The caller's object is serialized as it stands, so every field it holds is sent,
            // including initialized defaults; the raw response is returned without a status check.
            return this.ExecuteRequestTransactionAsync("enrollvideounit", "POST", value.ToJson(), handle, token);
        }

        #region EnrollVideoUnit


        /// <summary>
        /// The properties to enroll a video unit
        /// </summary>
        public class EnrollVideoUnit : FieldObject, IEnrollVideoUnit
        {            
            #region Properties

            /// <summary>
            /// Gets the Id of the extension to use for enrollment.
            /// </summary>
            [Field("ExtensionId")]
            public Guid? ExtensionId
            {
                // The value is nullable so the field can be left out; InitializeAllFields sets it
                // to Guid.Empty, not null.
                get => GetField<Guid?>("ExtensionId");
                set => SetField(value, "ExtensionId");
            }

            /// <summary>
            /// Gets the Guid of the Role responsible for the enrollment of the video unit. Defaults to the "Main Video Role" of the concerned extension ("Lantedor Video" or "Omnicast" only).
            /// </summary>
            [Field("Role")]
            public Guid Role
            {
                get => GetField<Guid>("Role");
                set => SetField(value, "Role");
            }

            /// <summary>
            /// Gets a Boolean value defining whether to use the default port. Omit this value to infer UseDefaultConnection from the value in Port, if any.
            /// </summary>
            [Field("UseDefaultConnection")]
            public Boolean UseDefaultConnection
            {
                // This is not nullable, so once fields are initialized it reads false rather than
                // "omitted".
                get => GetField<Boolean>("UseDefaultConnection");
                set => SetField(value, "UseDefaultConnection");
            }


            /// <summary>
            /// Gets a Boolean value defining whether to use an encrypted (SSL) connection.
            /// </summary>
            [Field("UseSsl")]
            public Boolean? UseSsl
            {
                get => GetField<Boolean?>("UseSsl");
                set => SetField(value, "UseSsl");
            }

            /// <summary>
            /// Gets or sets the Address of the unit.
            /// </summary>
            [Field("Address")]
            public String Address
            {
                get => GetField("Address");
                set => SetField(value, "Address");
            }

            /// <summary>
            /// Gets or sets the Port to connect to the unit. Omit this value to infer Port from the value in UseDefaultConnection.
            /// </summary>
            [Field("Port")]
            public int? Port
            {
                // Port and UseDefaultConnection are described as inferring each other when one is
                // omitted, but InitializeAllFields sets Port to 0 rather than null.
                get => GetField<int?>("Port");
                set => SetField(value, "Port");
            }

            /// <summary>
            /// Gets the Username.
            /// </summary>
            [Field("Username")]
            public String Username
            {
                get => GetField("Username");
                set => SetField(value, "Username");
            }

            /// <summary>
            /// Gets the Password.
            /// </summary>
            [Field("Password")]
            public String Password
            {
                get => GetField("Password");
                set => SetField(value, "Password");
            }

            /// <summary>
            /// Gets or sets the Discovery port. Defaults to 5500 for IP cameras, 5600 for analog encoders, and 8702 for all other systems.
            /// </summary>
            [Field("DiscoveryPort")]
            public int? DiscoveryPort
            {
                // InitializeAllFields stores 0 here, not one of the documented defaults.
                get => GetField<int?>("DiscoveryPort");
                set => SetField(value, "DiscoveryPort");
            }

            /// <summary>
            /// Gets the Guid of the area in which to enroll the video unit.
            /// </summary>
            [Field("Area")]
            public Guid? Area
            {
                get => GetField<Guid?>("Area");
                set => SetField(value, "Area");
            }

            /// <summary>
            /// Gets or sets the specific configuration that will be passed to the specific extension. See the specific extension documentation to know how to configure this value.
            /// </summary>
            [Field("SpecificConfiguration")]
            public String SpecificConfiguration
            {
                get => GetField("SpecificConfiguration");
                set => SetField(value, "SpecificConfiguration");
            }

            /// <summary>
            /// Like its neighbours, this is sent to the server under the name given in the Field
            /// attribute.
            /// </summary>
            [Field("UnitAssistantId")]
            public Guid? UnitAssistantId
            {
                get { return GetField<Guid?>("UnitAssistantId"); }
                set { SetField(value, "UnitAssistantId"); }
            }

            [Field("Manufacturer")]
            public String Manufacturer
            {
                get { return GetField("Manufacturer"); }
                set { SetField(value, "Manufacturer"); }
            }

            [Field("ProductType")]
            public String ProductType
            {
                get { return GetField("ProductType"); }
                set { SetField(value, "ProductType"); }
            }

            [Field("SpecialFeatures")]
            public String SpecialFeatures
            {
                get { return GetField("SpecialFeatures"); }
                set { SetField(value, "SpecialFeatures"); }
            }

            /// <summary>
            /// Gets or sets a port that the Security:r API is listening to for encrypted encoder unit connections.
            /// </summary>
            [Field("SecureHttpPort")]
            public int? SecureHttpPort
            {
                get => GetField<int?>("SecureHttpPort");
                set => SetField(value, "SecureHttpPort");
            }
            #endregion

            /// <summary>
            /// Initialize all fields to a default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Nullable fields get concrete defaults here (Guid.Empty, 0, false), so after this
                // call no field serializes as null.
                SetField("ExtensionId", Guid.Empty);
                SetField("Role", Guid.Empty);
                SetField("UseDefaultConnection", false);
                SetField("Address", string.Empty);
                SetField("Port", 0);
                SetField("Username", string.Empty);
                SetField("Password", string.Empty);
                SetField("DiscoveryPort", 0);
                SetField("UseSsl", false);
                SetField("SecureHttpPort", 0);
                SetField("Area", Guid.Empty);
                SetField("SpecificConfiguration", string.Empty);
                SetField("UnitAssistantId", Guid.Empty);
                SetField("Manufacturer", string.Empty);
                SetField("ProductType", string.Empty);
                SetField("SpecialFeatures", string.Empty);
            }
        }
        #endregion
    }
}
