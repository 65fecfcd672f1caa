namespace Lantedor.Mobile.Core.Events
{
    /// <summary>
    /// Published with the service interface when an implementation of it is registered for
    /// aggregation after start-up, so the <see cref="Services.AggregatedService{T}"/> over it takes
    /// the new one in.
    /// </summary>
    public sealed class AggregatedServiceAddedEvent : BroadcastEvent<Type>
    {
    }
}
