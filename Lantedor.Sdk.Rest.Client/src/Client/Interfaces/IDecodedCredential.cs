using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;
/// <summary>
/// Result of decoding an unknown credential: the name of its format and the decoded code.
/// </summary>
public interface IDecodedCredential : IFieldObject
{
    /// <summary>
    /// Gets or sets the GHQL format name
    /// </summary>
    string Format { get; set; }

    /// <summary>
    /// Gets or sets the decoded credential code
    /// </summary>
    string Code { get; set; }
}
