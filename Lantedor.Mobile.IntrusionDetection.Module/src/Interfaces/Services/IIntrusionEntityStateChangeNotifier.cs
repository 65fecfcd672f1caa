/*
 * Adds batch listening to the state change notifier; the output widget pairs it with
 * StopListeningToAsync and the MeaningfulEntityStateChanged event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.EntitySynchronization.StateChange;

namespace Lantedor.Mobile.IntrusionDetection.Interfaces.Services
{
    public interface IIntrusionEntityStateChangeNotifier : IEntityStateChangeNotifier, IDisposable
    {
        Task ListenToAsync(IEnumerable<IEntity> entities);
    }
}
