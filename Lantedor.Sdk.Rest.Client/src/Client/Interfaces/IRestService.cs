using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Interface for Rest service
    /// </summary>
    public interface IRestService
    {
        /// <summary>
        /// Rest API version
        /// </summary>
        Version RestVersion { get; }
    }
}
