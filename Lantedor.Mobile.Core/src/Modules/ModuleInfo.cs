namespace Lantedor.Mobile.Core.Modules;

/// <summary>
/// A module of the application and when it is loaded.
/// </summary>
public sealed class ModuleInfo
{
    public ModuleInfo(Type moduleType, ModuleInitializationMode initializationMode)
    {
        ModuleType = moduleType ?? throw new ArgumentNullException(nameof(moduleType));
        InitializationMode = initializationMode;
    }

    /// <summary>
    /// Gets the module's class, an <see cref="IModule"/>.
    /// </summary>
    public Type ModuleType { get; }

    /// <summary>
    /// Gets when the module is loaded.
    /// </summary>
    public ModuleInitializationMode InitializationMode { get; }

    public override string ToString() => $"{ModuleType.FullName} ({InitializationMode})";
}
