using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Provides anonymous access activity specific search paramters
    /// </summary>
    public interface IAreaActivitiesReport : IAccessControlReport
    {
        /// <summary>
        /// Gets or sets a list of card holder groups to filter on. ACTIVITIES that are handled by the card holders in the list will be included.
        /// This parameter only apply to Personnel type of ACTIVITIES.
        /// </summary>
        List<Guid> CardholderGroups { get; }

        /// <summary>
        /// Gets or sets a list of card holders to filter on. ACTIVITIES that are handled by the card holders in the list will be included.
        /// This parameter only apply to Personnel type of ACTIVITIES.
        /// </summary>
        List<Guid> Cardholders { get; }
    }
}
