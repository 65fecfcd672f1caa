using System;

using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Agent Server Url information
    /// </summary>
    public interface IAgentUrl : IFieldObject
    {
        /// <summary>
        /// Gets or sets server entity.
        /// </summary>
        Guid ServerId { get; set; }

        /// <summary>
        /// Gets or sets the application path.
        /// </summary>
        string ApplicationPath { get; set; }

        /// <summary>
        /// Gets or sets the REST url.
        /// </summary>
        string RestUrl { get; set; }
    }
}
