/*
 * Exposes a unit entity's fields as typed properties that read and write through the inherited
 * GetField and SetField store, each tagged with a Field attribute naming its field. Properties
 * with only a getter cannot be set through this class. Two relation queries fetch related device
 * entities through GetGuidRelationAsync. Two actions post a named request through
 * ExecuteRequestTransactionAsync and hand back the response unchanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The attribute pairs the IUnitEntity interface with this concrete class.
    /// </summary>
    [EntityType( typeof( IUnitEntity ), typeof( UnitEntity ) )]
    public class UnitEntity : LocatableEntity, IUnitEntity
    {
        #region Public Properties

        /// <summary>
        /// CanReboot has only a getter, so it can be read but not assigned here.
        /// </summary>
        [Field( "CanReboot" )]
        public bool CanReboot => GetField<bool>();

        [Field( "CertificateId" )]
        public Guid CertificateId { get => GetField<Guid>( ); set => SetField( value ); }

        [Field( "CertificateSigningRequestCommonName" )]
        [FieldValidFlags( 2 )]
        public string CertificateSigningRequestCommonName { get => GetField( ); set => SetField( value ); }

        [Field( "ExtensionId" )]
        public Guid ExtensionId { get => GetField<Guid>( ); set => SetField( value ); }

        [Field( "FirmwareVersion" )]
        [FieldValidFlags( 2 )]
        public string FirmwareVersion { get => GetField( ); set => SetField( value ); }

        [Field( "IPAddress" )]
        [FieldValidFlags( 2 )]
        public string IPAddress { get => GetField( ); set => SetField( value ); }

        /// <summary>
        /// IsUsingCertificate is read-only, while CertificateId beside it can be set.
        /// </summary>
        [Field( "IsUsingCertificate" )]
        public bool IsUsingCertificate => GetField<bool>();
        [Field("LoginPolicy")]
        public string LoginPolicy { get => GetField(); set => SetField(value); }

        [Field( "Manufacturer" )]
        [FieldValidFlags( 2 )]
        public string Manufacturer { get => GetField( ); set => SetField( value ); }

        [Field( "Model" )]
        [FieldValidFlags( 2 )]
        public string Model { get => GetField( ); set => SetField( value ); }

        [Field( "Password" )]
        public string Password { get => GetField( ); set => SetField( value ); }

        /// <summary>
        /// Gets PhysicalAddress
        /// </summary>
        [Field( "PhysicalAddress" )]
        [FieldValidFlags( 2 )]
        public string PhysicalAddress { get => GetField( ); }

        [Field( "PlatformVersion" )]
        [FieldValidFlags( 2 )]
        public string PlatformVersion { get => GetField( ); set => SetField( value ); }

        [Field( "SecureCommandPort" )]
        public int SecureCommandPort { get => GetField<int>( ); set => SetField( value ); }

        [Field( "SerialNumber" )]
        [FieldValidFlags( 2 )]
        public string SerialNumber { get => GetField( ); set => SetField( value ); }

        [Field( "SupportOutputDeviceStates" )]
        public bool SupportOutputDeviceStates => GetField<bool>();

        [Field( "SupportsCertificateManagement" )]
        public bool SupportsCertificateManagement { get => GetField<bool>( ); set => SetField( value ); }

        [Field( "SupportServerControlledFirmwareUpgrade" )]
        public bool SupportServerControlledFirmwareUpgrade { get => GetField<bool>( ); set => SetField( value ); }

        [Field( "SupportsPasswordChange" )]
        public bool SupportsPasswordChange { get => GetField<bool>( ); set => SetField( value ); }

        [Field( "TimeZone" )]
        public string TimeZone => GetField();

        [Field("Username")]
        public string Username { get => GetField(); set => SetField(value); }


        #endregion

        #region Public Constructors

        /// <summary>
        /// The entity type string is passed straight to LocatableEntity.
        /// </summary>
        public UnitEntity(string entityType) : base( entityType ) { }

        /// <summary>
        /// Builds this unit from an existing IEntity by passing it to the base constructor.
        /// </summary>
        public UnitEntity( IEntity source ) : base( source ) { }

        #endregion

        #region Public Methods

        [FieldValidFlags( 4 )]
        public Task<ObservableCollection<IEntity>> GetDevicesAsync( IQueryFilter query = null )
        {
            // Asks for the "Devices" relation keyed on "Id"; a null query is forwarded as null.
            return GetGuidRelationAsync( "Devices", "Id", true, query );
        }

        public async Task<IRestResponse> MoveUnitAsync(Guid id, CancellationToken? token = null)
        {
            // Identity continuation: it wraps the response in a completed task, so the caller
            // receives the raw response.
            Func<IRestResponse, Task<IRestResponse>> function = (IRestResponse response) =>
            {
                return Task.FromResult(response);
            };

            // The request body holds a single "Id" field set to the target id.
            FieldObject body = new FieldObject();

            body.SetField("Id", id);

            // ToJson(false) serializes the body for the "MoveUnit" POST; the optional token is
            // passed through as given, null included.
            return await ExecuteRequestTransactionAsync("MoveUnit", "POST", body.ToJson(false), function, token);
        }

        public async Task<IRestResponse> RebootAsync( CancellationToken? token = null )
        {
             // Same identity continuation as MoveUnitAsync: the response is returned unchanged.
             Func<IRestResponse, Task<IRestResponse>> function = ( IRestResponse response ) =>
             {
                 return Task.FromResult( response );
             };
  
  
             // The "Reboot" POST is sent with a null body, since the request carries no fields.
             return await ExecuteRequestTransactionAsync("Reboot", "POST", null, function, token );
  
        }

        [FieldValidFlags(4)]
        public Task<ObservableCollection<IEntity>> GetUnitOnlyDevicesAsync(IQueryFilter query = null)
        {
             // Same shape as GetDevicesAsync, but it asks for the "UnitOnlyDevices" relation.
             return GetGuidRelationAsync( "UnitOnlyDevices", "Id", true, query );
        }
        #endregion

    }
}
