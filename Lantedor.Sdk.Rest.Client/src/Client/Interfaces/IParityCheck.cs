using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents the settings related to Parity Check where the output of a specific sector in the credential (non-full credential) is calculated using an odd or even parity and then appended to the credential as a parity bit.
    /// </summary>
    /// <remarks>
    /// Check parity protects the credential data during the transmission.
    /// </remarks>
    public interface IParityCheck : IFieldObject
    {
        /// <summary>
        /// The priority of the parity check. There can be more  than one parity check defined with different priorities. Highest one is considered first and in case of failure used lower priority ones in descending order.
        /// </summary>
        int Priority { get; set; }

        /// <summary>
        /// The mask to be applied.
        /// </summary>
        string Mask { get; set; }

        /// <summary>
        /// Parity position against the credential.
        /// </summary>
        int ParityPosition { get; set; }

        /// <summary>
        /// The parity type that defines how the parity will be calculated.
        /// </summary>
        string ParityType { get; set; }
    }
}
