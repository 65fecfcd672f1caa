namespace Lantedor.Mobile.Windows.Controls.Data;

using System;

/// <summary>
/// Plain data holder for device details; any field may be left null and nothing is validated.
/// </summary>
public class DeviceInfo
{
    /// <summary>
    /// Gets or sets the operating system version of the device.
    /// </summary>
    public string? SystemVersion { get; set; }

    /// <summary>
    /// Gets or sets the operating system name of the device (e.g iOS, Android or WindowsPhone).
    /// </summary>
    public string? SystemName { get; set; }

    /// <summary>
    /// Gets or sets the name of the device.
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// Gets or sets the model of the device.
    /// </summary>
    public string? Model { get; set; }

    /// <summary>
    /// Gets or sets the unique Id of the device.
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Gets or sets the current battery level.
    /// </summary>
    public float BatteryLevel { get; set; }
}
