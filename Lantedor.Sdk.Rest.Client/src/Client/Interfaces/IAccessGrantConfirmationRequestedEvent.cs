using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an Access Grant Confirmation Requested event interface
    /// </summary>
    public interface IAccessGrantConfirmationRequestedEvent : IIdentityValidationEvent, IFieldObject
    {
        /// <summary>
        /// Gets or sets the biometric score.
        /// </summary>
        /// <value>
        /// The biometric score.
        /// </value>
        double BiometricScore { get; set; }
    }
}
