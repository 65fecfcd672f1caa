using Lantedor.Mobile.Core.Container;

namespace Lantedor.Mobile.Core.Modules;

/// <summary>
/// A part of the application that registers its own services and pages.
/// </summary>
public interface IModule
{
    /// <summary>
    /// Registers the module's services and pages.
    /// </summary>
    void RegisterTypes(IContainerRegistry containerRegistry);

    /// <summary>
    /// Called once every type of the module is registered.
    /// </summary>
    void OnInitialized(IContainerProvider containerProvider);
}
