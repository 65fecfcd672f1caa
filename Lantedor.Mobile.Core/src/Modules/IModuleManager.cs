namespace Lantedor.Mobile.Core.Modules;

/// <summary>
/// Loads the application's modules.
/// </summary>
public interface IModuleManager
{
    /// <summary>
    /// Creates the module <paramref name="moduleInfo"/> describes with the container, lets it
    /// register its types, then initializes it. A module already loaded is not loaded again.
    /// </summary>
    void LoadModule(ModuleInfo moduleInfo);
}
