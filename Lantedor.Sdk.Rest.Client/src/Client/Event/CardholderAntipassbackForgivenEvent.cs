/*
 * Adds no fields to CardholderEvent and only tags the class with the AreaAntipassbackForgiven
 * event name. Its InitializeAllFields does nothing beyond the base call.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    using Attributes;
    using Client.Interfaces;

    [Event("AreaAntipassbackForgiven")]
    public class CardholderAntipassbackForgivenEvent : CardholderEvent, ICardholderAntipassbackForgivenEvent, ICardholderEvent, ITimezoneEvent, IRoutableEvent, IEventBase
    {
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();
        }
    }
}
