namespace Lantedor.Workspace.Components.Tiles;

/// <summary>
/// Base of the tile view model builders; <see cref="Cleanup"/> releases what a builder holds.
/// </summary>
public abstract class TileViewModelBuilderBase : ITileViewModelBuilder, IDisposable
{
    private bool _isDisposed;

    /// <inheritdoc />
    public abstract Task<ITileViewModel> BuildFromAsync(object tileViewData, ITileViewModelBuilderContext tileViewModelBuilderContext = null);

    /// <inheritdoc />
    public void Dispose()
    {
        if (_isDisposed)
        {
            return;
        }

        _isDisposed = true;
        Cleanup();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases what the builder holds; called once, on dispose.
    /// </summary>
    protected virtual void Cleanup()
    {
    }
}
