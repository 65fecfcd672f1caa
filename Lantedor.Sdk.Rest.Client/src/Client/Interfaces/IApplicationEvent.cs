using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Event that is raised when an application is opened or closed.
    /// </summary>
    public interface IApplicationEvent: IRoutableEvent
    {
        /// <summary>
        /// Application name description that triggered the action
        /// </summary>
        string ApplicationName { get; set; }
    }
}
