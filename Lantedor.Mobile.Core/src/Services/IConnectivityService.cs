namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Tells the state of the device's network and when it changes. The platform head registers
    /// the implementation. Disposing it stops the notifications to its subscribers.
    /// </summary>
    public interface IConnectivityService : IDisposable
    {
        /// <summary>
        /// Raised when the connectivity changes.
        /// </summary>
        event EventHandler<ConnectivityModifiedEventArgs> ConnectivityModified;

        /// <summary>
        /// Gets whether the internet can be reached.
        /// </summary>
        bool HasInternet { get; }

        /// <summary>
        /// Gets whether a Wi-Fi connection is in use.
        /// </summary>
        bool IsWifi { get; }

        /// <summary>
        /// Gets whether a cellular connection is in use.
        /// </summary>
        bool IsCellular { get; }
    }
}
