using Lantedor.Sdk.Rest.Client.Client.Action;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Microsoft.Extensions.Logging;
using System;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Event args for connected.
/// </summary>
public sealed class ConnectedEventArgs : EventArgs
{
	/// <summary>
	/// Used for a first connection, so DisconnectedTime is TimeSpan.Zero.
	/// </summary>
	public ConnectedEventArgs(int serverLoad)
		: this(TimeSpan.Zero, serverLoad)
	{
	}

	public ConnectedEventArgs(TimeSpan disconnectedTime, int serverLoad)
	{
		DisconnectedTime = disconnectedTime;
		ServerLoad = serverLoad;
	}

	/// <summary>
	/// Time we were disconnected.
	/// </summary>
	public TimeSpan DisconnectedTime { get; }

	/// <summary>
	/// The last know server load when the session was created.
	/// </summary>
	public int ServerLoad { get; }

	/// <summary>
	/// Leaves DisconnectedTime out of the text.
	/// </summary>
	public override string ToString()
	{
		return $"{GetType().Name}: ServerLoad={ServerLoad}";
	}
}
