using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Security Center Client interface.
    /// </summary>
    public interface ISecurityCenterClient : IEntityGetter, IRestObjectGetter, ITransactionable, IRestService, ISecurityCenterService,
        IEntityDeleter, IEntityUpdater, IEntityEventSource, ILogonService, IActionSource, IRequestSource, IStreamEventSource, IEventSource, IQuerySource,
        ITokenService, IRestConnectionService, IDiagnosticService, ICertificateValidationSource, IUserPasswordService, IDisposable
    {
     
        #region Properties

        /// <summary>
        /// Security Cache
        /// </summary>
        IReadOnlySecurityCache SecurityCache { get; }
        #endregion
    }
}
