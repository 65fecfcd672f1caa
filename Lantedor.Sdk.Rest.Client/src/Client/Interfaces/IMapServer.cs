using System;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a map server interface for 2D/3D maps.
    /// </summary>
    public interface IMapServer : IFieldObject
    {
        /// <summary>
        /// Gets or sets the name of the map server.
        /// </summary>
        /// <value>The name of the map server.</value>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the server URL of the map server.
        /// </summary>
        /// <value>The server URL of the map server.</value>
        string ServerUrl { get; set; }

        /// <summary>
        /// Gets or sets the username used for authentication to access the map server.
        /// </summary>
        /// <value>The username used for authentication.</value>
        string Username { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the map server.
        /// </summary>
        /// <value>The unique identifier of the map server.</value>
        Guid UniqueId { get; set; }

        /// <summary>
        /// Gets or sets the password used for authentication to access the map server.
        /// </summary>
        /// <value>The password used for authentication.</value>
        string Password { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the map server uses authentication.
        /// </summary>
        /// <value>True if the map server uses authentication; otherwise, false.</value>
        bool UseAuthentication { get; set; }
    }
}
