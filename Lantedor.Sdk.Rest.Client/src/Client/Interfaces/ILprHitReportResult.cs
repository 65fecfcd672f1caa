using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Report result for LPR Hit report
    /// </summary>
    public interface ILprHitReportResult : IReportResult
    {
        /// <summary>
        /// Result resource values
        /// </summary>
        List<IHit> Hits { get; }
    }
}
