/*
 * Extends AccessPointEntity with the Device and Door identifiers of a door access point, stored as
 * Guid fields through the inherited GetField and SetField; Door has no setter. Unlike the other
 * entity types, its EntityType attribute names no type string, and its parameterless constructor
 * passes nothing to the base.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using System;
    using System.Net.Http;
    using System.Web;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;

    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Linq;

    [EntityType(typeof(IDoorAccessPointEntity), typeof(DoorAccessPointEntity))]
    public class DoorAccessPointEntity : AccessPointEntity, IDoorAccessPointEntity
    {
        [Field("Device")]
        public Guid Device { get { return GetField<Guid>("Device"); } set { SetField(value, "Device"); } }

        [Field("Door")]
        public Guid Door { get { return GetField<Guid>("Door"); } }

        public DoorAccessPointEntity()
        {}

        public DoorAccessPointEntity(IEntity source) : base(source)
        {}
    }
}
