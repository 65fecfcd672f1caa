namespace Lantedor.Mobile.Correlation.Common;

/// <summary>
/// Primitive data structure for Correlation sources.
/// </summary>
public sealed class CorrelationSourceInfo
{
    #region Properties

    /// <summary>
    /// Gets the Guid for the associated unit type.
    /// </summary>
    public Guid Id { get; }

    /// <summary>
    /// Gets or sets the plugin authority for a Correlation Source.
    /// </summary>
    public string Authority { get; set; }

    /// <summary>
    /// Gets or sets the brief details of the Correlation Source.
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// Gets or sets the color associated with the Correlation Source.
    /// </summary>
    public uint Color { get; set; }

    /// <summary>
    /// Gets or sets the area unit id associated with the unit.
    /// </summary>
    public Guid AreaId { get; set; }

    /// <summary>
    /// Gets or sets the geofence instance associated with the Correlation source.
    /// </summary>
    public Guid GeofenceId { get; set; }

    /// <summary>
    /// Gets or sets the map associated with the unit type
    /// </summary>
    public Guid MapId { get; set; }

    /// <summary>
    /// Gets the role instance id associated with the Correlation source.
    /// </summary>
    public Guid RoleId { get; }

    /// <summary>
    /// Gets or sets if the object supports dispatch
    /// </summary>
    public bool SupportsDispatch { get; set; }

    /// <summary>
    /// Gets the title name of the Correlation Source.
    /// </summary>
    public string Title { get; }

    /// <summary>
    /// Gets or sets the icon associated with the Correlation Source.
    /// </summary>
    public string Icon { get; set; }

    #endregion
}
