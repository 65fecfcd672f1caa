/*
 * Access control report whose cardholder, group, credential, door and elevator Guid lists are
 * get-only, so callers fill them in place.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

public interface ICredentialLastAccessReport : IAccessControlReport
{
    List<Guid> CardholderGroups { get; }
    List<Guid> Cardholders { get; }
    List<Guid> Credentials { get; }
    List<Guid> Doors { get; }
    List<Guid> Elevators { get; }
}
