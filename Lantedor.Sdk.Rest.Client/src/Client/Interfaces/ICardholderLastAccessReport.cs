/*
 * Access control report with the same five get-only Guid filters as the activities reports:
 * cardholder groups, cardholders, credentials, doors and elevators.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICardholderLastAccessReport : IAccessControlReport, IBaseReport
    {
        List<Guid> CardholderGroups { get; }
        List<Guid> Cardholders { get; }
        List<Guid> Credentials { get; }
        List<Guid> Doors { get; }
        List<Guid> Elevators { get; }
    }
}
