using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a map object that can be displayed on a map.
    /// </summary>
    public interface IMapObject : IFieldObject
    {
        /// <summary>
        /// Gets or sets the unique identifier of the map object that appears in the .gmp file.
        /// </summary>
        Guid GuidValue { get; set; }
        
        /// <summary>
        /// Gets or sets the data associated with the map object.
        /// </summary>
        string? Data { get; set; }
        
        /// <summary>
        /// Gets or sets the unique identifier of the file associated with the map object.
        /// </summary>
        Guid? File { get; set; }
        
        /// <summary>
        /// Gets or sets the latitude coordinate of the map object.
        /// </summary>
        double Latitude { get; set; }
        
        /// <summary>
        /// Gets or sets the unique identifier of the linked entity associated with the map object.
        /// </summary>
        Guid? Link { get; set; }
        
        /// <summary>
        /// Gets or sets the longitude coordinate of the map object.
        /// </summary>
        double Longitude { get; set; }
        
        /// <summary>
        /// Gets or sets the relative height of the map object.
        /// </summary>
        double RelativeHeight { get; set; }
        
        /// <summary>
        /// Gets or sets the relative width of the map object.
        /// </summary>
        double RelativeWidth { get; set; }
        
        /// <summary>
        /// Gets or sets the rotation angle of the map object.
        /// </summary>
        double Rotation { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether to show the field of view of the map object.
        /// </summary>
        bool ShowFov { get; set; }
        
        /// <summary>
        /// Gets or sets the distance of the field of view of the map object.
        /// </summary>
        double FovDistance { get; set; }
        
        /// <summary>
        /// Gets or sets the maximum distance of the field of view of the map object.
        /// </summary>
        double FovMaxDistance { get; set; }
        
        /// <summary>
        /// Gets or sets the elevation angle of the field of view of the map object.
        /// </summary>
        double FovElevation { get; set; }
        
        /// <summary>
        /// Gets or sets the orientation angle of the field of view of the map object.
        /// </summary>
        double FovOrientation { get; set; }
        
        /// <summary>
        /// Gets or sets the width angle of the field of view of the map object.
        /// </summary>
        double FovWidth { get; set; }
        
        /// <summary>
        /// Gets or sets the type identifier of the map object.
        /// </summary>
        Guid Type { get; set; }
        
        /// <summary>
        /// Gets or sets the list of state colors associated with the map object.
        /// </summary>
        IList<IStateColor> StateColors { get; set; }
    }
}
