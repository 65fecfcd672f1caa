/*
 * Declares a service raising EventReceived that lets callers pair an event type string with a
 * class Type.
 */
using Lantedor.Sdk.Rest.Client.Client.Event;

using System;

using Lantedor.Sdk.Rest.Client.Client.Args;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IEventSource : ISecurityCenterService, IRestService
    {
        event EventHandler<EventReceivedArgs> EventReceived;
        void RegisterEventType(string eventType, Type eventClass);
    }
}
