/*
 * A broadcast event with no payload, so subscribers react to its type alone.
 */
using Lantedor.Mobile.Core.Events;

namespace Lantedor.Mobile.UI.Event
{
   public sealed class ExecuteShutterEvent : BroadcastEvent
   {
   }
}
