using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Rest Security Center Federation Entity interface.
    /// </summary>
    public interface ISecurityCenterFederationRoleEntity : IFederationBaseRoleEntity
    {
        #region Properties
        /// <summary>
        /// Property's DefaultStreamUsage.
        /// </summary>
        [Field("DefaultStreamUsage")]
        string DefaultStreamUsage { get; set; }

        /// <summary>
        /// Property's FederateAlarms.
        /// </summary>
        [Field("FederateAlarms")]
        bool FederateAlarms { get; set; }

        /// <summary>
        /// Property's ForwardDirectoryReports.
        /// </summary>
        [Field("ForwardDirectoryReports")]
        bool ForwardDirectoryReports { get; set; }

        /// <summary>
        /// Property's ResiliencyTimeoutInMilliseconds.
        /// </summary>
        [Field("ResiliencyTimeoutInMilliseconds")]
        int ResiliencyTimeoutInMilliseconds { get; set; }

        /// <summary>
        /// Property's RootAreaId.
        /// </summary>
        [Field("RootAreaId")]
        Guid RootAreaId { get; }

        /// <summary>
        /// Property's UseResilientConnection.
        /// </summary>
        [Field("UseResilientConnection")]
        bool UseResilientConnection { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Retrieves a list of events asynchronously.
        /// </summary>
        /// <returns></returns>
        Task<ObservableCollection<IFederationEvent>> GetEventsAsync();
        #endregion
    }
}
