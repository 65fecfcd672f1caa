using System.Collections.ObjectModel;
using Lantedor.Mobile.Core.Modules;
using Lantedor.Workspace.Pages;

namespace Lantedor.Workspace;

/// <summary>
/// Where the modules plug into the application: it loads the modules the connected server allows
/// and holds the pages and components they add.
/// </summary>
public interface IWorkspace
{
    /// <summary>
    /// Gets the pages of the loaded modules.
    /// </summary>
    ObservableCollection<IPage> Pages { get; }

    /// <summary>
    /// Gets the components of the loaded modules.
    /// </summary>
    ComponentCollection Components { get; }

    /// <summary>
    /// Raised once the modules a connection allows are loaded.
    /// </summary>
    event EventHandler ModulesLoaded;

    string DeviceId { get; }

    string DeviceName { get; }

    string ApplicationVersion { get; }

    /// <summary>
    /// Takes the modules the workspace loads at each connection.
    /// </summary>
    void Initialize(IEnumerable<ModuleInfo> modules);
}
