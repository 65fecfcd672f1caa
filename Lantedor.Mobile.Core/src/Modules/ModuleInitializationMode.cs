namespace Lantedor.Mobile.Core.Modules;

/// <summary>
/// When a module is loaded. The application loads the <see cref="WhenStartupAsync"/> modules
/// itself at startup and hands the <see cref="WhenAppCreated"/> ones to the workspace, which loads
/// those its licence and the server allow. <see cref="Direct"/> and <see cref="Preloaded"/> are
/// the names the module list uses for the same two moments.
/// </summary>
public enum ModuleInitializationMode
{
    WhenStartupAsync,
    WhenAppCreated,
    Direct = WhenStartupAsync,
    Preloaded = WhenAppCreated,
}
