/*
 * Carries the new logon state when the connection state changes.
 */
using Lantedor.Sdk.Rest.Client.Client.Action;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Microsoft.Extensions.Logging;
using System;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Event args for ConnectionStateChanged
/// </summary>
public sealed class ConnectionStateChangedEventArgs : EventArgs
{
	public ConnectionStateChangedEventArgs(LogonState state)
	{
		State = state;
	}

	/// <summary>
	/// Only the new state is carried. Unlike CameraStateEventArgs, handlers get no previous state
	/// to compare against.
	/// </summary>
	public LogonState State { get; }
}
