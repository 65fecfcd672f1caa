using System;

using Lantedor.Sdk.Rest.Client.Client.Args;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Source of custom actions. The service opens a SignalR Websocket connection to core server and invoke rest API to send custom action trigger for an action plan.
    /// </summary>
    public interface IActionSource : ISecurityCenterService
    {
        /// <summary>
        /// Occurs when an action is received.
        /// </summary>
        public event EventHandler<ActionReceivedArgs> ActionReceived;

        /// <summary>
        /// Registers the type of the action.
        /// </summary>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="actionClass">The action class.</param>
        void RegisterActionType(string actionType, Type actionClass);
    }
}
