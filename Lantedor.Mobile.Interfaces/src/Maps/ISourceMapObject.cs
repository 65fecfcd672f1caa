using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;


namespace Lantedor.Mobile.Interfaces.Maps;

/// <summary>
/// Interface for all Lantedor Mobile map objects that are using a source model
/// </summary>
public interface ISourceMapObject : IProvidedMapObject
{
  /// <summary>
  /// Gets the source model used to create the MapObject
  /// </summary>
  object Source { get; }
}

/// <summary>
/// Specialized version of the ISourceMapObject
/// </summary>
/// <typeparam name="T">Type of the source</typeparam>
public interface ISourceMapObject<out T> : ISourceMapObject
{
  /// <summary>
  /// Gets the source model typed object
  /// </summary>
  new T Source { get; }
}
