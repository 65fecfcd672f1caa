using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a network end point.
    /// </summary>
    public interface INetworkEndPoint : IFieldObject
    {
        /// <summary>
        /// Gets or sets the metadata endpoints.
        /// </summary>
        IList<string>? MetadataEndpoints { get; set; }

        /// <summary>
        /// Gets or sets the redirect URIs.
        /// </summary>
        IList<string> RedirectUris { get; set; }

        /// <summary>
        /// Gets or sets the logout URIs.
        /// </summary>
        IList<string>? LogoutUris { get; set; }
    }
}
