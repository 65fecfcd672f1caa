/*
 * Internal contract for tracking map objects, queried or dropped either per map object or per
 * entity id, with a list of tracked entity ids.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.IntrusionDetection.Interfaces.Services
{
    internal interface IEntityMapObjectTracker
    {
        bool IsTracked(IMapObject mapObject);

        void Track(IMapObject obj);

        bool IsEntityTracked(Guid entityId);

        void UntrackMapObject(IMapObject mapObject);

        void UntrackEntity(Guid entityBeingListenedTo);

        IEnumerable<Guid> GetEntitiesBeingTracked();
    }
}
