/*
 * Maps SignalR client connection states onto the SDK's own StreamerBase.ConnectionState values, so
 * streamer code does not depend on the library's enum. Each named state maps to the value with the
 * same name, so Connected becomes Connected and Reconnecting becomes Reconnecting.
 */
namespace Lantedor.Sdk.Rest.Client.Connection.Streamers
{
    /// <summary>
    /// SignalR extensions
    /// </summary>
    public static class SignalRExtensions
    {
        /// <summary>
        /// Convert from them to us
        /// </summary>
        /// <param name="instance">instance</param>
        /// <returns>StreamerBase.ConnectionState</returns>
        public static StreamerBase.ConnectionState ToConnectionState(this Microsoft.AspNet.SignalR.Client.ConnectionState instance)
        {
            switch (instance)
            {
                case Microsoft.AspNet.SignalR.Client.ConnectionState.Connecting:
                    return StreamerBase.ConnectionState.Connecting;
                case Microsoft.AspNet.SignalR.Client.ConnectionState.Connected:
                    return StreamerBase.ConnectionState.Connected;
                case Microsoft.AspNet.SignalR.Client.ConnectionState.Reconnecting:
                    return StreamerBase.ConnectionState.Reconnecting;
                case Microsoft.AspNet.SignalR.Client.ConnectionState.Disconnected:
                    return StreamerBase.ConnectionState.Disconnected;
                // Any value outside the four named states is treated as Disconnected, the same
                // result as an explicit disconnect.
                default:
                    return StreamerBase.ConnectionState.Disconnected;
            }
        }
    }
}
