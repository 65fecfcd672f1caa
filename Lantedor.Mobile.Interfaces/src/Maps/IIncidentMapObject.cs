using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Maps;

/// <summary>
/// A map pin for an incident of the correlation system.
/// </summary>
public interface IIncidentMapObject : IClusterableMapObject
{
  IIncident Incident { get; }
}
