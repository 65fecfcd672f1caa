/*
 * Entity query for credentials; Assigned and the expiration start and end are nullable so they can
 * stay unset, while the status and unique-id lists are get-only.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

public interface ICredentialQuery : IEntityQuery
{
    List<string> AccessStatus { get; }
    bool? Assigned { get; set; }
    string CredentialType { get; set; }
    string CredentialTypeOrder { get; set; }
    List<string> CredentialUniqueIds { get; }
    DateTime? ExpirationTimeEnd { get; set; }
    DateTime? ExpirationTimeStart { get; set; }
}
