using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a license plate recognition event.
    /// </summary>
    public interface ILprReadEvent : ITimezoneEvent
    {
        /// <summary>
        /// Gets the AttributesXml property.
        /// </summary>
        [Field("AttributesXml")]
        string AttributesXml { get; set; }

        /// <summary>
        /// Gets the ContextThumbnailImage property.
        /// </summary>
        [Field("ContextThumbnailImage")]
        string ContextThumbnailImage { get; set; }

        /// <summary>
        /// Gets the DefaultColor property.
        /// </summary>
        [Field("DefaultColor")]
        string DefaultColor { get; set; }

        /// <summary>
        /// Gets the DeviceId property.
        /// </summary>
        [Field("DeviceId")]
        Guid DeviceId { get; set; }

        /// <summary>
        /// Gets the EditedRead property.
        /// </summary>
        [Field("EditedRead")]
        bool EditedRead { get; set; }

        /// <summary>
        /// Gets the Heading property.
        /// </summary>
        [Field("Heading")]
        double Heading { get; set; }

        /// <summary>
        /// Gets the Id property.
        /// </summary>
        [Field("Id")]
        Guid Id { get; set; }

        /// <summary>
        /// Gets the IsHit property.
        /// </summary>
        [Field("IsHit")]
        bool IsHit { get; set; }

        /// <summary>
        /// Gets the IsProtected property.
        /// </summary>
        [Field("IsProtected")]
        bool IsProtected { get; set; }

        /// <summary>
        /// Gets the IsRealTime property.
        /// </summary>
        [Field("IsRealTime")]
        bool IsRealTime { get; set; }

        /// <summary>
        /// Gets the Location property.
        /// </summary>
        [Field("Location")]
        ILocation LocationValue { get; set; }

        /// <summary>
        /// Gets the LprThumbnailImage property.
        /// </summary>
        [Field("LprThumbnailImage")]
        string LprThumbnailImage { get; set; }

        /// <summary>
        /// Gets the ManualRead property.
        /// </summary>
        [Field("ManualRead")]
        bool ManualRead { get; set; }

        /// <summary>
        /// Gets the PatrollerId property.
        /// </summary>
        [Field("PatrollerId")]
        Guid PatrollerId { get; set; }

        /// <summary>
        /// Gets the Plate property.
        /// </summary>
        [Field("Plate")]
        string Plate { get; set; }

        /// <summary>
        /// Gets the PlateState property.
        /// </summary>
        [Field("PlateState")]
        string PlateState { get; set; }

        /// <summary>
        /// Gets the Speed property.
        /// </summary>
        [Field("Speed")]
        double Speed { get; set; }

        /// <summary>
        /// Gets the UnitId property.
        /// </summary>
        [Field("UnitId")]
        Guid UnitId { get; set; }

        /// <summary>
        /// Gets the VehicleMake property.
        /// </summary>
        [Field("VehicleMake")]
        string VehicleMake { get; set; }
    }
}
