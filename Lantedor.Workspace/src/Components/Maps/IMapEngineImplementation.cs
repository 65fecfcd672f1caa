namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// A map engine (native maps, images...) and the map providers it draws.
/// </summary>
public interface IMapEngineImplementation
{
    /// <summary>Gets whether the engine draws the maps of providers no engine claims.</summary>
    bool IsDefaultMapEngine { get; }

    /// <summary>Gets whether the engine draws the maps of the provider.</summary>
    bool IsSupported(Guid providerId);
}
