using System.Collections.Generic;

using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Stores result of an Access Control report query.
    /// </summary>
    public interface IAccessControlReportResult : IReportResult
    {
        /// <summary>
        /// Gets a list of <c>AccessControlEvent</c> objects.
        /// </summary>
        List<IAccessControlEvent> Events { get; }
    }
}
