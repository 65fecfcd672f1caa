/*
 * Access control report whose cardholder group, cardholder, credential and door Guid lists are
 * get-only and filled in place.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;
public interface IDoorActivitiesReport : IAccessControlReport
{
    List<Guid> CardholderGroups { get; }
    List<Guid> Cardholders { get; }
    List<Guid> Credentials { get; }
    List<Guid> Doors { get; }
}
