/*
 * Marker contract for this cardholder event; it declares nothing beyond the members of
 * ICardholderEvent.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICardholderAntipassbackForgivenEvent : ICardholderEvent
    {
    }
}
