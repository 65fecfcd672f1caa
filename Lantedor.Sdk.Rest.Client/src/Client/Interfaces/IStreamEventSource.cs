namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Lantedor.Sdk.Rest.Client.Connection;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Event source that can use WebSocket / SignalR as transport
    /// </summary>
    public interface IStreamEventSource : IEventSource
    {
        /// <summary>
        /// Should the streamer be connected
        /// </summary>
        bool ConnectStreamer { get; set; }

        /// <summary>
        /// The type of streamer to be used
        /// </summary>
        RestConnection.StreamerType StreamerType { get; set; }

        /// <summary>
        /// Set the source to only have a single event filter.
        /// WARNING : This function will erase all old SignalR filters which may affect other users of this entity.
        /// </summary>
        /// <param name="filter">The filter to apply</param>
        /// <returns>The ID of the filter added</returns>
        Task<Guid> SetSignalRFilterAsync(EventFilter filter);

        /// <summary>
        /// Add a filter to the list of event you would like to receive over SignalR on this Event Source instance.
        /// </summary>
        /// <param name="filter">Event Filter</param>
        /// <returns>Returns GUID of the filter set.</returns>
        Task<Guid> AddToSignalRFilterAsync(EventFilter filter);

        /// <summary>
        /// Removes filter with filterId from the SignalR filters list for that event source.
        /// </summary>
        /// <param name="filterId">GUID of the event to remove</param>
        /// <returns>Will return error if the filter id is not found</returns>
        Task RemoveFromSignalRFilterAsync(Guid filterId);

        /// <summary>
        /// Removes a variety of filters with the given filterIds from the SignalR filters list for that event source.
        /// </summary>
        /// <param name="filterIds">List of GUID of the event to remove</param>
        /// <returns>Will return error if the filter id is not found</returns>
        Task RemoveFromSignalRFilterAsync(IEnumerable<Guid> filterIds);
    }
}
