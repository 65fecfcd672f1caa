using System;
using System.Runtime.CompilerServices;

using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Attributes;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Model 
{    
    #region Network

    /// <summary>
    /// Represents a Network entity.
    /// </summary>
    [EntityType("Networks", typeof(INetworkEntity), typeof(NetworkEntity))]
    public class NetworkEntity : Entity, INetworkEntity
    {

        #region Properties
            
            
        /// <summary>
        /// IPv4AddressPrefix's description
        /// </summary>
        [Field("IPv4AddressPrefix")]   
        [FieldValidFlags(0x0002)]         
        public string IPv4AddressPrefix 
        { 
            // The string passed to GetField and SetField must match the [Field] name above, since
            // both the attribute and the accessor address the same server field.
            get { return GetField("IPv4AddressPrefix"); } 
            set { SetField(value, "IPv4AddressPrefix"); }  
        }

            
        /// <summary>
        /// IPv4NetworkMask's description
        /// </summary>
        [Field("IPv4NetworkMask")]   
        [FieldValidFlags(0x0002)]         
        public string IPv4NetworkMask 
        { 
            get { return GetField("IPv4NetworkMask"); } 
            set { SetField(value, "IPv4NetworkMask"); }  
        }

            
        /// <summary>
        /// IPv6Prefix's description
        /// </summary>
        [Field("IPv6Prefix")]   
        [FieldValidFlags(0x0002)]         
        public string IPv6Prefix 
        { 
            get { return GetField("IPv6Prefix"); } 
            set { SetField(value, "IPv6Prefix"); }  
        }

            
        /// <summary>
        /// IPv6PrefixLength's description
        /// </summary>
        [Field("IPv6PrefixLength")]   
        [FieldValidFlags(0x0002)]         
        public int IPv6PrefixLength 
        { 
            // GetField<int> converts the stored value to int, so a field the server never sent
            // reads as whatever default the base class supplies, not as an error.
            get { return GetField<int>("IPv6PrefixLength"); } 
            set { SetField(value, "IPv6PrefixLength"); }  
        }

            
        /// <summary>
        /// IsDefaultNetwork's description
        /// </summary>
        [Field("IsDefaultNetwork")]   
        public bool IsDefaultNetwork 
        { 
            // No setter: IsDefaultNetwork is read-only on this client, so it can be read but never
            // sent back through SetField.
            get { return GetField<bool>("IsDefaultNetwork"); } 
        }

            
        /// <summary>
        /// ParentRoute's description
        /// </summary>
        [Field("ParentRoute")]   
        public Guid ParentRoute 
        { 
            // No setter: ParentRoute can only be read here, and callers cannot change which route
            // owns the network through this property.
            get { return GetField<Guid>("ParentRoute"); } 
        }

            
        /// <summary>
        /// ProxyServer's description
        /// </summary>
        [Field("ProxyServer")]   
        [FieldValidFlags(0x0002)]         
        public Guid ProxyServer 
        { 
            // A Guid field; Guid.Empty is a valid value to assign, so an unset proxy and an
            // explicit empty one cannot be told apart here.
            get { return GetField<Guid>("ProxyServer"); } 
            set { SetField(value, "ProxyServer"); }  
        }

            
        /// <summary>
        /// PublicAddress's description
        /// </summary>
        [Field("PublicAddress")]   
        [FieldValidFlags(0x0002)]         
        public string PublicAddress 
        { 
            get { return GetField("PublicAddress"); } 
            set { SetField(value, "PublicAddress"); }  
        }

            
        /// <summary>
        /// RemoteStreamLocatorId's description
        /// </summary>
        [Field("RemoteStreamLocatorId")]   
        [FieldValidFlags(0x0002)]         
        public Guid RemoteStreamLocatorId 
        { 
            get { return GetField<Guid>("RemoteStreamLocatorId"); } 
            set { SetField(value, "RemoteStreamLocatorId"); }  
        }

            
        /// <summary>
        /// SupportedTransports's description
        /// </summary>
        [Field("SupportedTransports")]   
        [FieldValidFlags(0x0002)]         
        public string SupportedTransports 
        { 
            get { return GetField("SupportedTransports"); } 
            set { SetField(value, "SupportedTransports"); }  
        }

            
        /// <summary>
        /// SupportsIpv6's description
        /// </summary>
        [Field("SupportsIpv6")]   
        public bool SupportsIpv6 
        { 
            // No setter: SupportsIpv6 can only be read, unlike the IPv6Prefix fields above, which
            // can be written.
            get { return GetField<bool>("SupportsIpv6"); } 
        }

            
        #endregion 
        
            #region Constructors

        /// <summary>
        /// Creates a new empty <see cref="NetworkEntity"/>.
        /// </summary>
        public NetworkEntity() : base("Networks")
        {
        }
        
        /// <summary>
        /// Creates a new <see cref="NetworkEntity"/> from another entity.
        /// </summary>
        /// <param name="source">The source.</param>
        public NetworkEntity(IEntity source) : base(source)
        {
        }
        
        #endregion
    
    /// <summary>
    /// PublicServer is a FieldObject nested inside NetworkEntity, not a standalone entity; it only
    /// exists as an item of the PublicServers relation.
    /// </summary>
    public class PublicServer : FieldObject, IPublicServer
    {
        /// <summary>
        /// ServerId's description
        /// </summary>
        [Field("ServerId")]   
        public Guid ServerId 
        { 
            get { return GetField<Guid>("ServerId"); } 
            set { SetField(value, "ServerId"); }  
        }

        
        /// <summary>
        /// PublicEndPoint's description
        /// </summary>
        [Field("PublicEndPoint")]   
        public string PublicEndPoint 
        { 
            get { return GetField("PublicEndPoint"); } 
            set { SetField(value, "PublicEndPoint"); }  
        }

        
        /// <summary>
        /// IsProxy's description
        /// </summary>
        [Field("IsProxy")]   
        public bool IsProxy 
        { 
            get { return GetField<bool>("IsProxy"); } 
            set { SetField(value, "IsProxy"); }  
        }

        
        /// <summary>
        /// Initializes default values for all properties of the PublicServer class.
        /// </summary>
        public override void InitializeAllFields()
        {
            // Every field gets a non-null default, so a freshly built PublicServer serializes with
            // an empty Guid, an empty end point and IsProxy false, never with missing keys.
            SetField("ServerId", Guid.Empty);
            SetField("PublicEndPoint", "");
            SetField("IsProxy", false);
        }
    
    }
    
    #region Methods
    
              
        /// <summary>
        /// Gets a collection of public servers.<br/>
        /// </summary>
        /// <returns> A collection of <see cref="IPublicServer"/> </returns>
        [FieldValidFlags(0x0002)]         
        public Task<ObservableCollection<IPublicServer>> GetPublicServersAsync()
        {
            // PublicServers is read as a list of field objects keyed by ServerId rather than as
            // entity Guids, so each item carries its end point and proxy flag.
            return base.GetFieldObjectRelationAsync<PublicServer, IPublicServer>("PublicServers", "ServerId", false, true);
        }
    
              
        /// <summary>
        /// Gets a collection of routes.<br/>
        /// Use this relation to get the routes added to this network.
        /// </summary>
        /// <param name="query">Optional query filter</param>
        /// <returns> A collection of <see cref="IEntity"/> </returns>
        [FieldValidFlags(0x0010)]         
        public Task<ObservableCollection<IEntity>> GetRoutesAsync(IQueryFilter query = null)
        {
            // Routes, like Users, Administrators and ChildPartitions, passes true where Servers
            // and SubNetworks pass false; changing this flag changes how GetGuidRelationAsync
            // fetches the relation.
            return base.GetGuidRelationAsync("Routes", "Id", true, query);
        }
    
              
        /// <summary>
        /// Gets a collection of servers.<br/>
        /// Use this relation to get the servers added to this network. This relation only work when using this command with specific entity Id.<br/>
        /// If you need to specify a network outside the session/partition boundaries you can use this parameter to specify an entity Id: v1/entities/&lt;entity-id&gt;/servers
        /// </summary>
        /// <param name="query">Optional query filter</param>
        /// <returns> A collection of <see cref="IEntity"/> </returns>
        [FieldValidFlags(0x1000)]         
        public Task<ObservableCollection<IEntity>> GetServersAsync(IQueryFilter query = null)
        {
            // The same base call as GetSubNetworksAsync, differing only in relation name, so both
            // share the same defaults when query is null.
            return base.GetGuidRelationAsync("Servers", "Id", false, query);
        }
    
              
        /// <summary>
        /// Gets a collection of networks.<br/>
        /// Use this relation to get the sub-networks added to this network entity.
        /// </summary>
        /// <param name="query">Optional query filter</param>
        /// <returns> A collection of <see cref="IEntity"/> </returns>
        [FieldValidFlags(0x0004)]         
        public Task<ObservableCollection<IEntity>> GetSubNetworksAsync(IQueryFilter query = null)
        {
            return base.GetGuidRelationAsync("SubNetworks", "Id", false, query);
        }
    
    #endregion
    }

    #endregion

    #region Output behavior

    /// <summary>
    /// Represents a Output behavior entity.
    /// </summary>
    [EntityType("OutputBehaviors", typeof(IOutputBehaviorEntity), typeof(OutputBehaviorEntity))]
    public class OutputBehaviorEntity : Entity, IOutputBehaviorEntity
    {
        #region Constructors

        /// <summary>
        /// Creates a new empty <see cref="OutputBehaviorEntity"/>.
        /// </summary>
        public OutputBehaviorEntity() : base("OutputBehaviors")
        {
        }

        /// <summary>
        /// Creates a new <see cref="OutputBehaviorEntity"/> from another entity.
        /// </summary>
        /// <param name="source">The source.</param>
        public OutputBehaviorEntity(IEntity source) : base(source)
        {
        }

        #endregion
    }

    #endregion
}
