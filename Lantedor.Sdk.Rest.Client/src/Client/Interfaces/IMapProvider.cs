using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a map provider interface for 2D/3D maps.
    /// </summary>
    public interface IMapProvider : IFieldObject
    {
        /// <summary>
        /// Gets or sets the name of the map provider.
        /// </summary>
        /// <value>The name of the map provider.</value>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the map provider.
        /// </summary>
        /// <value>The type of the map provider.</value>
        Guid Type { get; set; }

        /// <summary>
        /// Gets or sets the license key of the map provider.
        /// </summary>
        /// <value>The license key of the map provider.</value>
        string LicenseKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the map provider supports license.
        /// </summary>
        /// <value>True if the map provider supports license; otherwise, false.</value>
        bool SupportLicense { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the map provider inverts coordinates.
        /// </summary>
        /// <value>True if the map provider inverts coordinates; otherwise, false.</value>
        bool InvertCoordinates { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the map provider is custom or not.
        /// </summary>
        /// <value>True if the map provider is custom; otherwise, false.</value>
        bool IsCustom { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the map provider is default or not.
        /// </summary>
        /// <value>True if the map provider is default; otherwise, false.</value>
        bool IsDefault { get; set; }

        /// <summary>
        /// Gets or sets the maximum zoom level of the map provider.
        /// </summary>
        /// <value>The maximum zoom level of the map provider.</value>
        int MaxZoom { get; set; }

        /// <summary>
        /// Gets or sets the projection of the map provider.
        /// </summary>
        /// <value>The projection of the map provider.</value>
        string Projection { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the map provider.
        /// </summary>
        /// <value>The unique identifier of the map provider.</value>
        Guid ProviderId { get; set; }

        /// <summary>
        /// Gets or sets the URL address of the map provider.
        /// </summary>
        /// <value>The URL address of the map provider.</value>
        string UrlAddress { get; set; }

        /// <summary>
        /// Gets or sets the URL format of the map provider.
        /// </summary>
        /// <value>The URL format of the map provider.</value>
        string UrlFormat { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the map provider uses authentication.
        /// </summary>
        /// <value>True if the map provider uses authentication; otherwise, false.</value>
        bool UseAuthentication { get; set; }

        /// <summary>
        /// Gets or sets the username used for authentication.
        /// </summary>
        /// <value>The username used for authentication.</value>
        string Username { get; set; }

        /// <summary>
        /// Gets or sets the password used for authentication.
        /// </summary>
        /// <value>The password used for authentication.</value>
        string Password { get; set; }

        /// <summary>
        /// Gets or sets the list of map servers associated with the map provider.
        /// </summary>
        /// <value>The list of map servers associated with the map provider.</value>
        IList<IMapServer> MapServers { get; set; }

        /// <summary>
        /// Gets or sets the type of mapping used by the map provider.
        /// </summary>
        /// <value>The type of mapping used by the map provider.</value>
        string MappingType { get; set; }
    }
}
