/*
 * Exposes one handler whose signature matches the MeaningfulEntityStateChanged event that the
 * output widget subscribes to.
 */
using Lantedor.Workspace.EntitySynchronization.StateChange;

namespace Lantedor.Mobile.IntrusionDetection.Interfaces.Services
{
    public interface IIntrusionEntityStateChangeHandlerAggregator
    {
        void OnStateChange(object sender, MeaningfulEntityStateChangeEventArgs eventArgs);
    }
}
