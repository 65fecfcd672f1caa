using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Interfaces.Maps;

/// <summary>
/// Represents a map object specific to an incident.
/// </summary>
public interface IMcIncidentMapObject : ISourceMapObject, IClusterableMapObject
{
  /// <summary>
  /// Incident this map object draws.
  /// </summary>
  IIncidentItem Incident { get; }
}
