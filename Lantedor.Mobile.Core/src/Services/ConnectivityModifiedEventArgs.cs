namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// The network state after a change of connectivity.
    /// </summary>
    public class ConnectivityModifiedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes the arguments.
        /// </summary>
        public ConnectivityModifiedEventArgs(bool hasInternet, bool isWifi, bool isCellular)
        {
            HasInternet = hasInternet;
            IsWifi = isWifi;
            IsCellular = isCellular;
        }

        /// <summary>
        /// Gets whether the internet can be reached.
        /// </summary>
        public bool HasInternet { get; }

        /// <summary>
        /// Gets whether a Wi-Fi connection is in use.
        /// </summary>
        public bool IsWifi { get; }

        /// <summary>
        /// Gets whether a cellular connection is in use.
        /// </summary>
        public bool IsCellular { get; }
    }
}
