using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Windows.Controls.Data;

/// <summary>
/// Represents an item of a breadcrumb.
/// </summary>
/// <param name="id">The entity id.</param>
/// <param name="name">The entity name.</param>
/// <param name="isLast">Whether this is the last item.</param>
public class BreadcrumbItem(Guid id, string name, bool isLast = false) : Bindable
{
    /// <summary>
    /// Constructor values are held in fields so the setters below can raise change notifications
    /// through SetProperty.
    /// </summary>
    private Guid _id = id;
    private string _name = name;
    private bool _isLast = isLast;

    /// <summary>
    /// Gets or sets the entity id.
    /// </summary>
    public Guid Id
    {
        get => _id;
        set => SetProperty(ref _id, value);
    }

    /// <summary>
    /// Gets or sets the entity name.
    /// </summary>
    public string Name
    {
        get => _name;
        set => SetProperty(ref _name, value);
    }

    /// <summary>
    /// Gets or sets whether this is the last item in the breadcrumb.
    /// </summary>
    public bool IsLast
    {
        get => _isLast;
        set => SetProperty(ref _isLast, value);
    }
}
