namespace Lantedor.SecurityCenterMobile.Common.Services;

/// <summary>
/// Knows which view shows which view model, for the views the loaded modules declare with the
/// AttachedViewModel attribute.
/// </summary>
public interface IViewLocatorService
{
    /// <summary>
    /// Gets the view of each view model found by the last <see cref="RefreshViews"/>.
    /// </summary>
    List<ViewMapping> Views { get; }

    /// <summary>
    /// Looks again through the loaded assemblies, so the views of modules loaded since are found.
    /// </summary>
    Task RefreshViews();
}

/// <summary>
/// A view model type and the view that shows it.
/// </summary>
public sealed record ViewMapping(Type ViewModelType, Type ViewType);
