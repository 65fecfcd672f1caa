using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an access point entity interface
    /// </summary>
    /// <seealso cref="IEntity" />
    public interface IAccessPointEntity : IEntity
    {
        /// <summary>
        /// Gets the side [Entry/Exit](ex. Entry)
        /// </summary>
        [Field("AccessPointSide")]
        [FieldValidFlags(FieldValidFlag.Available)]
        string AccessPointSide { get; }

        /// <summary>
        /// Gets the type [Door/Elevator/ParkingLifter](ex. Door)
        /// </summary>
        [Field("AccessPointType")]
        string AccessPointType { get; }

        /// <summary>
        /// Gets the door sense status [Open/Closed](ex. Closed)
        /// </summary>
        [Field("DeviceState")]
        [FieldValidFlags(FieldValidFlag.Available)]
        string DeviceState { get; set; }

        /// <summary>
        /// Gets parent device guid
        /// </summary>
        [Field("Parent")]
        [FieldValidFlags(FieldValidFlag.Summary)]
        Guid Parent { get; }

        /// <summary>
        /// Gets a value indicating whether [two man rule enabled]
        /// </summary>
        [Field("TwoManRuleEnabled")]
        [FieldValidFlags(FieldValidFlag.Available)]
        bool TwoManRuleEnabled { get; set; }

        /// <summary>
        /// Asynchronously gets the devices cameras
        /// </summary>
        /// <param name="query">Optional query criteria</param>
        /// <returns>Returns a collection of Camera entities</returns>
        [FieldValidFlags(FieldValidFlag.Available)]
        Task<ObservableCollection<IEntity>> GetCamerasAsync(IQueryFilter query = default);
    }
}
