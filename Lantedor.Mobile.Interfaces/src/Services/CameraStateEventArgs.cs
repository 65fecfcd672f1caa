/*
 * Carries a camera state change as the new state together with the state it replaced, both fixed
 * at construction.
 */
using System;

namespace Lantedor.Mobile.Interfaces.Services;

public sealed class CameraStateEventArgs : EventArgs
{
	public CameraStateEventArgs(CameraState newState, CameraState previousState)
	{
		NewState = newState;
		PreviousState = previousState;
	}

	public CameraState NewState { get; }
	public CameraState PreviousState { get; }
}
