/*
 * Identity validation event for a cardholder that also carries a biometric score as a double.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICardholderAccessGrantConfirmationRequestedEvent : ICardholderIdentityValidationEvent, ICardholderEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        double BiometricScore { get; set; }
    }
} // namespace
