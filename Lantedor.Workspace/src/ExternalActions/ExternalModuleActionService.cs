/*
 * Collects the module actions the container resolves for one context type, keeps one instance per
 * concrete type, and passes them to subscribers. The constructor takes what is registered now and
 * listens for the workspace's modules-loaded event to pick up actions of modules loaded later. A
 * new subscriber is called at once with a snapshot of the held actions, then only with each later
 * batch of new ones. Dispose unhooks the event, drops the subscribers and disposes every held
 * action.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Workspace.ExternalActions;

/// <summary>
/// Hands a screen the actions the modules offer for <typeparamref name="TContext"/>: a handler
/// gets the actions registered so far when it subscribes, then those of each module loaded later.
/// </summary>
public sealed class ExternalModuleActionService<TContext> : IExternalModuleActionService<TContext>
{
    private readonly IContainerProvider _containerProvider;
    private readonly IWorkspace _workspace;
    private readonly List<IExternalModuleAction<TContext>> _actions = new();
    private EventHandler<IEnumerable<IExternalModuleAction<TContext>>> _handlers;
    private bool _disposed;

    public ExternalModuleActionService(IContainerProvider containerProvider, IWorkspace workspace)
    {
        _containerProvider = containerProvider;
        _workspace = workspace;
        _workspace.ModulesLoaded += OnModulesLoaded;
        AddNewActions();
    }

    public event EventHandler<IEnumerable<IExternalModuleAction<TContext>>> ExternalModuleActionsInitOrAdded
    {
        add
        {
            _handlers += value;
            List<IExternalModuleAction<TContext>> current;
            lock (_actions)
            {
                // The copy is taken under the lock, so the handler runs outside it on a list that
                // later additions do not change.
                current = _actions.ToList();
            }

            value?.Invoke(this, current);
        }
        remove => _handlers -= value;
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        _workspace.ModulesLoaded -= OnModulesLoaded;
        _handlers = null;
        lock (_actions)
        {
            _actions.ForEach(action => action.Dispose());
            _actions.Clear();
        }
    }

    private void OnModulesLoaded(object sender, EventArgs e)
    {
        var added = AddNewActions();
        // Subscribers are not called when a load brings no new action type.
        if (added.Count > 0)
        {
            _handlers?.Invoke(this, added);
        }
    }

    /// <summary>
    /// Resolves the actions registered for the context and keeps those of a type not held yet.
    /// </summary>
    private List<IExternalModuleAction<TContext>> AddNewActions()
    {
        var added = new List<IExternalModuleAction<TContext>>();
        foreach (var action in _containerProvider.ResolveMany<IExternalModuleAction<TContext>>())
        {
            lock (_actions)
            {
                // A null or an instance whose concrete type is already held is disposed and
                // skipped; e.g. resolving A and B while A is held adds only B.
                if (action == null || _actions.Any(held => held.GetType() == action.GetType()))
                {
                    action?.Dispose();
                    continue;
                }

                _actions.Add(action);
            }

            added.Add(action);
        }

        return added;
    }
}
