/*
 * Holds a device's minimum and maximum frame rate. They are plain public fields, so callers can
 * change either one after construction.
 */
using Microsoft.Maui.Devices;

namespace Lantedor.Mobile.Interfaces.Services;

public sealed class DeviceSupportedFramerate
{
	public int MinimumFramerate;
	public int MaximumFramerate;

	public DeviceSupportedFramerate(int minimumFramerate, int maximumFramerate)
	{
		MinimumFramerate = minimumFramerate;
		MaximumFramerate = maximumFramerate;
	}
}
