/*
 * Routable event that carries a single datum value.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICorrelationEvent : IRoutableEvent, IEventBase
    {
        IDatum DatumValue { get; set; }
    }
}
