using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Represents the .NET class for an active directory domain entity.
/// </summary>
public interface IDomain : IFieldObject
{
    /// <summary>
    /// Gets the name of the external active directory domain.
    /// </summary>
    IList<IDomainName> Domains { get; set; }

    /// <summary>
    /// Gets the URL used to construct the HTTP request to an external identity provider.
    /// </summary>
    string Url { get; set; }

    /// <summary>
    /// Gets the Azure Relying Party ID.
    /// </summary>
    string RelyingPartyId { get; set; }

    /// <summary>
    /// Gets if a domain has Single Sign On (SSO) implicit login enabled.
    /// </summary>
    bool EnablePassiveAuth { get; set; }
    
    /// <summary>
    /// Gets the external identity providers.
    /// </summary>
    IList<IDomain> ExternalIdentityProviders { get; set; }
}
