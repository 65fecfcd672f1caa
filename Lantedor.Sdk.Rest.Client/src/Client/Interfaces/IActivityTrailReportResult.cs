using System.Collections.Generic;
using Newtonsoft.Json;

using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Stores result of an ActivityTrails report query.
    /// </summary>
    public interface IActivityTrailReportResult : IReportResult
    {
        /// <summary>
        /// Gets a list of <c>ActivityTrail</c> objects.
        /// </summary>
        List<IActivityTrail> ActivityTrails { get; }
    }
}
