/*
 * Disposable event-source contract with a Preprocess event and a cache query that filters events
 * by a caller predicate.
 */
using Lantedor.Sdk.Rest.Client.Client.Event;

namespace Lantedor.Mobile.Interfaces.Services;

public interface IEventService : IDisposable
{
    event EventHandler<PreprocessEventArgs>? Preprocess;

    Task<IEnumerable<EventBase>> QueryCacheAsync(Func<EventBase, bool> predicate);
}
