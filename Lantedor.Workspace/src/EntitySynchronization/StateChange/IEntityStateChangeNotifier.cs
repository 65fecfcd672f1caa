namespace Lantedor.Workspace.EntitySynchronization.StateChange;

/// <summary>
/// Watches entities and tells when their state changes in a way that matters.
/// </summary>
public interface IEntityStateChangeNotifier
{
    /// <summary>
    /// Raised when a watched entity changed in a way that matters.
    /// </summary>
    event EventHandler<MeaningfulEntityStateChangeEventArgs> MeaningfulEntityStateChanged;

    /// <summary>
    /// Stops watching an entity.
    /// </summary>
    Task StopListeningToAsync(Guid entityId);
}
