using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a user's log-on schedule.
    /// </summary>
    public interface ILogOnSchedule : IFieldObject
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        [Field]
        Guid Id { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the logon is allowed at the specified date.
        /// </summary>
        [Field]
        bool Allowed { get; set; }
    }
}
