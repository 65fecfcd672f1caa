using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Provides a base class for handling element selection from a list that supports paging.
/// </summary>
public abstract class ElementSelectionPageDelegateBase : IDisposable
{
    /// <summary>
    /// Makes Dispose idempotent.
    /// </summary>
    private bool _disposed = false;

    /// <summary>
    /// Gets the template selector that maps items to their appropriate DataTemplates.
    /// </summary>
    public abstract DataTemplateSelector ItemTemplateSelector { get; }

    /// <summary>
    /// Queries entities of the specific type (e.g. cameras), for the specified page number, match condition and page size.
    /// </summary>
    /// <returns>The list of entities retrieved</returns>
    public abstract Task<IList<IElementView>> Query(int page, string searchQuery, int pageSize);

    /// <summary>
    /// Guids of the elements that may be selected.
    /// </summary>
    public IList<Guid> AvailableSelection { get; set; }

    /// <summary>
    /// Gets or sets the initial selection set in the list.
    /// </summary>
    public IList<object> InitialSelection { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether paging is enabled.
    /// </summary>
    public bool PagingEnabled { get; set; } = false;

    /// <summary>
    /// Gets or sets the handler used for multi-selection.
    /// </summary>
    public virtual Func<List<IElementView>, List<Guid>, Task<bool>> MultiSelectionHandler { get; set; } = null;

    public void Dispose() => Dispose(true);

    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            // Drops the handler so its captured objects are no longer referenced from this
            // delegate.
            MultiSelectionHandler = null;
        }

        _disposed = true;
    }
}
