/*
 * Models a media router role whose RTSP port, multicast start address and port, and
 * secure-communication flag are stored, like every property here, in the inherited field store
 * under keys named after the properties. Three nested FieldObject types describe records carried
 * inside it. Strategy groups a network card's MAC, IP address and ports with enable flags, a
 * priority and public addresses. UdpPortRange holds a lower and an upper bound. Redirector ties a
 * server id to ports, stream and bandwidth limits, a UdpPortRange and a list of Strategy items.
 * Redirectors are not a stored property: GetRedirectorsAsync fetches them asynchronously as a
 * relation.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;

    [EntityType(typeof(IMediaRouterRoleEntity), typeof(MediaRouterRoleEntity))]
    public class MediaRouterRoleEntity : RoleEntity, IMediaRouterRoleEntity
    { 
        /// <summary>
        /// The router-level settings use non-nullable types, while the nested records below use
        /// int?, bool? and double?, which can also hold null.
        /// </summary>
        [Field("RtspPort")]
        public int RtspPort
        { 
            get
            {
                return GetField<int>("RtspPort");
            }
            set
            {
                SetField(value, "RtspPort");
            }
        }

        /// <summary>
        /// Kept as a plain string, so this class does no address parsing or format check; the
        /// paired StartMulticastPort is a separate int field.
        /// </summary>
        [Field("StartMulticastAddress")]
        public string? StartMulticastAddress
        { 
            get
            {
                return GetField("StartMulticastAddress");
            }
            set
            {
                SetField(value, "StartMulticastAddress");
            }
        }

        [Field("StartMulticastPort")]
        public int StartMulticastPort
        { 
            get
            {
                return GetField<int>("StartMulticastPort");
            }
            set
            {
                SetField(value, "StartMulticastPort");
            }
        }

        [Field("UseSecureCommunication")]
        public bool UseSecureCommunication
        { 
            get
            {
                return GetField<bool>("UseSecureCommunication");
            }
            set
            {
                SetField(value, "UseSecureCommunication");
            }
        }

        /// <summary>
        /// Strategy derives from FieldObject rather than RoleEntity and has no IEntity constructor;
        /// Redirector holds a list of these in its Strategy field.
        /// </summary>
        public class Strategy : FieldObject, IStrategy
        {
            [Field("NetworkCardMac")]
            public string? NetworkCardMac
            { 
                get
                {
                    return GetField("NetworkCardMac");
                }
                set
                {
                    SetField(value, "NetworkCardMac");
                }
            }

            /// <summary>
            /// Because the flag is bool?, the setter accepts null as well as true or false, and the
            /// getter can return null.
            /// </summary>
            [Field("ExportTricklingEnabled")]
            public bool? ExportTricklingEnabled
            { 
                get
                {
                    return GetField<bool?>("ExportTricklingEnabled");
                }
                set
                {
                    SetField(value, "ExportTricklingEnabled");
                }
            }

            [Field("LiveEnabled")]
            public bool? LiveEnabled
            { 
                get
                {
                    return GetField<bool?>("LiveEnabled");
                }
                set
                {
                    SetField(value, "LiveEnabled");
                }
            }

            [Field("PlaybackEnabled")]
            public bool? PlaybackEnabled
            { 
                get
                {
                    return GetField<bool?>("PlaybackEnabled");
                }
                set
                {
                    SetField(value, "PlaybackEnabled");
                }
            }

            [Field("Priority")]
            public int? Priority
            { 
                get
                {
                    return GetField<int?>("Priority");
                }
                set
                {
                    SetField(value, "Priority");
                }
            }

            [Field("NetworkCardRtpPort")]
            public int? NetworkCardRtpPort
            { 
                get
                {
                    return GetField<int?>("NetworkCardRtpPort");
                }
                set
                {
                    SetField(value, "NetworkCardRtpPort");
                }
            }

            [Field("NetworkCardRtspPort")]
            public int? NetworkCardRtspPort
            { 
                get
                {
                    return GetField<int?>("NetworkCardRtspPort");
                }
                set
                {
                    SetField(value, "NetworkCardRtspPort");
                }
            }

            [Field("PublicAddresses")]
            public string? PublicAddresses
            { 
                get
                {
                    return GetField("PublicAddresses");
                }
                set
                {
                    SetField(value, "PublicAddresses");
                }
            }

            [Field("NetworkCardIPAddress")]
            public string? NetworkCardIPAddress
            { 
                get
                {
                    return GetField("NetworkCardIPAddress");
                }
                set
                {
                    SetField(value, "NetworkCardIPAddress");
                }
            }


            /// <summary>
            /// Gives every Strategy field a default: empty strings for the MAC, public addresses
            /// and IP address, false for the three flags, and 0 for the priority and both network
            /// card ports.
            /// </summary>
            public override void InitializeAllFields() 
            { 
                this.SetField("NetworkCardMac", ""); 
                this.SetField("ExportTricklingEnabled", false); 
                this.SetField("LiveEnabled", false); 
                this.SetField("PlaybackEnabled", false); 
                this.SetField("Priority", 0); 
                this.SetField("NetworkCardRtpPort", 0); 
                this.SetField("NetworkCardRtspPort", 0); 
                this.SetField("PublicAddresses", ""); 
                this.SetField("NetworkCardIPAddress", ""); 
            }
        }

        /// <summary>
        /// Only the two bounds are held, and nothing here checks that LowerBound is at most
        /// UpperBound; after InitializeAllFields a range runs from 0 to 0.
        /// </summary>
        public class UdpPortRange : FieldObject, IUdpPortRange
        {
            [Field("LowerBound")]
            public int LowerBound
            { 
                get
                {
                    return GetField<int>("LowerBound");
                }
                set
                {
                    SetField(value, "LowerBound");
                }
            }

            [Field("UpperBound")]
            public int UpperBound
            { 
                get
                {
                    return GetField<int>("UpperBound");
                }
                set
                {
                    SetField(value, "UpperBound");
                }
            }


            public override void InitializeAllFields() 
            { 
                this.SetField("LowerBound", 0); 
                this.SetField("UpperBound", 0); 
            }
        }

        /// <summary>
        /// Redirector is the element type of GetRedirectorsAsync below, and its ServerId is the
        /// field name passed to that relation call.
        /// </summary>
        public class Redirector : FieldObject, IRedirector
        {
            [Field("ServerId")]
            public System.Guid ServerId
            { 
                get
                {
                    return GetField<System.Guid>("ServerId");
                }
                set
                {
                    SetField(value, "ServerId");
                }
            }

            [Field("UdpPortRange")]
            public IUdpPortRange? UdpPortRangeValue
            { 
                get
                {
                    // The nested range is read with GetFieldObject, which is given both the
                    // concrete UdpPortRange class and the IUdpPortRange interface it is returned
                    // as; the setter stores the object through SetFieldObject.
                    return GetFieldObject<UdpPortRange, IUdpPortRange>("UdpPortRangeValue");
                }
                set
                {
                    SetFieldObject(value, "UdpPortRangeValue");
                }
            }

            [Field("RtpPort")]
            public int? RtpPort
            { 
                get
                {
                    return GetField<int?>("RtpPort");
                }
                set
                {
                    SetField(value, "RtpPort");
                }
            }

            [Field("RtspPort")]
            public int? RtspPort
            { 
                get
                {
                    return GetField<int?>("RtspPort");
                }
                set
                {
                    SetField(value, "RtspPort");
                }
            }

            [Field("MaximumLiveStreams")]
            public int? MaximumLiveStreams
            { 
                get
                {
                    return GetField<int?>("MaximumLiveStreams");
                }
                set
                {
                    SetField(value, "MaximumLiveStreams");
                }
            }

            [Field("MaximumPlaybackStreams")]
            public int? MaximumPlaybackStreams
            { 
                get
                {
                    return GetField<int?>("MaximumPlaybackStreams");
                }
                set
                {
                    SetField(value, "MaximumPlaybackStreams");
                }
            }

            /// <summary>
            /// The four bandwidth limits are doubles, and nothing in this class relates a soft
            /// limit to its hard limit; all four start at 0.
            /// </summary>
            [Field("LiveBandwidthHardLimit")]
            public double? LiveBandwidthHardLimit
            { 
                get
                {
                    return GetField<double?>("LiveBandwidthHardLimit");
                }
                set
                {
                    SetField(value, "LiveBandwidthHardLimit");
                }
            }

            [Field("LiveBandwidthSoftLimit")]
            public double? LiveBandwidthSoftLimit
            { 
                get
                {
                    return GetField<double?>("LiveBandwidthSoftLimit");
                }
                set
                {
                    SetField(value, "LiveBandwidthSoftLimit");
                }
            }

            [Field("PlaybackBandwidthHardLimit")]
            public double? PlaybackBandwidthHardLimit
            { 
                get
                {
                    return GetField<double?>("PlaybackBandwidthHardLimit");
                }
                set
                {
                    SetField(value, "PlaybackBandwidthHardLimit");
                }
            }

            [Field("PlaybackBandwidthSoftLimit")]
            public double? PlaybackBandwidthSoftLimit
            { 
                get
                {
                    return GetField<double?>("PlaybackBandwidthSoftLimit");
                }
                set
                {
                    SetField(value, "PlaybackBandwidthSoftLimit");
                }
            }

            [Field("Strategy")]
            public IList<IStrategy>? Strategy
            { 
                get
                {
                    // The list is read with GetFieldObjectArray, which names Strategy as the
                    // element class and IStrategy as the element interface, and it is written back
                    // as a whole list through SetFieldArray.
                    return GetFieldObjectArray<Strategy, IStrategy>("Strategy");
                }
                set
                {
                    SetFieldArray(value, "Strategy");
                }
            }

            [Field("IsAdvanceRedirectionStrategy")]
            public bool? IsAdvanceRedirectionStrategy
            { 
                get
                {
                    return GetField<bool?>("IsAdvanceRedirectionStrategy");
                }
                set
                {
                    SetField(value, "IsAdvanceRedirectionStrategy");
                }
            }


            /// <summary>
            /// Sets every Redirector field to a default: Guid.Empty for the server id, an
            /// initialized range, 0 for both ports, both stream limits and all four bandwidth
            /// limits, an empty Strategy list and false for the strategy flag.
            /// </summary>
            public override void InitializeAllFields() 
            { 
                // Base initialization runs first, so any key it also sets is then set again by the
                // lines below.
                base.InitializeAllFields();
                this.SetField("ServerId", Guid.Empty); 
                // The range is initialized before it is stored, so a fresh Redirector holds a
                // range whose bounds are both 0 rather than an object with unset fields.
                var tmpUdpPortRangeValue = new UdpPortRange();
                tmpUdpPortRangeValue.InitializeAllFields();
                this.SetFieldObject<UdpPortRange>("UdpPortRange", tmpUdpPortRangeValue); 
                this.SetField("RtpPort", 0); 
                this.SetField("RtspPort", 0); 
                this.SetField("MaximumLiveStreams", 0); 
                this.SetField("MaximumPlaybackStreams", 0); 
                // The 0d literals make each default a double, the type behind the double?
                // bandwidth properties.
                this.SetField("LiveBandwidthHardLimit", 0d); 
                this.SetField("LiveBandwidthSoftLimit", 0d); 
                this.SetField("PlaybackBandwidthHardLimit", 0d); 
                this.SetField("PlaybackBandwidthSoftLimit", 0d); 
                // A new empty list is stored instead of leaving the key without a value, so a
                // fresh Redirector starts with zero strategies.
                this.SetFieldArray<IStrategy>("Strategy", new List<IStrategy>());
                this.SetField("IsAdvanceRedirectionStrategy", false); 
            }
        }

        
        /// <summary>
        /// The parameterless constructor starts an empty entity; the other passes an existing
        /// IEntity to the RoleEntity base constructor.
        /// </summary>
        public MediaRouterRoleEntity() {
        }

        public MediaRouterRoleEntity(IEntity source) : base(source) {
        }

        /// <summary>
        /// Unlike the properties, redirectors are fetched asynchronously rather than read from a
        /// stored field, and the result comes back as an ObservableCollection of IRedirector.
        /// </summary>
        public Task<System.Collections.ObjectModel.ObservableCollection<IRedirector>> GetRedirectorsAsync()
        {
            // Asks the base class for the relation named Redirectors, giving the concrete
            // Redirector class and the IRedirector interface as type arguments and ServerId as the
            // field name; the two boolean arguments are passed on as written.
            return GetFieldObjectRelationAsync<Redirector, IRedirector>("Redirectors", "ServerId", false, true);
        }

    }

    
}
