namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// The kind of base map an engine draws: each engine lists the kinds it supports.
/// </summary>
public enum MapType
{
    /// <summary>Plain road map.</summary>
    Normal,
    /// <summary>Satellite imagery.</summary>
    Satellite,
    /// <summary>The tiles of the web map engine.</summary>
    Leaflet,
    /// <summary>Satellite imagery with roads and names over it.</summary>
    Hybrid,
    /// <summary>Street map.</summary>
    Street,
}
