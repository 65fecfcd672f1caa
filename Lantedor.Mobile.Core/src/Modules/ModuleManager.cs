/*
 * Loads each module type at most once. The first caller claims the type in a shared set under a
 * lock, then resolves the module from the container, lets it register its types and initializes
 * it. A failed load releases the claim and rethrows, so a later call can try again.
 */
using Lantedor.Mobile.Core.Container;

namespace Lantedor.Mobile.Core.Modules;

/// <inheritdoc />
public sealed class ModuleManager : IModuleManager
{
    private readonly IContainerRegistry _containerRegistry;
    private readonly IContainerProvider _containerProvider;
    private readonly HashSet<Type> _loadedModules = new();

    public ModuleManager(IContainerRegistry containerRegistry, IContainerProvider containerProvider)
    {
        _containerRegistry = containerRegistry;
        _containerProvider = containerProvider;
    }

    /// <inheritdoc />
    public void LoadModule(ModuleInfo moduleInfo)
    {
        ArgumentNullException.ThrowIfNull(moduleInfo);
        lock (_loadedModules)
        {
            // Add returns false when the type is already claimed, even while another thread is
            // still loading it, so this call returns without waiting for that load.
            if (!_loadedModules.Add(moduleInfo.ModuleType))
            {
                return;
            }
        }

        try
        {
            var module = (IModule)_containerProvider.Resolve(moduleInfo.ModuleType);
            module.RegisterTypes(_containerRegistry);
            module.OnInitialized(_containerProvider);
        }
        catch
        {
            lock (_loadedModules)
            {
                _loadedModules.Remove(moduleInfo.ModuleType);
            }

            throw;
        }
    }
}
