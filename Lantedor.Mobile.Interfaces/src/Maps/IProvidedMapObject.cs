using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;


namespace Lantedor.Mobile.Interfaces.Maps;

/// <summary>
/// Represents a map object that is provided by an IMapObjectProvider
/// </summary>
public interface IProvidedMapObject : IMapObject
{
  /// <summary>
  /// Gets the provider that gave birth to this MapObject
  /// </summary>
  Guid ProviderId { get; }
}
