using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Core.Services;

/// <summary>
/// Gives a screen the actions the modules offer for <typeparamref name="TContext"/>. A handler
/// gets the actions known when it subscribes, then those added later.
/// </summary>
public interface IExternalModuleActionService<TContext> : IDisposable
{
    event EventHandler<IEnumerable<IExternalModuleAction<TContext>>> ExternalModuleActionsInitOrAdded;
}
