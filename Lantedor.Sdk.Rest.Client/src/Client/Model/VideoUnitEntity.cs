using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The video unit entity.
    /// </summary>
    [EntityType("VideoUnits", typeof(IVideoUnitEntity), typeof(VideoUnitEntity))]
    public class VideoUnitEntity : UnitEntity, IVideoUnitEntity
    {

        /// <summary>
        /// Authentication scheme.
        /// </summary>
        [Field("AuthenticationScheme")]
        [FieldValidFlags(2u)]
        public int AuthenticationScheme { get { return GetField<int>(); } set { SetField(value); } }

        /// <summary>
        /// Certificate validation info.
        /// </summary>
        [Field("CertificateValidationInfo")]
        [FieldValidFlags(2u)]
        public string CertificateValidationInfo { get { return GetField(); } set { SetField(value); } }

        /// <summary>
        /// Command port.
        /// </summary>
        [Field("CommandPort")]
        [FieldValidFlags(2u)]
        public int CommandPort { get { return GetField<int>(); } set { SetField(value); } }

        /// <summary>
        /// Connection address.
        /// </summary>
        [Field("ConnectionAddress")]
        [FieldValidFlags(2u)]
        public string ConnectionAddress { get { return GetField(); } set { SetField(value); } }

        /// <summary>
        /// Indicates whether or not the unit is using DHCP to manage its IP address.
        /// </summary>
        [Field("Dhcp")]
        [FieldValidFlags(2u)]
        public bool Dhcp { get { return GetField<bool>(); } set { SetField(value); } }

        /// <summary>
        /// Discovery port.
        /// </summary>
        [Field("DiscoveryPort")]
        [FieldValidFlags(2u)]
        public int DiscoveryPort { get { return GetField<int>(); } set { SetField(value); } }

        /// <summary>
        /// Firmware upgrade port.
        /// </summary>
        [Field("FirmwareUpgradePort")]
        [FieldValidFlags(2u)]
        public int FirmwareUpgradePort { get { return GetField<int>(); } set { SetField(value); } }

        /// <summary>
        /// First added feature set.
        /// </summary>
        [Field("FirstAddFeatureSet")]
        [FieldValidFlags(2u)]
        public string FirstAddFeatureSet { get { return GetField(); } set { SetField(value); } }

        /// <summary>
        /// Gateway address.
        /// </summary>
        [Field("Gateway")]
        [FieldValidFlags(2u)]
        public string Gateway { get { return GetField(); } set { SetField(value); } }

        /// <summary>
        /// Hardware version.
        /// </summary>
        [Field("HardwareVersion")]
        [FieldValidFlags(2u)]
        public string HardwareVersion { get { return GetField(); } set { SetField(value); } }

        /// <summary>
        /// Gets the host name.
        /// </summary>
        [Field("HostName")]
        [FieldValidFlags(2u)]
        public string HostName { get { return GetField(); } set { SetField(value); } }

        /// <summary>
        /// Indicates if the device is restricted.
        /// </summary>
        [Field("IsRestrictedUnit")]
        [FieldValidFlags(2u)]
        public bool IsRestrictedUnit { get { return GetField<bool>(); } }

        /// <summary>
        /// Date of the last password change.
        /// </summary>
        [Field("LastPasswordChange")]
        [FieldValidFlags(2u)]
        public DateTime LastPasswordChange { get { return GetField<DateTime>(); } }

        /// <summary>
        /// Legacy configuration.
        /// </summary>
        [Field("LegacyConfigurations")]
        [FieldValidFlags(2u)]
        public string LegacyConfigurations { get { return GetField(); } set { SetField(value); } }

        /// <summary>
        /// Password strength.
        /// </summary>
        [Field("PasswordStrength")]
        [FieldValidFlags(2u)]
        public string PasswordStrength { get { return GetField(); } }

        /// <summary>
        /// Number of bits used to represent the subnet mask in CIDR notation.
        /// </summary>
        [Field("PrefixLength")]
        [FieldValidFlags(2u)]
        public int PrefixLength { get { return GetField<int>(); } set { SetField(value); } }

        /// <summary>
        /// Proxy identifier.
        /// </summary>
        [Field("ProxyIdentifier")]
        [FieldValidFlags(2u)]
        public string ProxyIdentifier { get { return GetField(); } set { SetField(value); } }

        /// <summary>
        /// Secure connection enabled.
        /// </summary>
        [Field("SecureConnection")]
        [FieldValidFlags(2u)]
        public bool SecureConnection { get { return GetField<bool>(); } set { SetField(value); } }

        /// <summary>
        /// Subnet mask.
        /// </summary>
        [Field("SubnetMask")]
        [FieldValidFlags(2u)]
        public string SubnetMask { get { return GetField(); } set { SetField(value); } }

        /// <summary>
        /// Indicates whether or not the unit has 2-way audio capabilities.
        /// </summary>
        [Field("SupportsAudio")]
        [FieldValidFlags(2u)]
        public bool SupportsAudio { get { return GetField<bool>(); } }

        /// <summary>
        /// Indicates whether or not the command port is configurable.
        /// </summary>
        [Field("SupportsChangeCommandPort")]
        [FieldValidFlags(2u)]
        public bool SupportsChangeCommandPort { get { return GetField<bool>(); } }

        /// <summary>
        /// Indicates whether or not the unit has a configurable discovery port.
        /// </summary>
        [Field("SupportsChangeDiscoveryPort")]
        [FieldValidFlags(2u)]
        public bool SupportsChangeDiscoveryPort { get { return GetField<bool>(); } }

        /// <summary>
        /// Indicates whether or not the unit has a configurable ip address.
        /// </summary>
        [Field("SupportsChangeIP")]
        [FieldValidFlags(2u)]
        public bool SupportsChangeIP { get { return GetField<bool>(); } }

        /// <summary>
        /// Indicates whether or not the unit is from a manufacturer whose firmware can be upgraded through Security Center.
        /// </summary>
        [Field("SupportsFirmwareUpgrade")]
        [FieldValidFlags(2u)]
        public bool SupportsFirmwareUpgrade { get { return GetField<bool>(); } }

        /// <summary>
        /// Indicates whether or not the unit supports Identify.
        /// </summary>
        [Field("SupportsIdentify")]
        [FieldValidFlags(2u)]
        public bool SupportsIdentify { get { return GetField<bool>(); } }

        /// <summary>
        /// Indicates whether or not the unit supports Reboot.
        /// </summary>
        [Field("SupportsReboot")]
        [FieldValidFlags(2u)]
        public bool SupportsReboot { get { return GetField<bool>(); } }

        /// <summary>
        /// Indicates whether or not the unit supports Secure Socket Layer.
        /// </summary>
        [Field("SupportsSSL")]
        [FieldValidFlags(2u)]
        public bool SupportsSSL { get { return GetField<bool>(); } }

        /// <summary>
        /// Use default credentials.
        /// </summary>
        [Field("UseDefaultCredentials")]
        [FieldValidFlags(2u)]
        public bool UseDefaultCredentials { get { return GetField<bool>(); } set { SetField(value); } }

        /// <summary>
        /// Web page.
        /// </summary>
        [Field("WebPage")]
        [FieldValidFlags(2u)]
        public string WebPage { get { return GetField(); } set { SetField(value); } }

        /// <summary>
        /// Constructor.
        /// </summary>
        public VideoUnitEntity() : base("VideoUnits") { }

        /// <summary>
        /// Converting constructor.
        /// </summary>
        /// <param name="source">Entity to convert.</param>
        public VideoUnitEntity(IEntity source) : base(source) { }

        /// <summary>
        /// Gets the Cameras.
        /// </summary>
        public Task<ObservableCollection<IEntity>> GetCamerasAsync(IQueryFilter query = null)
        {
            // The relation is read through the "Id" key of each related camera. The optional query
            // narrows the returned set, and passing null requests the relation unfiltered.
            return GetGuidRelationAsync("Cameras", "Id", true, query);
        }
        /// <summary>
        /// Identify.
        /// </summary>
        public Task<IRestResponse> IdentifyAsync(CancellationToken? token = null) =>
            ExecuteRequestTransactionAsync<IRestResponse>("Identify", "POST", null, response => Task.FromResult(response), token);
        /// <summary>
        /// Ping.
        /// </summary>
        public Task<IPingResult> PingAsync(CancellationToken? token = null) =>
            ExecuteRequestTransactionAsync<IPingResult>("Ping", "POST", null,
                response =>
                {
                    // Both 201 Created and 200 OK count as success. Any other status, including an
                    // error code, does not throw here: the task completes with a null IPingResult,
                    // so callers must check for null before reading Results or Executed.
                    if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                    {
                        // A fresh PingResult is filled from the response body rather than reusing
                        // a shared instance, so each call returns its own independent result
                        // object.
                        var result = new PingResult();
                        // LoadFields takes the fields from the response payload. Fields that the
                        // payload does not supply keep whatever defaults the FieldObject holds,
                        // which is why both ping result classes define InitializeAllFields.
                        result.LoadFields(response.Get());
                        // The cast to the interface is needed because Task.FromResult infers its
                        // type from its argument. Without the cast it would produce a
                        // Task<PingResult>, which does not convert to the Task<IPingResult> the
                        // callback must return.
                        return Task.FromResult((IPingResult)result);
                    }
                    else return Task.FromResult(default(IPingResult));
                }, token);
        /// <summary>
        /// Reconnect.
        /// </summary>
        public Task<IRestResponse> ReconnectAsync(CancellationToken? token = null) =>
            ExecuteRequestTransactionAsync<IRestResponse>("Reconnect", "POST", null, response => Task.FromResult(response), token);
        /// <summary>
        /// SpecificConfig
        /// </summary>
        public Task<IFieldObject> GetSpecificConfigAsync() =>
            GetDataRelationAsync<FieldObject, IFieldObject>("SpecificConfig", false);
        /// <summary>
        /// SpecificConfig
        /// </summary>
        public Task<IFieldObject> AddSpecificConfigAsync(IFieldObject value) =>
            UpdateDataRelation2Async<FieldObject, IFieldObject>("SpecificConfig", "POST", false, value);
        /// <summary>
        /// Ping sub result.
        /// </summary>
        public class PingSubResult : FieldObject, Interfaces.IPingSubResult
        {
            /// <summary>
            /// Authentication scheme.
            /// </summary>
            [Field("AuthenticationScheme")]
            public string AuthenticationScheme { get { return GetField(); } set { SetField(value); } }

            /// <summary>
            /// Authentication succesful.
            /// </summary>
            [Field("AuthenticationSuccesful")]
            public bool AuthenticationSuccesful { get { return GetField<bool>(); } set { SetField(value); } }

            /// <summary>
            /// HttpConnectionSuccessful.
            /// </summary>
            [Field("HttpConnectionSuccessful")]
            public bool HttpConnectionSuccessful { get { return GetField<bool>(); } set { SetField(value); } }

            /// <summary>
            /// HttpSupported.
            /// </summary>
            [Field("HttpSupported")]
            public bool HttpSupported { get { return GetField<bool>(); } set { SetField(value); } }

            /// <summary>
            /// PingDelay.
            /// </summary>
            [Field("PingDelay")]
            public int PingDelay { get { return GetField<int>(); } set { SetField(value); } }

            /// <summary>
            /// Ping failure reason.
            /// </summary>
            [Field("PingFailureReason")]
            public string PingFailureReason { get { return GetField(); } set { SetField(value); } }

            /// <summary>
            /// Ping successful.
            /// </summary>
            [Field("PingSuccessful")]
            public bool PingSuccessful { get { return GetField<bool>(); } set { SetField(value); } }

            /// <summary>
            /// ServerId to which the ping relates to.
            /// </summary>
            [Field("ServerId")]
            public Guid ServerId { get { return GetField<Guid>(); } set { SetField(value); } }

            /// <summary>
            /// TCP connection end point.
            /// </summary>
            [Field("TcpConnectionEndPoint")]
            public string TcpConnectionEndPoint { get { return GetField(); } set { SetField(value); } }

            /// <summary>
            /// TcpConnectionSuccessful.
            /// </summary>
            [Field("TcpConnectionSuccessful")]
            public bool TcpConnectionSuccessful { get { return GetField<bool>(); } set { SetField(value); } }

            /// <summary>
            /// TcpSupported.
            /// </summary>
            [Field("TcpSupported")]
            public bool TcpSupported { get { return GetField<bool>(); } set { SetField(value); } }

            /// <summary>
            /// This gives every sub-result field a defined value. Booleans start false, PingDelay
            /// starts at 0, strings start empty and ServerId starts at Guid.Empty. A sub-result
            /// whose payload omits a field therefore reads as "not supported / not successful"
            /// instead of missing.
            /// </summary>
            public override void InitializeAllFields()
            {
                // The explicit JToken cast selects the JToken overload of SetField for the
                // empty-string default, rather than the overload used by the typed property
                // setters.
                SetField("AuthenticationScheme", (JToken)"");
                // The field key keeps the spelling "Succesful" so that it matches the [Field]
                // attribute on AuthenticationSuccesful. Renaming only one of them would separate
                // the default from the property.
                SetField("AuthenticationSuccesful", false);
                SetField("HttpConnectionSuccessful", false);
                SetField("HttpSupported", false);
                SetField("PingDelay", 0);
                SetField("PingFailureReason", (JToken)"");
                SetField("PingSuccessful", false);
                // With Guid.Empty, a sub-result that names no server can be distinguished from one
                // tied to a real server id.
                SetField("ServerId", Guid.Empty);
                SetField("TcpConnectionEndPoint", (JToken)"");
                SetField("TcpConnectionSuccessful", false);
                SetField("TcpSupported", false);
            }
        }

        /// <summary>
        /// Ping result.
        /// </summary>
        public class PingResult : FieldObject, IPingResult
        {
            /// <summary>
            /// Executed.
            /// </summary>
            [Field("Executed")]
            public bool Executed { get { return GetField<bool>(); } set { SetField(value); } }

            /// <summary>
            /// Ping failure reason.
            /// </summary>
            [Field("PingFailureReason")]
            public string PingFailureReason { get { return GetField(); } set { SetField(value); } }

            /// <summary>
            /// Results.
            /// </summary>
            [Field("Results")]
            public IList<IPingSubResult> Results { get { return GetFieldObjectArray<PingSubResult, IPingSubResult>(); } set { SetFieldArray<IPingSubResult>(value); } }

            /// <summary>
            /// These defaults describe a ping that was not executed and has no reason and no
            /// sub-results. Any of them can be replaced by values from the server's response.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Executed", false);
                SetField("PingFailureReason", (JToken)"");
                // Results starts as an empty list rather than null, so callers can enumerate it
                // even when the server reports no per-server results.
                SetFieldArray<IPingSubResult>("Results", new List<IPingSubResult>());
            }
        }
    }
}
