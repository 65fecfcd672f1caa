using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Report result for LPR Read report
    /// </summary>
    public interface ILprReadReportResult : IReportResult
    {
        /// <summary>
        /// Result resource values
        /// </summary>
        List<IRead> Reads { get; }
    }
}
