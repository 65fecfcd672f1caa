using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// DTO object for a domain name.
/// </summary>
public interface IDomainName : IFieldObject
{
    /// <summary>
    /// The fully qualified name of a domain.
    /// </summary>
    string FullyQualifiedForm { get; set; }

    /// <summary>
    /// The short NetBIOS-compatible form of a domain name.
    /// </summary>
    string NetbiosForm { get; set; }
}
