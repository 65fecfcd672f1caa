using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an Omnicast federation role entity.
    /// </summary>
    public interface IOmnicastFederationRoleEntity : IFederationBaseRoleEntity
    {
        /// <summary>
        /// Gets or sets the default stream usage for the Omnicast federation.
        /// </summary>
        [Field(nameof(DefaultStreamUsage))]
        string DefaultStreamUsage { get; set; }

        /// <summary>
        /// Gets or sets whether the Omnicast federation allows federating alarms.
        /// </summary>
        [Field(nameof(FederateAlarms))]
        bool FederateAlarms { get; set; }

        /// <summary>
        /// Gets the version of the Omnicast federation.
        /// </summary>
        [Field(nameof(Version))]
        string Version { get; set; }

        /// <summary>
        /// Gets or sets whether the Omnicast federation uses video redirection.
        /// </summary>
        [Field(nameof(VideoRedirectionMode))]
        bool VideoRedirectionMode { get; set; }

        /// <summary>
        /// Gets the collection of events associated with the Omnicast federation.
        /// </summary>
        Task<ObservableCollection<IFederationEvent>> GetEventsAsync();

        /// <summary>
        /// Gets the redirectors (if VideoRector = true) associated with the Omnicast federation.
        /// </summary>
        Task<List<IFieldObject>> GetRedirectorsAsync();
    }
}
