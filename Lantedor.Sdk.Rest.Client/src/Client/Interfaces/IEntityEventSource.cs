/*
 * Declares a service that builds a list of EventBase objects from a JObject and raises entity
 * invalidated, removed and added events.
 */
using Lantedor.Sdk.Rest.Client.Client.Event;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client.Args;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IEntityEventSource : ISecurityCenterService, IRestService
    {
        List<EventBase> BuildEvents(JObject obj);

        event EventHandler<EntityInvalidatedArgs> EntityInvalidated;
        event EventHandler<EntityRemovedArgs> EntityRemoved;
        event EventHandler<EntityAddedArgs> EntityAdded;
        /// <summary>
        /// Its argument is a list, so one raise can carry several additions.
        /// </summary>
        event EventHandler<List<EntityAddedArgs>> EntitiesAdded;
    }
}
