using System;
using System.Collections.Generic;

using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an AccessPointRule query interface
    /// </summary>
    /// <seealso cref="IEntityQuery" />
    public interface IAccessPointRuleQuery : IEntityQuery
    {
        /// <summary>Gets the types.</summary>
        List<string> AccessPointRuleType { get;}

        /// <summary>Gets the schedules.</summary>
        List<Guid> Schedules { get; }
    }
}
