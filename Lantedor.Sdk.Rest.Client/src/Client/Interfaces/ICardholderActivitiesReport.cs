/*
 * Access control report filtered by cardholder groups, cardholders, credentials, doors and
 * elevators, each a get-only Guid list filled in place.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICardholderActivitiesReport : IAccessControlReport, IBaseReport
    {
        List<Guid> CardholderGroups { get; }
        List<Guid> Cardholders { get; }
        List<Guid> Credentials { get; }
        List<Guid> Doors { get; }
        List<Guid> Elevators { get; }
    }
}
