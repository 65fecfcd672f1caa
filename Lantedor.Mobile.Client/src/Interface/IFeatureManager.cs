using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Role.Config;

namespace Lantedor.Mobile.Interface
{
    /// <summary>
    /// Mobile features the server offers and which of them are enabled.
    /// </summary>
    public interface IFeatureManager
    {
        /// <summary>
        /// Checks if a feature is enabled, even partially.
        /// </summary>
        bool IsEnabled(Guid featureId);

        /// <summary>
        /// Fetches all available features; scVersion picks the parser for older servers.
        /// </summary>
        Task<List<Feature>> GetAvailableFeatures(Version scVersion = null);

        /// <summary>
        /// Gets one feature, or null when the server does not answer OK.
        /// </summary>
        Task<Feature> GetFeature(Guid featureId);
    }
}
