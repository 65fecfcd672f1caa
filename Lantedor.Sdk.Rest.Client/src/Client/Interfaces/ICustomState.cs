using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Custom entity state, with positional keys. State0 maps to "0" and State1 maps to "1".
/// </summary>
public interface ICustomState : IFieldObject
{
    /// <summary>
    /// Represents the first state of the custom entity state (string)
    /// </summary>
    [Field("0")]
    string State0 { get; set; }

    /// <summary>
    /// Represents the second state of the custom entity state (string)
    /// </summary>
    [Field("1")]
    string State1 { get; set; }
}
