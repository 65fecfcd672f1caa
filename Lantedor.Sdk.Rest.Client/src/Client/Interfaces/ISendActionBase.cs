using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Component with the basic method to execute from external interface.
    /// </summary>
    public interface ISendActionBase: IFieldObject
    {
        /// <summary>
        /// Type of the action.
        /// </summary>
        string ActionType { get; set; }

        /// <summary>
        /// The role ID where this action will be sent to. If not filled, action is not redirected.
        /// </summary>
        Guid Destination { get; set; }

        /// <summary>
        /// Flag to specify if plugin needs to immediately execute the action or only serialize the action list after the external plugin implementation has completed, without being executed.
        /// </summary>
        bool? SerializeOnly { get; set; }
    }
}
