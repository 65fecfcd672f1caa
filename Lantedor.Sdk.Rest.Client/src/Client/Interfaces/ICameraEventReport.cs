/*
 * Declares camera event report filters on top of the inherited camera and precision filters.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICameraEventReport : ICameraEventsBaseReport, ICameraReport, IBaseReport
    {
        string DescriptionFilter { get; set; }
        /// <summary>
        /// The list properties are get-only, so callers add items to them in place.
        /// </summary>
        List<Guid> Encoders { get; }
        List<string> Events { get; }
        List<Guid> MediaTypes { get; }
        List<Guid> Origins { get; }
        List<int> OriginTypes { get; }
        List<Guid> Usages { get; }
        int? ValueFilter { get; set; }
    }
}
