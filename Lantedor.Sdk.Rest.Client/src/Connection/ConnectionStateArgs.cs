using System;
using Lantedor.Sdk.Rest.Client.Connection.Streamers;

namespace Lantedor.Sdk.Rest.Client.Connection
{
    /// <summary>
    /// The new state of an event streamer connection.
    /// </summary>
    public class ConnectionStateArgs : EventArgs
    {
        public StreamerBase.ConnectionState State { get; private set; }

        public ConnectionStateArgs(StreamerBase.ConnectionState state)
        {
            State = state;
        }
    }
}
