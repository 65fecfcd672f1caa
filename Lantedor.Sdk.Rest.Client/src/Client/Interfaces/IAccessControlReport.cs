using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an Access Control report.
    /// </summary>
    public interface IAccessControlReport : IBaseReport
    {
        /// <summary>
        /// Gets a list of areas.
        /// </summary>
        List<Guid> Areas { get; }

        /// <summary>
        /// Gets a list of custom events.
        /// </summary>
        List<int> CustomEvents { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the request must include the expanded <c>AccessControlEvent</c> instances.
        /// </summary>
        bool? DisableExpansion { get; set; }

        /// <summary>
        /// Gets a list of event ID.
        /// </summary>
        List<string> Events { get; }
    }
}
