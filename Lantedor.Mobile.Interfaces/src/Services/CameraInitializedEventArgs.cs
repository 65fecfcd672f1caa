/*
 * Reports, once a camera is initialized, whether the device supports a flashlight. The value is
 * fixed at construction.
 */
using Microsoft.Maui.Graphics;
using System;

namespace Lantedor.Mobile.Interfaces.Services;

public sealed class CameraInitializedEventArgs : EventArgs
{
	public CameraInitializedEventArgs(bool supportsFlashlight)
	{
		SupportsFlashlight = supportsFlashlight;
	}

	public bool SupportsFlashlight { get; }
}
