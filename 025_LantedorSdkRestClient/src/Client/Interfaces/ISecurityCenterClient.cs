using Lantedor.Sdk.Rest.Client.Cache;
using Lantedor.Sdk.Rest.Client.Client.Authentication;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Subscription;
using Lantedor.Sdk.Rest.Client.Client.Subscription.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.TransactionManagement;
using Lantedor.Sdk.Rest.Client.Interfaces;
using System;
using IEventSubscriptionRequestInfo = Lantedor.Sdk.Rest.Client.Client.Subscription.Interfaces.IEventSubscriptionRequestInfo;
using IStreamSubscriptionRequestInfo = Lantedor.Sdk.Rest.Client.Client.Subscription.Interfaces.IStreamSubscriptionRequestInfo;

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
